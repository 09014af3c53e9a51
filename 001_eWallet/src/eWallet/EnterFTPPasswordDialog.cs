/*
 * Asks for a password in a modal dialog that cancels itself after about 30 seconds. The
 * constructor stores a site name and whether to show the red incorrect-password label. Load puts
 * the site name into the title, applies that flag, and starts a one-second timer. Each tick counts
 * down and updates the countdown label, and the last tick closes the dialog with Cancel. Clicking
 * OK with an empty box keeps the dialog open, so callers read Password only after an OK result.
 */
using System;
using System.Windows.Forms;
namespace eWallet
{
    public class EnterFTPPasswordDialog : DevComponents.DotNetBar.Office2007Form
    {
        /// <summary>
        /// Drops by one per 1000 ms tick: the first tick shows 29, and the thirtieth tick reaches 0
        /// and cancels the dialog.
        /// </summary>
        private int secondsRemaining = 30;
        private string siteName;
        private bool showIncorrectPassword = false;
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.LabelX labelTitle;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxPassword;
        private DevComponents.DotNetBar.ButtonX buttonOK;
        private DevComponents.DotNetBar.ButtonX buttonCancel;
        private DevComponents.DotNetBar.LabelX labelDismiss;
        private System.Windows.Forms.Timer timerDismiss;
        private DevComponents.DotNetBar.LabelX labelIncorrectPassword;
        public EnterFTPPasswordDialog(string e, bool s)
        {
            InitializeComponent();
            siteName = e;
            showIncorrectPassword = s;
        }
        public string Password
        {
            get
            {
                return textBoxPassword.Text;
            }
        }
        private void EnterFTPPasswordDialog_Load(object e, EventArgs s)
        {
            // The title text loaded from resources is used as the format string, so its {0}
            // placeholder receives siteName.
            labelTitle.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, labelTitle.Text, siteName);
            labelIncorrectPassword.Visible = showIncorrectPassword;
            timerDismiss.Enabled = true;
        }
        private void buttonOK_Click(object e, EventArgs s)
        {
            if (string.IsNullOrEmpty(textBoxPassword.Text))
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(eWallet.Properties.Resources.EnterPasswordBeforeContinuingMessage, eWallet.Properties.Resources.EnterPasswordCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // buttonOK has DialogResult.OK, which would close the form; setting None here
                // keeps it open.
                DialogResult = DialogResult.None;
            }
        }
        private void timerDismiss_Tick(object e, EventArgs s)
        {
            secondsRemaining = secondsRemaining - 1;
            if (secondsRemaining <= 0)
            {
                // Setting DialogResult on a modal form closes it, just as if Cancel had been
                // pressed.
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                labelDismiss.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, eWallet.Properties.Resources.SecondsUntilDismissal, secondsRemaining.ToString(System.Globalization.CultureInfo.CurrentCulture));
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterFTPPasswordDialog));
            labelTitle = new DevComponents.DotNetBar.LabelX();
            textBoxPassword = new DevComponents.DotNetBar.Controls.TextBoxX();
            buttonOK = new DevComponents.DotNetBar.ButtonX();
            buttonCancel = new DevComponents.DotNetBar.ButtonX();
            labelDismiss = new DevComponents.DotNetBar.LabelX();
            timerDismiss = new System.Windows.Forms.Timer(components);
            labelIncorrectPassword = new DevComponents.DotNetBar.LabelX();
            SuspendLayout();
            // 
            // labelTitle
            // 
            labelTitle.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(labelTitle, "labelTitle");
            labelTitle.Name = "labelTitle";
            labelTitle.TextLineAlignment = System.Drawing.StringAlignment.Near;
            labelTitle.WordWrap = true;
            // 
            // textBoxPassword
            // 
            textBoxPassword.Border.Class = "TextBoxBorder";
            textBoxPassword.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(textBoxPassword, "textBoxPassword");
            textBoxPassword.Name = "textBoxPassword";
            textBoxPassword.UseSystemPasswordChar = true;
            // 
            // buttonOK
            // 
            buttonOK.AccessibleRole = AccessibleRole.PushButton;
            buttonOK.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            buttonOK.DialogResult = DialogResult.OK;
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.Name = "buttonOK";
            buttonOK.Click += new EventHandler(buttonOK_Click);
            // 
            // buttonCancel
            // 
            buttonCancel.AccessibleRole = AccessibleRole.PushButton;
            buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            buttonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Name = "buttonCancel";
            // 
            // labelDismiss
            // 
            labelDismiss.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(labelDismiss, "labelDismiss");
            labelDismiss.Name = "labelDismiss";
            // 
            // timerDismiss
            // 
            timerDismiss.Interval = 1000;
            timerDismiss.Tick += new EventHandler(timerDismiss_Tick);
            // 
            // labelIncorrectPassword
            // 
            labelIncorrectPassword.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelIncorrectPassword.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(labelIncorrectPassword, "labelIncorrectPassword");
            labelIncorrectPassword.Name = "labelIncorrectPassword";
            // 
            // EnterFTPPasswordDialog
            // 
            AcceptButton = buttonOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ControlBox = false;
            Controls.Add(labelIncorrectPassword);
            Controls.Add(labelDismiss);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(textBoxPassword);
            Controls.Add(labelTitle);
            DoubleBuffered = true;
            EnableGlass = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EnterFTPPasswordDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += new EventHandler(EnterFTPPasswordDialog_Load);
            ResumeLayout(false);
        }
    }
}
