/*
 * Offers to keep the program's registration in the open wallet as a registration card, in a
 * top-level category the user picks. Yes asks the registration card factory to make the card from
 * the registered name and key; the factory refuses while the program is not registered, and then
 * the dialog says so. The caller checks for a Yes result and RegCardCreated before revealing the
 * card RegCardId.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DBWalletDotNet;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using RegistrationCards;

namespace eWallet
{
    public class AddRegCardDialog : Office2007Form
    {
        private Wallet wallet;
        private bool regCardCreated;
        private long regCardId;
        private ComboBoxEx comboBoxCategory;
        private ButtonX buttonYes;
        private ButtonX buttonNo;

        public AddRegCardDialog(Wallet wallet)
        {
            this.wallet = wallet;
            InitializeComponent();
            foreach (long id in wallet.Categories.GetChildCategoryIds(0))
            {
                using (Category category = new Category(wallet, id))
                    comboBoxCategory.Items.Add(new ComboItem { Text = category.Name, Tag = id });
            }
            if (comboBoxCategory.Items.Count > 0)
                comboBoxCategory.SelectedIndex = 0;
            buttonYes.Enabled = comboBoxCategory.Items.Count > 0;
        }

        /// <summary>
        /// True when the registration card was made.
        /// </summary>
        public bool RegCardCreated
        {
            get { return regCardCreated; }
        }

        /// <summary>
        /// Id of the registration card made, or 0.
        /// </summary>
        public long RegCardId
        {
            get { return regCardId; }
        }

        private void buttonYes_Click(object sender, EventArgs e)
        {
            long categoryId = (long)((ComboItem)comboBoxCategory.SelectedItem).Tag;
            regCardCreated = RegistrationCardFactory.TryCreateRegistrationCard(wallet, categoryId, out regCardId,
                TrialUtilities.RegistrationName, TrialUtilities.RegistrationKey, TrialUtilities.RegistrationName);
            if (!regCardCreated)
                MessageBoxEx.Show("The registration card could not be made: the program is not registered, or the wallet can't take it.",
                    Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void InitializeComponent()
        {
            comboBoxCategory = new ComboBoxEx { Name = "comboBoxCategory", Location = new Point(110, 64), Size = new Size(238, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            buttonYes = new ButtonX { Name = "buttonYes", Text = "Yes", Location = new Point(192, 100), Size = new Size(75, 24), DialogResult = DialogResult.Yes };
            buttonNo = new ButtonX { Name = "buttonNo", Text = "No", Location = new Point(273, 100), Size = new Size(75, 24), DialogResult = DialogResult.No };
            buttonYes.Click += new EventHandler(buttonYes_Click);

            Controls.Add(new LabelX { Text = "Keep your registration in this wallet as a card, so it is at hand if you set the program up again?", Location = new Point(12, 12), Size = new Size(336, 44) });
            Controls.Add(new LabelX { Text = "Category:", Location = new Point(12, 64), Size = new Size(95, 20) });
            Controls.AddRange(new Control[] { comboBoxCategory, buttonYes, buttonNo });
            AcceptButton = buttonYes;
            CancelButton = buttonNo;
            ClientSize = new Size(360, 136);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "AddRegCardDialog";
            Text = "Registration Card";
        }
    }
}
