/*
 * Displays the warning strings given to the constructor as a one-column list in a fixed-size
 * dialog that closes with OK; the list is filled once, when the form loads.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace eWallet
{
	public class WalletUpgradeWarningsDialog : DevComponents.DotNetBar.Office2007Form
	{
		/// <summary>
		/// Must be non-null by the time the form loads, since OnLoad iterates it and adds each
		/// string as one list item.
		/// </summary>
		private ReadOnlyCollection<string> mWarnings;
		private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.ButtonX buttonOk;
        private DevComponents.DotNetBar.LabelX labelWarningMessage;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewRemovedCards;

		public WalletUpgradeWarningsDialog(ReadOnlyCollection<string> warnings)
		{
			InitializeComponent();
			this.mWarnings = warnings;
		}

		private void OnLoad(object sender, EventArgs e)
		{
			// The single column is added in code at the list's client width, so each warning gets
			// the full row.
			this.listViewRemovedCards.Columns.Add(string.Empty, this.listViewRemovedCards.ClientSize.Width);
			foreach (string card in this.mWarnings)
			{
				this.listViewRemovedCards.Items.Add(card);
			}
			// The width is set again after the items are added, using the client width as it is at
			// that point.
			this.listViewRemovedCards.Columns[0].Width = this.listViewRemovedCards.ClientSize.Width;
		}

		#region IDisposable Members

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(WalletUpgradeWarningsDialog));
            this.buttonOk = new DevComponents.DotNetBar.ButtonX();
            this.labelWarningMessage = new DevComponents.DotNetBar.LabelX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.listViewRemovedCards = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            // 
            // labelWarningMessage
            // 
            this.labelWarningMessage.BackgroundStyle.Class = "";
            this.labelWarningMessage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelWarningMessage, "labelWarningMessage");
            this.labelWarningMessage.Name = "labelWarningMessage";
            this.labelWarningMessage.WordWrap = true;
            // 
            // labelX1
            // 
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX1, "labelX1");
            this.labelX1.Name = "labelX1";
            // 
            // listViewRemovedCards
            // 
            this.listViewRemovedCards.Border.Class = "ListViewBorder";
            this.listViewRemovedCards.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.listViewRemovedCards.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            resources.ApplyResources(this.listViewRemovedCards, "listViewRemovedCards");
            this.listViewRemovedCards.MultiSelect = false;
            this.listViewRemovedCards.Name = "listViewRemovedCards";
            this.listViewRemovedCards.UseCompatibleStateImageBehavior = false;
            this.listViewRemovedCards.View = System.Windows.Forms.View.List;
            // 
            // WalletUpgradeWarningsDialog
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listViewRemovedCards);
            this.Controls.Add(this.labelX1);
            this.Controls.Add(this.labelWarningMessage);
            this.Controls.Add(this.buttonOk);
            this.DoubleBuffered = true;
            this.EnableGlass = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WalletUpgradeWarningsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
