/*
 * Asks for what a new wallet needs: its name and folder, the password typed twice and a hint,
 * and whether sync should be set up once it exists. The form creates nothing itself: after an
 * OK result the caller reads WalletPath, Password, Hint and SetupSync and creates the wallet.
 * OK checks the entries in order (name, folder, a wallet of that name already there, empty
 * password, passwords that differ) and, on the first that fails, shows the reason in the error
 * label and resets DialogResult to None so the form stays open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace eWallet
{
    public class NewWalletWizardForm : Office2007Form
    {
        /// <summary>
        /// Holds every entry of the new wallet, so a subclass can switch them off together.
        /// </summary>
        protected Panel panelNewWallet;
        protected CheckBoxX checkBoxSetupSync;
        protected LabelX errorLabel;
        private TextBoxX textBoxName;
        private TextBoxX textBoxFolder;
        private TextBoxX textBoxPassword;
        private TextBoxX textBoxConfirm;
        private TextBoxX textBoxHint;
        private ButtonX buttonBrowse;
        private ButtonX buttonOK;
        private ButtonX buttonCancel;

        public NewWalletWizardForm()
            : this(12)
        {
            Text = "New Wallet";
        }

        /// <summary>
        /// Lays the entries out from the given height down, leaving the space above for a subclass.
        /// </summary>
        protected NewWalletWizardForm(int top)
        {
            InitializeComponent(top);
        }

        /// <summary>
        /// Full path of the wallet file: the folder, the name and the .wlt extension.
        /// </summary>
        public string WalletPath
        {
            get
            {
                string name = textBoxName.Text.Trim();
                if (!name.EndsWith(".wlt", StringComparison.OrdinalIgnoreCase))
                    name += ".wlt";
                return Path.Combine(textBoxFolder.Text.Trim(), name);
            }
        }

        public string Password
        {
            get { return textBoxPassword.Text; }
        }

        public string Hint
        {
            get { return textBoxHint.Text; }
        }

        public bool SetupSync
        {
            get { return checkBoxSetupSync.Checked; }
        }

        /// <summary>
        /// Returns null when the entries can make a new wallet, otherwise the reason they can't and
        /// the box to correct.
        /// </summary>
        protected virtual string CheckEntries(out Control wrongEntry)
        {
            string name = textBoxName.Text.Trim();
            wrongEntry = textBoxName;
            if (name.Length == 0)
                return "Enter a name for the wallet.";
            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return "A wallet name can't hold any of these characters: \\ / : * ? \" < > |";
            wrongEntry = textBoxFolder;
            if (!Directory.Exists(textBoxFolder.Text.Trim()))
                return "Choose a folder that exists for the wallet.";
            if (File.Exists(WalletPath))
                return "A wallet of this name is already in this folder. Choose another name.";
            wrongEntry = textBoxPassword;
            if (textBoxPassword.Text.Length == 0)
                return "Enter a password for the wallet.";
            wrongEntry = textBoxConfirm;
            if (textBoxPassword.Text != textBoxConfirm.Text)
                return "The passwords do not match. Type the same password in both boxes.";
            wrongEntry = null;
            return null;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            Control wrongEntry;
            string error = CheckEntries(out wrongEntry);
            errorLabel.Text = error ?? string.Empty;
            errorLabel.Visible = error != null;
            if (error == null)
                return;
            // Stops the close that the button's DialogResult.OK would otherwise cause.
            DialogResult = DialogResult.None;
            if (wrongEntry != null)
            {
                wrongEntry.Focus();
                if (wrongEntry is TextBoxBase)
                    ((TextBoxBase)wrongEntry).SelectAll();
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog browse = new FolderBrowserDialog())
            {
                browse.SelectedPath = textBoxFolder.Text;
                browse.ShowNewFolderButton = true;
                if (browse.ShowDialog(this) == DialogResult.OK)
                    textBoxFolder.Text = browse.SelectedPath;
            }
        }

        private void InitializeComponent(int top)
        {
            panelNewWallet = new Panel { Name = "panelNewWallet", Location = new Point(0, top), Size = new Size(460, 200) };
            textBoxName = new TextBoxX { Name = "textBoxName", Location = new Point(140, 0), Size = new Size(300, 20) };
            textBoxFolder = new TextBoxX { Name = "textBoxFolder", Location = new Point(140, 30), Size = new Size(215, 20) };
            buttonBrowse = new ButtonX { Name = "buttonBrowse", Text = "Browse...", Location = new Point(365, 28), Size = new Size(75, 24) };
            textBoxPassword = new TextBoxX { Name = "textBoxPassword", Location = new Point(140, 60), Size = new Size(300, 20), UseSystemPasswordChar = true, MaxLength = 255 };
            textBoxConfirm = new TextBoxX { Name = "textBoxConfirm", Location = new Point(140, 90), Size = new Size(300, 20), UseSystemPasswordChar = true, MaxLength = 255 };
            textBoxHint = new TextBoxX { Name = "textBoxHint", Location = new Point(140, 120), Size = new Size(300, 20) };
            checkBoxSetupSync = new CheckBoxX { Name = "checkBoxSetupSync", Text = "Set up sync for this wallet once it is created", Location = new Point(12, 150), Size = new Size(428, 22) };
            errorLabel = new LabelX { Name = "errorLabel", Location = new Point(12, top + 205), Size = new Size(436, 34), ForeColor = Color.Firebrick, Visible = false };
            buttonOK = new ButtonX { Name = "buttonOK", Text = "Create", Location = new Point(284, top + 245), Size = new Size(75, 24), DialogResult = DialogResult.OK };
            buttonCancel = new ButtonX { Name = "buttonCancel", Text = "Cancel", Location = new Point(365, top + 245), Size = new Size(75, 24), DialogResult = DialogResult.Cancel };

            textBoxName.Text = Properties.Resources.DefaultNewWalletName;
            textBoxFolder.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string[] labels = { "Wallet name:", "Folder:", "Password:", "Confirm password:", "Password hint:" };
            for (int i = 0; i < labels.Length; i++)
                panelNewWallet.Controls.Add(new LabelX { Text = labels[i], Location = new Point(12, i * 30), Size = new Size(125, 20) });
            panelNewWallet.Controls.AddRange(new Control[] { textBoxName, textBoxFolder, buttonBrowse, textBoxPassword, textBoxConfirm, textBoxHint, checkBoxSetupSync });
            buttonBrowse.Click += new EventHandler(buttonBrowse_Click);
            buttonOK.Click += new EventHandler(buttonOK_Click);

            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(460, top + 281);
            Controls.AddRange(new Control[] { panelNewWallet, errorLabel, buttonOK, buttonCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "NewWalletWizardForm";
        }
    }
}
