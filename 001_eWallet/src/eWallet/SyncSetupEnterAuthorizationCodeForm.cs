/*
 * Collects the pairing code for a sync target, hands it to the target for checking, and reports
 * through AuthorizationCodeValidated whether it was accepted. The constructor stores the target
 * and device type. OnLoad fills the title from them. OnSubmitCode, wired to the submit button,
 * casts the target by device type and passes it the code. Each outcome is signalled through
 * DialogResult: None keeps the form open for another try, Cancel closes it after an error or a
 * refusal, and the submit button's OK stays in place only when the code is accepted.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using SyncDotNet;
using System.Globalization;
using eWallet.Properties;

namespace eWallet
{
	/// <summary>
	/// Asks for the authorization code shown on the device being set up for sync.
	/// </summary>
	public class SyncSetupEnterAuthorizationCodeForm : Office2007Form
	{
		private System.ComponentModel.IContainer components = null;
		private DevComponents.DotNetBar.LabelX labelTitle;
		private DevComponents.DotNetBar.Controls.TextBoxX textBoxCode;
		private DevComponents.DotNetBar.ButtonX buttonSubmit;
		private DevComponents.DotNetBar.ButtonX buttonCancel;

		private Target m_Target;
		private DeviceType m_DeviceType;
        /// <summary>
        /// Set only by OnSubmitCode, and it stays false until a target call returns true, since an
        /// exception skips the assignment.
        /// </summary>
        private bool _AuthorizationCodeValidated;

		public SyncSetupEnterAuthorizationCodeForm(Target target, DeviceType deviceType)
		{
            InitializeComponent();

			m_Target = target;
			m_DeviceType = deviceType;
		}

		public bool AuthorizationCodeValidated => _AuthorizationCodeValidated;
		#region Event Handlers

		private void OnLoad(object sender, EventArgs e)
		{
			// The title text from resources is a format string that takes the target name and the
			// device label as its first two arguments.
			string device = m_DeviceType == DeviceType.iPhone ? Resources.Apple : Resources.Android;
			this.labelTitle.Text = string.Format(CultureInfo.CurrentCulture,
				this.labelTitle.Text, this.m_Target.Name, device);
		}

		private void OnSubmitCode(object sender, EventArgs e)
		{
			if(string.IsNullOrEmpty(this.textBoxCode.Text))
			{
				string device = m_DeviceType == DeviceType.iPhone ? Resources.Apple : Resources.Android;
				MessageBoxEx.Show(string.Format(Resources.EnterAuthorizationCode, device),
					Resources.EnterAuthorizationCodeCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				// Clearing the OK that the submit button carries keeps the form open so the user
				// can type a code.
				this.DialogResult = DialogResult.None;
				this.textBoxCode.Focus();
				return;
			}
            try
            {
                // The target must be an IPhoneTarget for iPhone and an AndroidWirelessTarget for
                // any other device type, or the cast throws InvalidCastException, which is not
                // caught here. The code arrives uppercased because the text box sets
                // CharacterCasing.Upper.
                if (m_DeviceType == DeviceType.iPhone)
                    _AuthorizationCodeValidated = ((IPhoneTarget)this.m_Target).ProvideAccessCode(this.textBoxCode.Text);
                else
                    _AuthorizationCodeValidated = ((AndroidWirelessTarget)this.m_Target).ProvideAccessCode(this.textBoxCode.Text);
            }
            catch (SyncException)
            {
                TaskDialog.Show(new TaskDialogInfo(String.Empty, eTaskDialogIcon.Exclamation, Resources.ErrorValidatingAuthorizationCodeCaption, Resources.ErrorValidatingAuthorizationCode, eTaskDialogButton.Ok));
                // Errors while talking to the target close the dialog with Cancel instead of
                // offering a retry.
                this.DialogResult = DialogResult.Cancel;
                return;
            }
            catch (System.IO.IOException)
            {
                TaskDialog.Show(new TaskDialogInfo(String.Empty, eTaskDialogIcon.Exclamation, Resources.ErrorValidatingAuthorizationCodeCaption, Resources.ErrorValidatingAuthorizationCode, eTaskDialogButton.Ok));
                this.DialogResult = DialogResult.Cancel;
                return;
            }

			if(!_AuthorizationCodeValidated)
			{
				string message = string.Format(Resources.InvalidAuthorizationCode,
					m_DeviceType == DeviceType.iPhone ? Resources.Apple : Resources.Android);

				TaskDialogInfo tdi = new TaskDialogInfo(
					string.Empty,										// @Main Instruction
					eTaskDialogIcon.Exclamation,						// @Header Image
					Resources.InvalidAuthorizationCodeCaption, message,		// @Caption // @Body Text
					eTaskDialogButton.Retry | eTaskDialogButton.Cancel);// @Buttons	
				// Retry is preselected, so pressing Enter on the prompt keeps the dialog open for
				// another attempt.
				tdi.DefaultButton = eTaskDialogButton.Retry;			// @Selected Button
				// No expanded area
				
				// User has chosen to cancel
				if(TaskDialog.Show(tdi)== eTaskDialogResult.Cancel)
				{
					this.DialogResult = DialogResult.Cancel;
					return;
				}
				// Choosing Retry lands here, leaving the form open with focus back in the code
				// box.
				this.DialogResult = DialogResult.None;
				this.textBoxCode.Focus();
			}
		}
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncSetupEnterAuthorizationCodeForm));
			this.labelTitle = new DevComponents.DotNetBar.LabelX();
			this.textBoxCode = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.buttonSubmit = new DevComponents.DotNetBar.ButtonX();
			this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
			this.SuspendLayout();
			// labelTitle
			this.labelTitle.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.labelTitle.WordWrap = true;
			// textBoxCode
			this.textBoxCode.Border.Class = "TextBoxBorder";
			this.textBoxCode.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.textBoxCode.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.textBoxCode, "textBoxCode");
			this.textBoxCode.Name = "textBoxCode";
			// buttonSubmit
			this.buttonSubmit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonSubmit.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonSubmit.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonSubmit, "buttonSubmit");
			this.buttonSubmit.Name = "buttonSubmit";
			this.buttonSubmit.Click += new System.EventHandler(this.OnSubmitCode);
			// buttonCancel
			this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			// SyncSetupEnterAuthorizationCodeForm
			this.AcceptButton = this.buttonSubmit;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonSubmit);
			this.Controls.Add(this.textBoxCode);
			this.Controls.Add(this.labelTitle);
			this.DoubleBuffered = true;
			this.EnableGlass = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SyncSetupEnterAuthorizationCodeForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.OnLoad);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
