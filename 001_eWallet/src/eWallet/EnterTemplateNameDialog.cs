/*
 * Asks for a new template name in a modal dialog and checks it against the Templates collection
 * given to the constructor. When OK is clicked, an empty name or a name for which DoesNameExist
 * returns true shows a warning. The dialog then resets DialogResult to None so it stays open, and
 * moves focus back to the text box. Callers read TemplateName only after an OK result.
 */
using System;
using System.Windows.Forms;
using DBWalletDotNet;
namespace eWallet
{
    public class EnterTemplateNameDialog : DevComponents.DotNetBar.Office2007Form
    {
        /// <summary>
        /// Used only for the duplicate check, so it must be non-null once a non-empty name is
        /// submitted.
        /// </summary>
        private DBWalletDotNet.Templates templates;
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxTemplateName;
        private DevComponents.DotNetBar.LabelX labelTemplateName;
        private DevComponents.DotNetBar.ButtonX buttonOK;
        private DevComponents.DotNetBar.ButtonX buttonCancel;
        public EnterTemplateNameDialog(DBWalletDotNet.Templates e)
        {
            InitializeComponent();
            templates = e;
        }
        public string TemplateName
        {
            get
            {
                return textBoxTemplateName.Text;
            }
        }
        private void buttonOK_Click(object e, EventArgs s)
        {
            if (string.IsNullOrEmpty(textBoxTemplateName.Text))
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(eWallet.Properties.Resources.NoTemplateNameError, eWallet.Properties.Resources.NoTemplateNameErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Stops the close that buttonOK's DialogResult.OK would otherwise trigger.
                DialogResult = DialogResult.None;
                textBoxTemplateName.Focus();
            }
            else if (templates.DoesNameExist(textBoxTemplateName.Text))
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(eWallet.Properties.Resources.TemplateNameExists, eWallet.Properties.Resources.TemplateNameExistsCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.None;
                textBoxTemplateName.Focus();
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterTemplateNameDialog));
            textBoxTemplateName = new DevComponents.DotNetBar.Controls.TextBoxX();
            labelTemplateName = new DevComponents.DotNetBar.LabelX();
            buttonOK = new DevComponents.DotNetBar.ButtonX();
            buttonCancel = new DevComponents.DotNetBar.ButtonX();
            SuspendLayout();
            // 
            // textBoxTemplateName
            // 
            textBoxTemplateName.Border.Class = "TextBoxBorder";
            textBoxTemplateName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(textBoxTemplateName, "textBoxTemplateName");
            textBoxTemplateName.Name = "textBoxTemplateName";
            // 
            // labelX1
            // 
            labelTemplateName.BackgroundStyle.Class = "";
            labelTemplateName.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(labelTemplateName, "labelX1");
            labelTemplateName.Name = "labelX1";
            // 
            // buttonOK
            // 
            buttonOK.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Name = "buttonOK";
            buttonOK.Click += new EventHandler(buttonOK_Click);
            // 
            // buttonCancel
            // 
            buttonCancel.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            // 
            // EnterTemplateNameDialog
            // 
            AcceptButton = buttonOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ControlBox = false;
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(labelTemplateName);
            Controls.Add(textBoxTemplateName);
            DoubleBuffered = true;
            EnableGlass = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "EnterTemplateNameDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            ResumeLayout(false);
        }
    }
}
