/*
 * The first-run wizard. The user either makes a first wallet (the entries of the new-wallet form,
 * plus whether to add a first card at once), opens a wallet already on this computer, or sets up
 * a wallet kept in the cloud. The form creates and opens nothing: after OK the caller reads the
 * choice through UseLocalWallet and UseCloudWallet, and when neither is set creates the wallet
 * from WalletPath, Password and Hint. The new-wallet entries are checked only when that choice
 * is made.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace eWallet
{
    public class WelcomeWizardForm : NewWalletWizardForm
    {
        private CheckBoxX radioCreate;
        private CheckBoxX radioOpenLocal;
        private CheckBoxX radioCloud;
        private CheckBoxX checkBoxAddFirstCard;

        public WelcomeWizardForm()
            : base(120)
        {
            InitializeComponent();
        }

        /// <summary>
        /// True when a card should be added to the new wallet as soon as it is open.
        /// </summary>
        public bool AddFirstCard
        {
            get { return radioCreate.Checked && checkBoxAddFirstCard.Checked; }
        }

        /// <summary>
        /// True when the user chose to set up a wallet kept in the cloud instead of making one.
        /// </summary>
        public bool UseCloudWallet
        {
            get { return radioCloud.Checked; }
        }

        /// <summary>
        /// True when the user chose to open a wallet already on this computer instead of making one.
        /// </summary>
        public bool UseLocalWallet
        {
            get { return radioOpenLocal.Checked; }
        }

        protected override string CheckEntries(out Control wrongEntry)
        {
            wrongEntry = null;
            return radioCreate.Checked ? base.CheckEntries(out wrongEntry) : null;
        }

        private void OnChoiceChanged(object sender, EventArgs e)
        {
            panelNewWallet.Enabled = radioCreate.Checked;
            errorLabel.Visible = false;
        }

        private void InitializeComponent()
        {
            LabelX labelWelcome = new LabelX { Text = "Welcome. Your cards are kept in a wallet file protected by a password. What would you like to do?", Location = new Point(12, 8), Size = new Size(436, 34) };
            radioCreate = new CheckBoxX { Name = "radioCreate", Text = "Create my first wallet", Location = new Point(12, 44), Size = new Size(436, 22), CheckBoxStyle = eCheckBoxStyle.RadioButton, Checked = true };
            radioOpenLocal = new CheckBoxX { Name = "radioOpenLocal", Text = "Open a wallet I already have on this computer", Location = new Point(12, 68), Size = new Size(436, 22), CheckBoxStyle = eCheckBoxStyle.RadioButton };
            radioCloud = new CheckBoxX { Name = "radioCloud", Text = "Set up a wallet I keep in the cloud", Location = new Point(12, 92), Size = new Size(436, 22), CheckBoxStyle = eCheckBoxStyle.RadioButton };
            // The wizard offers a first card instead of sync, which the sync manager sets up later.
            checkBoxSetupSync.Visible = false;
            checkBoxAddFirstCard = new CheckBoxX { Name = "checkBoxAddFirstCard", Text = "Add my first card when the wallet is open", Location = checkBoxSetupSync.Location, Size = checkBoxSetupSync.Size, Checked = true };
            panelNewWallet.Controls.Add(checkBoxAddFirstCard);
            radioCreate.CheckedChanged += new EventHandler(OnChoiceChanged);
            radioOpenLocal.CheckedChanged += new EventHandler(OnChoiceChanged);
            radioCloud.CheckedChanged += new EventHandler(OnChoiceChanged);
            Controls.AddRange(new Control[] { labelWelcome, radioCreate, radioOpenLocal, radioCloud });
            Text = "Welcome";
            Name = "WelcomeWizardForm";
        }
    }
}
