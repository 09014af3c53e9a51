/*
 * Asks for the name and kind of a new category. OK refuses an empty name and a name that another
 * category of the wallet already has (names are compared ignoring case, as the wallet does),
 * shows the reason in the error label and keeps the dialog open. The caller reads
 * SelectedCategoryName and SelectedCategoryType after an OK result and adds the category itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DBWalletDotNet;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace eWallet
{
    public class NewCategoryDialog : Office2007Form
    {
        private Wallet wallet;
        private TextBoxX textBoxName;
        private ComboBoxEx comboBoxKind;
        private LabelX errorLabel;
        private ButtonX buttonOK;
        private ButtonX buttonCancel;

        public NewCategoryDialog(Wallet wallet)
        {
            this.wallet = wallet;
            InitializeComponent();
        }

        /// <summary>
        /// The name typed, without leading or trailing spaces.
        /// </summary>
        public string SelectedCategoryName
        {
            get { return textBoxName.Text.Trim(); }
        }

        /// <summary>
        /// The kind chosen, or null when none is selected.
        /// </summary>
        public CategoryKind? SelectedCategoryType
        {
            get { return comboBoxKind.SelectedItem as CategoryKind?; }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string error = null;
            if (SelectedCategoryName.Length == 0)
                error = "Enter a name for the category.";
            else if (wallet.Categories.IdFromName(SelectedCategoryName) != 0)
                error = Properties.Resources.CategoryNameExistsError;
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
            textBoxName = new TextBoxX { Name = "textBoxName", Location = new Point(110, 12), Size = new Size(250, 20) };
            comboBoxKind = new ComboBoxEx { Name = "comboBoxKind", Location = new Point(110, 42), Size = new Size(250, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            errorLabel = new LabelX { Name = "errorLabel", Location = new Point(12, 72), Size = new Size(348, 20), ForeColor = Color.Firebrick, Visible = false };
            buttonOK = new ButtonX { Name = "buttonOK", Text = "OK", Location = new Point(204, 100), Size = new Size(75, 24), DialogResult = DialogResult.OK };
            buttonCancel = new ButtonX { Name = "buttonCancel", Text = "Cancel", Location = new Point(285, 100), Size = new Size(75, 24), DialogResult = DialogResult.Cancel };
            foreach (CategoryKind kind in Enum.GetValues(typeof(CategoryKind)))
                comboBoxKind.Items.Add(kind);
            comboBoxKind.SelectedIndex = 0;
            buttonOK.Click += new EventHandler(buttonOK_Click);

            Controls.Add(new LabelX { Text = "Name:", Location = new Point(12, 12), Size = new Size(95, 20) });
            Controls.Add(new LabelX { Text = "Kind:", Location = new Point(12, 42), Size = new Size(95, 20) });
            Controls.AddRange(new Control[] { textBoxName, comboBoxKind, errorLabel, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(372, 136);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "NewCategoryDialog";
            Text = "New Category";
        }
    }
}
