/*
 * Warns, when a wallet without a password is opened, that anyone who can reach the file can read
 * its cards. The user either sets a password now or goes on without one, and may ask not to be
 * warned again about this wallet. The caller reads SetPassword and SuppressNoPasswordWarning
 * after the dialog closes, whichever way it was closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace eWallet
{
    public class NoPasswordWarningDialog : Office2007Form
    {
        private bool setPassword;
        private LabelX labelWarning;
        private CheckBoxX checkBoxDontWarn;
        private ButtonX buttonSetPassword;
        private ButtonX buttonContinue;

        public NoPasswordWarningDialog(string walletFileName)
        {
            InitializeComponent();
            labelWarning.Text = string.Format(labelWarning.Text, walletFileName);
        }

        /// <summary>
        /// True when the user asked not to be warned again about this wallet.
        /// </summary>
        public bool SuppressNoPasswordWarning
        {
            get { return checkBoxDontWarn.Checked; }
        }

        /// <summary>
        /// True when the user chose to set a password now.
        /// </summary>
        public bool SetPassword
        {
            get { return setPassword; }
        }

        private void buttonSetPassword_Click(object sender, EventArgs e)
        {
            setPassword = true;
        }

        private void InitializeComponent()
        {
            labelWarning = new LabelX { Name = "labelWarning", Text = "The wallet {0} has no password. Anyone who can reach the file can open it and read every card. Setting a password protects it.", Location = new Point(12, 12), Size = new Size(376, 50) };
            checkBoxDontWarn = new CheckBoxX { Name = "checkBoxDontWarn", Text = "Don't warn me again about this wallet", Location = new Point(12, 68), Size = new Size(376, 22) };
            buttonSetPassword = new ButtonX { Name = "buttonSetPassword", Text = "Set Password...", Location = new Point(172, 100), Size = new Size(105, 24), DialogResult = DialogResult.OK };
            buttonContinue = new ButtonX { Name = "buttonContinue", Text = "Continue", Location = new Point(283, 100), Size = new Size(105, 24), DialogResult = DialogResult.Cancel };
            buttonSetPassword.Click += new EventHandler(buttonSetPassword_Click);

            Controls.AddRange(new Control[] { labelWarning, checkBoxDontWarn, buttonSetPassword, buttonContinue });
            AcceptButton = buttonSetPassword;
            CancelButton = buttonContinue;
            ClientSize = new Size(400, 136);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "NoPasswordWarningDialog";
            Text = "No Password";
        }
    }
}
