/*
 * A dialog for entering a registration name and key during or after a trial. The constructor
 * stores the days left and any saved name and key; Load pre-fills the boxes and picks the expiry
 * message. The OK button carries DialogResult.OK, so the form closes unless buttonOk_Click resets
 * it to None on a missing field or failed validation. A valid name and key either extend the
 * trial, when the name equals a fixed value, or are stored as a registration. After closing,
 * callers read the outcome from TrialState and RetrieveRegInfo.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using DevComponents.DotNetBar;
using System.Diagnostics;
using App.Versioning;

namespace eWallet
{
    public class RegisterTrialDialog : Office2007Form
    {
        #region Constructors

        public RegisterTrialDialog(int days, string name, string key)
        {
            InitializeComponent();

            _Days = days;
            _Name = name;
            _Key = key;
            RetrieveRegInfo = false;
        }

        #endregion

        #region Form Event Handlers

        private void RegisterTrialDialog_Load(object sender, EventArgs e)
        {
            // Pre-fills only when both values are present; a name without a key, or the reverse,
            // is ignored.
            if (!String.IsNullOrEmpty(_Name) && !String.IsNullOrEmpty(_Key))
            {
                textBoxName.Text = _Name;
                textBoxKey.Text = _Key;
            }

            if (_Days > 0)
            {
                // Exactly 1 day uses the singular resource; otherwise, for example 7, the message
                // is formatted with the version text and 7.
                labelExpireMessage.Text = _Days == 1 ? String.Format(Properties.Resources.TrialWillExpireOneDay, AssemblyInfo.GetVersionText()) :
                    String.Format(Properties.Resources.TrialWillExpire, AssemblyInfo.GetVersionText(), _Days);
                // Set only while days remain; otherwise _State keeps its default enum value unless
                // validation changes it.
                _State = TrialUtilities.TrialState.Evaluating;
            }
            else
            {
                // With no days left, the label's own designer text serves as the format string and
                // receives the version.
                labelExpireMessage.Text = String.Format(labelExpireMessage.Text, AssemblyInfo.GetVersionText());
            }
        }

        #endregion

        #region Control Event Handlers

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(textBoxName.Text))
            {
                MessageBoxEx.Show(Properties.Resources.EnterRegistrationName, Properties.Resources.EnterRegistrationNameCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxName.Focus();
                // Setting None cancels the close that the OK button's DialogResult would otherwise
                // cause.
                this.DialogResult = DialogResult.None;
            }
            else
            {
                if (String.IsNullOrEmpty(textBoxKey.Text))
                {
                    MessageBoxEx.Show(Properties.Resources.EnterRegistrationKey, Properties.Resources.EnterRegistrationKeyCaption,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    textBoxKey.Focus();
                    this.DialogResult = DialogResult.None;
                }
                else
                {
                    // Runs only after both fields are non-empty.
                    if (!ValidateAndStoreRegistrationInfo())
                    {
                        this.DialogResult = DialogResult.None;
                    }
                }
            }
        }

        private bool ValidateAndStoreRegistrationInfo()
        {
            bool valid = TrialUtilities.ValidateRegistrationNameAndKey(textBoxName.Text, textBoxKey.Text);

            if (!valid)
            {
                MessageBoxEx.Show(Properties.Resources.InvalidRegistrationNameAndKey, Properties.Resources.InvalidRegistrationNameAndKeyCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // An exact, case-sensitive match on the fixed name extends the trial instead of
                // storing a registration, and no success message is shown for it.
                if (String.Equals(ExtendableName, textBoxName.Text, StringComparison.CurrentCulture))
                {
                    valid = TrialUtilities.ExtendTrial();
                    if (valid)
                    {
                        _State = TrialUtilities.TrialState.Extended;
                    }
                }
                else
                {
                    valid = TrialUtilities.StoreRegistrationNameAndKey(textBoxName.Text, textBoxKey.Text);
                    if (valid)
                    {
                        _State = TrialUtilities.TrialState.Registration;

                        MessageBoxEx.Show(Properties.Resources.RegistrationSuccessful, Properties.Resources.RegistrationSuccessfulCaption,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }

            // False when validation, the extension or the store fails, which keeps the dialog
            // open.
            return valid;
        }

        private void buttonPurchase_Click(object sender, EventArgs e)
        {
            Process.Start(Properties.Resources.PurchaseUrl);
        }

        private void labelRegLink_MarkupLinkClick(object sender, MarkupLinkClickEventArgs e)
        {
            // Closes with OK without validating anything; callers tell this path apart from a
            // registration by RetrieveRegInfo being true.
            RetrieveRegInfo = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion

        #region Properties

        /// <summary>
        /// True only after the link in labelRegLink was clicked.
        /// </summary>
        public bool RetrieveRegInfo { get; private set; }

        /// <summary>
        /// Evaluating, Extended or Registration depending on the path taken; otherwise the enum's
        /// default.
        /// </summary>
        public TrialUtilities.TrialState TrialState
        {
            get { return _State; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// The registration name that triggers a trial extension.
        /// </summary>
        const string ExtendableName = "30More";

        int _Days;
        string _Name;
        string _Key;

        TrialUtilities.TrialState _State;

        #endregion

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxName;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxKey;
        private DevComponents.DotNetBar.LabelX labelExpireMessage;
        private DevComponents.DotNetBar.ButtonX buttonOk;
        private DevComponents.DotNetBar.ButtonX buttonCancel;
        private DevComponents.DotNetBar.ButtonX buttonHowToBuy;
        private DevComponents.DotNetBar.LabelX labelRegLink;

        /// <summary>
        /// Disposes the designer container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and text come from the form's resources; OK is the AcceptButton and Cancel the
        /// CancelButton, and with ControlBox off the buttons and the link are the only ways the
        /// dialog closes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegisterTrialDialog));
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.textBoxName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.textBoxKey = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelExpireMessage = new DevComponents.DotNetBar.LabelX();
            this.buttonOk = new DevComponents.DotNetBar.ButtonX();
            this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
            this.buttonHowToBuy = new DevComponents.DotNetBar.ButtonX();
            this.labelRegLink = new DevComponents.DotNetBar.LabelX();
            this.SuspendLayout();
            // 
            // labelX1
            // 
            resources.ApplyResources(this.labelX1, "labelX1");
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Name = "labelX1";
            this.labelX1.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelX1.WordWrap = true;
            // 
            // textBoxName
            // 
            this.textBoxName.Border.Class = "TextBoxBorder";
            this.textBoxName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            // 
            // labelX2
            // 
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX2, "labelX2");
            this.labelX2.Name = "labelX2";
            // 
            // labelX3
            // 
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX3, "labelX3");
            this.labelX3.Name = "labelX3";
            // 
            // textBoxKey
            // 
            this.textBoxKey.Border.Class = "TextBoxBorder";
            this.textBoxKey.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.textBoxKey, "textBoxKey");
            this.textBoxKey.Name = "textBoxKey";
            // 
            // labelExpireMessage
            // 
            this.labelExpireMessage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelExpireMessage.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.labelExpireMessage, "labelExpireMessage");
            this.labelExpireMessage.Name = "labelExpireMessage";
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonHowToBuy
            // 
            this.buttonHowToBuy.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonHowToBuy.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            resources.ApplyResources(this.buttonHowToBuy, "buttonHowToBuy");
            this.buttonHowToBuy.Name = "buttonHowToBuy";
            this.buttonHowToBuy.Click += new System.EventHandler(this.buttonPurchase_Click);
            // 
            // labelRegLink
            // 
            this.labelRegLink.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelRegLink, "labelRegLink");
            this.labelRegLink.Name = "labelRegLink";
            this.labelRegLink.WordWrap = true;
            this.labelRegLink.MarkupLinkClick += new DevComponents.DotNetBar.MarkupLinkClickEventHandler(this.labelRegLink_MarkupLinkClick);
            // 
            // RegisterTrialDialog
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.labelRegLink);
            this.Controls.Add(this.buttonHowToBuy);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.labelExpireMessage);
            this.Controls.Add(this.textBoxKey);
            this.Controls.Add(this.labelX3);
            this.Controls.Add(this.labelX2);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelX1);
            this.DoubleBuffered = true;
            this.EnableGlass = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RegisterTrialDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.RegisterTrialDialog_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
