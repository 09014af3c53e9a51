/*
 * Shows how much trial time is left and lets the user register, open the purchase page or go on,
 * exposing the outcome through TrialState and ContinueTrial. OnLoad picks the text from
 * trialData.DaysLeftInTrial and marks the state Expired when no days remain. The button handlers
 * then update the state and decide through DialogResult whether the form closes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using eWallet.Properties;
using App.Versioning;

namespace eWallet
{
	/// <summary>
	/// Shows the state of the trial period and offers registration or purchase.
	/// </summary>
	public class TrialDialog : Office2007Form
	{
		#region Fields
		TrialExpireData trialData;
		private TrialUtilities.TrialState trialState=TrialUtilities.TrialState.Evaluating;
		private bool continueTrial = false;
		
		private System.ComponentModel.IContainer components = null;
		private DevComponents.DotNetBar.LabelX labelMessage1;
		private DevComponents.DotNetBar.LabelX labelMessage2;
		private DevComponents.DotNetBar.LabelX labelMessage3;
		private DevComponents.DotNetBar.LabelX labelExpire;
		private DevComponents.DotNetBar.ButtonX buttonRegister;
		private DevComponents.DotNetBar.ButtonX buttonHowToBuy;
		private DevComponents.DotNetBar.ButtonX buttonContinue;
		#endregion

		#region Constructors
		public TrialDialog(TrialExpireData trialData)
		{
			InitializeComponent();
			this.trialData = trialData;
		}
		#endregion

		#region Window Event Handlers
		//
		// On Form Load Set Message and Button Text based on "Days left in trial"
		//
		private void OnLoad(object sender, EventArgs e)
		{
			int daysLeft = trialData.DaysLeftInTrial;
			
			// Zero or a negative count both mean expired. A count of 1 picks the singular text,
			// and 5 gives the plural text with the count filled in.
			if(daysLeft>0) 
			{
				this.labelExpire.Text = daysLeft==1?
					string.Format(Resources.TrialDayLeft,AssemblyInfo.GetVersionText()):
					string.Format(Resources.TrialDaysLeft,daysLeft,AssemblyInfo.GetVersionText(),daysLeft);
			}
			else // Trial has expired
			{
				this.labelMessage1.Text =
					string.Format(Resources.TrialExpiredMessage,AssemblyInfo.GetVersionText());
				this.labelExpire.Visible = false;
				// The continue button keeps its Cancel result, so after expiry it closes the
				// dialog and acts as an exit.
				this.buttonContinue.Text=Resources.Exit;
				this.trialState = TrialUtilities.TrialState.Expired;
			}
		}

        private void OnRegisterNow(object sender, EventArgs e)
		{
			// RegisterTrial writes the resulting state into trialState. On failure DialogResult
			// goes back to None so the form stays open, while success keeps the register button's
			// OK and closes it.
			if (!TrialUtilities.RegisterTrial(trialData, out trialState, null))
			{
				this.DialogResult = DialogResult.None;				
			}
		}
        /// <summary>
        /// The purchase button has no DialogResult, so the dialog stays open while the page opens.
        /// </summary>
        private void OnPurchase(object sender, EventArgs e) => Process.Start(Resources.PurchaseUrl);
		private void OnContinueTrial(object sender, EventArgs e)
		{
			// ContinueTrial turns true only when trialState is not the enum's zero value.
			if(this.trialState!=default(TrialUtilities.TrialState))
				this.continueTrial=true;
		}
		#endregion

		#region Properties
		public TrialUtilities.TrialState TrialState
		{
			get {return this.trialState;}
		}
		public bool ContinueTrial {get{return continueTrial;}}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrialDialog));
			this.labelMessage1 = new DevComponents.DotNetBar.LabelX();
			this.labelMessage2 = new DevComponents.DotNetBar.LabelX();
			this.labelMessage3 = new DevComponents.DotNetBar.LabelX();
			this.labelExpire = new DevComponents.DotNetBar.LabelX();
			this.buttonRegister = new DevComponents.DotNetBar.ButtonX();
			this.buttonHowToBuy = new DevComponents.DotNetBar.ButtonX();
			this.buttonContinue = new DevComponents.DotNetBar.ButtonX();
			this.SuspendLayout();
			// labelMessage1
			resources.ApplyResources(this.labelMessage1, "labelMessage1");
			this.labelMessage1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelMessage1.Name = "labelMessage1";
			this.labelMessage1.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.labelMessage1.WordWrap = true;
			// labelMessage2
			resources.ApplyResources(this.labelMessage2, "labelMessage2");
			this.labelMessage2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelMessage2.Name = "labelMessage2";
			this.labelMessage2.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.labelMessage2.WordWrap = true;
			// labelMessage3
			resources.ApplyResources(this.labelMessage3, "labelMessage3");
			this.labelMessage3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelMessage3.Name = "labelMessage3";
			this.labelMessage3.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.labelMessage3.WordWrap = true;
			// labelExpire
			resources.ApplyResources(this.labelExpire, "labelExpire");
			this.labelExpire.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelExpire.Name = "labelExpire";
			this.labelExpire.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.labelExpire.WordWrap = true;
			// buttonRegister
			this.buttonRegister.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonRegister.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonRegister.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonRegister, "buttonRegister");
			this.buttonRegister.Name = "buttonRegister";
			this.buttonRegister.Click += new System.EventHandler(this.OnRegisterNow);
			// buttonHowToBuy
			this.buttonHowToBuy.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonHowToBuy.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			resources.ApplyResources(this.buttonHowToBuy, "buttonHowToBuy");
			this.buttonHowToBuy.Name = "buttonHowToBuy";
			this.buttonHowToBuy.Click += new System.EventHandler(this.OnPurchase);
			// buttonContinue
			this.buttonContinue.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonContinue.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonContinue.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonContinue, "buttonContinue");
			this.buttonContinue.Name = "buttonContinue";
			this.buttonContinue.Click += new System.EventHandler(this.OnContinueTrial);
			// TrialDialog
			this.AcceptButton = this.buttonRegister;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonContinue;
			this.ControlBox = false;
			this.Controls.Add(this.buttonContinue);
			this.Controls.Add(this.buttonHowToBuy);
			this.Controls.Add(this.buttonRegister);
			this.Controls.Add(this.labelExpire);
			this.Controls.Add(this.labelMessage3);
			this.Controls.Add(this.labelMessage2);
			this.Controls.Add(this.labelMessage1);
			this.DoubleBuffered = true;
			this.EnableGlass = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TrialDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.OnLoad);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
