/*
 * A modal dialog asks for the label and kind of a new detail field on a card. On load it fills the
 * kind list from the FieldKind enum, skipping kinds with a blank display name, and preselects
 * Text. Add checks that the label is not blank. It reads the kind from the chosen item's Tag, and
 * for autofill kinds asks for confirmation if the card already has such a field. It then sets
 * DialogResult to OK, which closes the dialog. The caller reads FieldLabel and FieldType
 * afterwards.
 */
using DBWalletDotNet;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System;
using System.ComponentModel;
using System.Windows.Forms;
namespace eWallet {
    public class NewDetailFieldForm : Office2007Form {
        /// <summary>
        /// Holds whatever was last typed when Add was clicked, including a rejected blank label.
        /// </summary>
        private string fieldLabel;
        /// <summary>
        /// Assigned only once the label passes the blank check, so it keeps the enum default until
        /// then.
        /// </summary>
        private DBWalletDotNet.FieldKind fieldType;
        /// <summary>
        /// Read only for the autofill duplicate check; this form does not change the card.
        /// </summary>
        private DBWalletDotNet.Card card;
        private IContainer components = null;
        private LabelX labelX1;
        private TextBoxX fieldLabelTextbox;
        private LabelX labelX2;
        private ComboBox fieldTypeCombobox;
        private ButtonX addButton;
        private ButtonX cancelButton;
        private LabelX fieldLabelErrorLabel;
        public NewDetailFieldForm (Card c) {
            // Set before the controls are built so FieldLabel is empty rather than null if the
            // dialog is cancelled.
            fieldLabel = string.Empty;
            InitializeComponent ();
            card = c;
        }
        private void OnFormLoad (object sender, EventArgs e) {
            // Set at load time, after the designer resources have been applied to the textbox.
            fieldLabelTextbox.MaxLength = 30000;
            // The error stays hidden until a blank label is submitted.
            fieldLabelErrorLabel.Hide ();
            ComboBoxItem defaultItem = null;
            // add the different field types to the drop-down list 
            int num = Enum.GetValues (typeof(DBWalletDotNet.FieldKind)).Length;
            for (DBWalletDotNet.FieldKind i = FieldKind.Text; i < (DBWalletDotNet.FieldKind)num; i++) {
                // The name table is indexed by the numeric kind; a blank entry keeps that kind out
                // of the list.
                string fieldTypeName = MainForm.fieldTypeNames [(int)i];
                if (!string.IsNullOrWhiteSpace (fieldTypeName)) {
                    ComboBoxItem item = new ComboBoxItem ();
                    item.Text = fieldTypeName;
                    // The combo box is sorted by text, so the kind is kept in Tag rather than
                    // inferred from the item's position.
                    item.Tag = i;
                    this.fieldTypeCombobox.Items.Add (item);
                    if (i == FieldKind.Text)
                        defaultItem = item;
                }
            }
            // If Text has a blank name, nothing is preselected.
            if (defaultItem != null)
                this.fieldTypeCombobox.SelectedItem = defaultItem;
        }
        private void OnAddButtonClick (object sender, EventArgs e) {
            // Copied before validation, so a rejected blank label is still stored.
            fieldLabel = fieldLabelTextbox.Text;
            // Leaves DialogResult unset, so the dialog stays open for another try.
            if (string.IsNullOrWhiteSpace (fieldLabel)) {
                fieldLabelErrorLabel.Show ();
                fieldLabelTextbox.Focus ();
            } else {
                ComboBoxItem item = (ComboBoxItem)this.fieldTypeCombobox.SelectedItem;
                // Unboxes the kind stored in Tag by OnFormLoad.
                this.fieldType = (DBWalletDotNet.FieldKind)item.Tag;
                // if this is a special autofill field..
                if (fieldType == DBWalletDotNet.FieldKind.AutoLogin || fieldType == DBWalletDotNet.FieldKind.AutoPassword || fieldType == DBWalletDotNet.FieldKind.AutoId) {
                    // and this card already has a field with that autofill type..
                    if (card.FindFirstFieldWithKind (fieldType) != 0) {
                        // ask the user if they really meant to replace that field 
                        if (MessageBoxEx.Show (string.Format (System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.AutoPassTypeInUseMessage, MainForm.fieldTypeNames [(int)fieldType]), Properties.Resources.AutoPassTypeInUseCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            return;
                    }
                }
                // Setting DialogResult on a modal form closes it and returns OK to the caller.
                DialogResult = DialogResult.OK;
            }
        }
        protected override void Dispose (bool disposing) {
            // Only the designer container is disposed here; the controls are released by the base
            // form.
            if (disposing && components != null) {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }
        #region Windows Form Designer generated code
        private void InitializeComponent () {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof(NewDetailFieldForm));
            labelX1 = new DevComponents.DotNetBar.LabelX ();
            fieldLabelTextbox = new DevComponents.DotNetBar.Controls.TextBoxX ();
            labelX2 = new DevComponents.DotNetBar.LabelX ();
            fieldTypeCombobox = new System.Windows.Forms.ComboBox ();
            addButton = new DevComponents.DotNetBar.ButtonX ();
            cancelButton = new DevComponents.DotNetBar.ButtonX ();
            fieldLabelErrorLabel = new DevComponents.DotNetBar.LabelX ();
            // Paired with ResumeLayout at the end so layout runs once after all controls are
            // configured.
            this.SuspendLayout ();
            // labelX1
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources (this.labelX1, "labelX1");
            this.labelX1.Name = "labelX1";
            // fieldLabelTextbox
            this.fieldLabelTextbox.Border.Class = "TextBoxBorder";
            this.fieldLabelTextbox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources (this.fieldLabelTextbox, "fieldLabelTextbox");
            this.fieldLabelTextbox.Name = "fieldLabelTextbox";
            this.fieldLabelTextbox.PreventEnterBeep = true;
            // Hides the error as soon as the label becomes non-blank.
            this.fieldLabelTextbox.TextChanged += new System.EventHandler (this.OnFieldLabelTextboxTextChanged);
            // labelX2
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources (this.labelX2, "labelX2");
            this.labelX2.Name = "labelX2";
            // fieldTypeCombobox
            this.fieldTypeCombobox.DisplayMember = "Text";
            // DropDownList stops free typing, so a selection is always one of the added items.
            this.fieldTypeCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fieldTypeCombobox.FormattingEnabled = true;
            resources.ApplyResources (this.fieldTypeCombobox, "fieldTypeCombobox");
            this.fieldTypeCombobox.Name = "fieldTypeCombobox";
            // Sorting is by display text, which is why OnAddButtonClick reads the kind from Tag.
            this.fieldTypeCombobox.Sorted = true;
            // addButton
            this.addButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.addButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            resources.ApplyResources (this.addButton, "addButton");
            this.addButton.Name = "addButton";
            this.addButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            // The Add button has no DialogResult of its own; closing is decided in its handler
            // after the checks.
            this.addButton.Click += new System.EventHandler (this.OnAddButtonClick);
            // cancelButton
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            // Cancel closes the dialog directly, with no validation.
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources (this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            // fieldLabelErrorLabel
            this.fieldLabelErrorLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.fieldLabelErrorLabel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources (this.fieldLabelErrorLabel, "fieldLabelErrorLabel");
            this.fieldLabelErrorLabel.Name = "fieldLabelErrorLabel";
            // NewDetailFieldForm
            this.AcceptButton = this.addButton;
            resources.ApplyResources (this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            // With no title-bar controls, the dialog closes only through Add or Cancel (or Enter
            // and Escape).
            this.ControlBox = false;
            this.Controls.Add (this.fieldLabelErrorLabel);
            this.Controls.Add (this.cancelButton);
            this.Controls.Add (this.addButton);
            this.Controls.Add (this.fieldTypeCombobox);
            this.Controls.Add (this.labelX2);
            this.Controls.Add (this.fieldLabelTextbox);
            this.Controls.Add (this.labelX1);
            this.DoubleBuffered = true;
            this.EnableGlass = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewDetailFieldForm";
            this.Load += new System.EventHandler (this.OnFormLoad);
            this.ResumeLayout (false);
        }
        #endregion
        /// <summary>
        /// Meaningful only after the dialog returns OK; after Cancel it may be empty or a rejected
        /// blank label.
        /// </summary>
        public string FieldLabel {
            get {
                return fieldLabel;
            }
        }
        /// <summary>
        /// Holds the chosen kind only after OK; otherwise it is the enum default.
        /// </summary>
        public DBWalletDotNet.FieldKind FieldType {
            get {
                return fieldType;
            }
        }
        private void OnFieldLabelTextboxTextChanged (object sender, EventArgs e) {
            // This only ever hides the error; it is shown again only by another blank Add.
            if (!string.IsNullOrWhiteSpace (fieldLabelTextbox.Text)) {
                fieldLabelErrorLabel.Hide ();
            }
        }
    }
}
