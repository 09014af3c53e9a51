/*
 * Asks for the name and the template of a new card. The templates are listed from the copy of the
 * template wallet that the caller passes in, and the one named by the category's default card
 * template is selected first. Choosing a template fills in its name while the name box is empty
 * or still holds the name of the template chosen before. OK refuses an empty name, a name that a
 * card of the same category already has, and no template, and keeps the dialog open. When
 * isFirstCard is true the wallet has no card yet, and the dialog says so. The caller reads
 * CardName and SelectedTemplateCardId after an OK result and makes the card itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DBWalletDotNet;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace eWallet
{
    public class NewCardDialog : Office2007Form
    {
        private Wallet wallet;
        private long parentId;
        private string lastTemplateName = string.Empty;
        private LabelX labelIntro;
        private TextBoxX textBoxName;
        private ListViewEx listViewTemplates;
        private LabelX errorLabel;
        private ButtonX buttonOK;
        private ButtonX buttonCancel;

        public NewCardDialog(Wallet wallet, long parentId, Templates templates, bool isFirstCard)
        {
            this.wallet = wallet;
            this.parentId = parentId;
            InitializeComponent();
            if (isFirstCard)
                labelIntro.Text = "This is the first card of your wallet. " + labelIntro.Text;
            LoadTemplates(templates);
        }

        /// <summary>
        /// The name typed, without leading or trailing spaces.
        /// </summary>
        public string CardName
        {
            get { return textBoxName.Text.Trim(); }
        }

        /// <summary>
        /// Id of the chosen template in the template wallet, or null when none is chosen.
        /// </summary>
        public long? SelectedTemplateCardId
        {
            get
            {
                if (listViewTemplates.SelectedItems.Count == 0)
                    return null;
                return (long)listViewTemplates.SelectedItems[0].Tag;
            }
        }

        private void LoadTemplates(Templates templates)
        {
            string defaultTemplate = null;
            if (wallet.Categories.Contains(parentId))
            {
                using (Category category = new Category(wallet, parentId))
                    defaultTemplate = category.DefaultCardTemplate;
            }
            int selected = 0;
            try
            {
                foreach (TemplateListItem template in templates.GetListItems())
                {
                    ListViewItem item = listViewTemplates.Items.Add(template.Name);
                    item.Tag = template.Id;
                    if (string.Equals(template.Name, defaultTemplate, StringComparison.CurrentCultureIgnoreCase))
                        selected = item.Index;
                }
            }
            catch (DBWalletException)
            {
                // A template wallet that can't be read or made anew leaves the list empty, and OK
                // then asks for a template.
            }
            if (listViewTemplates.Items.Count == 0)
                return;
            // The selection is set here but may be read back only once the list has its window.
            listViewTemplates.Items[selected].Selected = true;
            textBoxName.Text = lastTemplateName = listViewTemplates.Items[selected].Text;
        }

        private void listViewTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewTemplates.SelectedItems.Count == 0)
                return;
            string templateName = listViewTemplates.SelectedItems[0].Text;
            if (textBoxName.Text.Length == 0 || textBoxName.Text == lastTemplateName)
                textBoxName.Text = templateName;
            lastTemplateName = templateName;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string error = null;
            if (CardName.Length == 0)
                error = "Enter a name for the card.";
            else if (SelectedTemplateCardId == null)
                error = "Choose the kind of card to add.";
            else if (wallet.Cards.IdFromName(parentId, CardName) != 0)
                error = Properties.Resources.CardNameExistsError;
            errorLabel.Text = error ?? string.Empty;
            errorLabel.Visible = error != null;
            if (error == null)
                return;
            DialogResult = DialogResult.None;
            textBoxName.Focus();
            textBoxName.SelectAll();
        }

        private void InitializeComponent()
        {
            labelIntro = new LabelX { Name = "labelIntro", Text = "Choose the kind of card and give it a name.", Location = new Point(12, 8), Size = new Size(348, 34) };
            listViewTemplates = new ListViewEx { Name = "listViewTemplates", Location = new Point(12, 46), Size = new Size(348, 220), View = View.List, MultiSelect = false, HideSelection = false };
            textBoxName = new TextBoxX { Name = "textBoxName", Location = new Point(110, 276), Size = new Size(250, 20) };
            errorLabel = new LabelX { Name = "errorLabel", Location = new Point(12, 304), Size = new Size(348, 20), ForeColor = Color.Firebrick, Visible = false };
            buttonOK = new ButtonX { Name = "buttonOK", Text = "OK", Location = new Point(204, 332), Size = new Size(75, 24), DialogResult = DialogResult.OK };
            buttonCancel = new ButtonX { Name = "buttonCancel", Text = "Cancel", Location = new Point(285, 332), Size = new Size(75, 24), DialogResult = DialogResult.Cancel };
            listViewTemplates.SelectedIndexChanged += new EventHandler(listViewTemplates_SelectedIndexChanged);
            buttonOK.Click += new EventHandler(buttonOK_Click);

            Controls.Add(new LabelX { Text = "Card name:", Location = new Point(12, 276), Size = new Size(95, 20) });
            Controls.AddRange(new Control[] { labelIntro, listViewTemplates, textBoxName, errorLabel, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(372, 368);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "NewCardDialog";
            Text = "New Card";
        }
    }
}
