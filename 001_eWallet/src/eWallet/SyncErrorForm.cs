/*
 * Shows a sync failure and lets the user stop further error prompts. The caller passes a caption
 * and a message, and Load puts each on the title bar or label only when it is non-empty, so the
 * resource texts stay otherwise. Yes and No close the form with DialogResult.Yes or No, and Enter
 * and Esc map to them. The caller then reads SuppressSyncErrorMessages from the checkbox.
 */
using System;
using DevComponents.DotNetBar;

namespace eWallet
{
    public class SyncErrorForm : Office2007Form
    {
        private string m_CaptionText;
        private string m_MessageText;

        private System.ComponentModel.IContainer components = null;
        private LabelX labelMessage;
        private ButtonX buttonYes;
        private ButtonX buttonNo;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxSuppressSyncErrors;

        public SyncErrorForm(string captionText, string messageText, bool forceCenterScreen)
        {
            this.InitializeComponent();

            this.m_CaptionText = string.Empty;
            this.m_MessageText = string.Empty;

            this.m_CaptionText = captionText;
            this.m_MessageText = messageText;

            // When false, StartPosition keeps the value applied from the resources in
            // InitializeComponent.
            if (forceCenterScreen) this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        }

        private void SyncErrorForm_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.m_CaptionText))
            {
                this.Text = this.m_CaptionText;
            }

            if (!string.IsNullOrEmpty(this.m_MessageText))
            {
                this.labelMessage.Text = this.m_MessageText;
            }
        }

        public bool SuppressSyncErrorMessages
        {
            get
            {
                // Reads the checkbox live, so the caller must query it after the dialog returns
                // and before the form is disposed.
                return this.checkBoxSuppressSyncErrors.Checked;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncErrorForm));
            this.labelMessage = new LabelX();
            this.buttonYes = new ButtonX();
            this.buttonNo = new ButtonX();
            this.checkBoxSuppressSyncErrors = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.BackgroundStyle.Class = "";
            this.labelMessage.BackgroundStyle.CornerType = eCornerType.Square;
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelMessage.WordWrap = true;
            // 
            // buttonYes
            // 
            this.buttonYes.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonYes.ColorTable = eButtonColor.OrangeWithBackground;
            this.buttonYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            resources.ApplyResources(this.buttonYes, "buttonYes");
            this.buttonYes.Name = "buttonYes";
            // 
            // buttonNo
            // 
            this.buttonNo.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonNo.ColorTable = eButtonColor.OrangeWithBackground;
            this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.No;
            resources.ApplyResources(this.buttonNo, "buttonNo");
            this.buttonNo.Name = "buttonNo";
            // 
            // checkBoxSuppressSyncErrors
            // 
            resources.ApplyResources(this.checkBoxSuppressSyncErrors, "checkBoxSuppressSyncErrors");
            this.checkBoxSuppressSyncErrors.BackgroundStyle.Class = "";
            this.checkBoxSuppressSyncErrors.BackgroundStyle.CornerType = eCornerType.Square;
            this.checkBoxSuppressSyncErrors.Name = "checkBoxSuppressSyncErrors";
            // 
            // SyncErrorForm
            // 
            this.AcceptButton = this.buttonYes;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonNo;
            this.ControlBox = false;
            this.Controls.Add(this.checkBoxSuppressSyncErrors);
            this.Controls.Add(this.buttonNo);
            this.Controls.Add(this.buttonYes);
            this.Controls.Add(this.labelMessage);
            this.DoubleBuffered = true;
            this.EnableGlass = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SyncErrorForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SyncErrorForm_Load);
            this.ResumeLayout(false);
        }
    }
}
