/*
 * Adds a named folder as a sync location. The user types a name and types or browses to a folder.
 * OK validates both before the dialog may close. OK carries DialogResult.OK, so a click closes the
 * form unless ButtonOK_Click resets DialogResult to None after a failed check. On success the
 * caller reads LocationName and LocationPath, both returned as raw, untrimmed text.
 */
using DevComponents.DotNetBar;
using System;

namespace eWallet
{
    public class AddFolderSyncLocationForm : Office2007Form
    {
        private System.ComponentModel.IContainer components = null;
        private PanelEx panelEx1;
        private LabelX labelX1;
        private LabelX labelX2;
        private DevComponents.DotNetBar.Controls.TextBoxX TextBoxLocationName;
        private LabelX labelX3;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxLocationPath;
        private ButtonX buttonBrowse;
        private ButtonX buttonOK;
        private ButtonX buttonCancel;
        private SuperTooltip superTooltip1;

        public AddFolderSyncLocationForm()
        {
            this.InitializeComponent();
        }

        private void AddFolderSyncLocation_Load(object sender, EventArgs e)
        {
            // The setting is read once at Load, so a change made while the dialog is open has no
            // effect until it is shown again.
            this.superTooltip1.Enabled = !global::eWallet.Properties.Settings.Default.DisableTooltips;
        }

        public string LocationName
        {
            get { return this.TextBoxLocationName.Text; }
        }

        public string LocationPath
        {
            get { return this.textBoxLocationPath.Text; }
        }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            // The using block disposes the folder dialog, and a cancelled browse leaves any typed
            // path unchanged.
            using (System.Windows.Forms.FolderBrowserDialog syncLocationBrowse = new System.Windows.Forms.FolderBrowserDialog())
            {
                syncLocationBrowse.Description = global::eWallet.Properties.Resources.SyncSetupBrowseDialogCaption;
                syncLocationBrowse.ShowNewFolderButton = true;

                if (syncLocationBrowse.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    textBoxLocationPath.Text = syncLocationBrowse.SelectedPath;
                }
            }
        }

        /// <summary>
        /// The name is checked before the path, so a duplicate name is reported first even when the
        /// path is also empty.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            //Validate the location name doesn't exist.
            if (!string.IsNullOrEmpty(this.TextBoxLocationName.Text) &&
                SyncDotNet.TargetQuickList.DoesTargetUserFriendlyNameExist(this.TextBoxLocationName.Text, null))
            {
                // An empty name skips the duplicate lookup entirely and passes validation.
                MessageBoxEx.Show(global::eWallet.Properties.Resources.LocationNameExists, global::eWallet.Properties.Resources.LocationNameExistsCaption,
                 System.Windows.Forms.MessageBoxButtons.OK,
                 System.Windows.Forms.MessageBoxIcon.Warning);
                this.TextBoxLocationName.Focus();
                this.TextBoxLocationName.SelectAll();
                // The button's OK result would otherwise close the form; None keeps it open so the
                // user can correct the name.
                this.DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }

            //Validate the folder path entered.
            if (string.IsNullOrEmpty(this.textBoxLocationPath.Text))
            {
                // Only emptiness is tested: a path of spaces or one naming a folder that does not
                // exist gets through.
                MessageBoxEx.Show(global::eWallet.Properties.Resources.EnterLocationPath, global::eWallet.Properties.Resources.EnterLocationPathCaption,
                System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Warning);
                // No SelectAll is needed here because the field is empty.
                this.textBoxLocationPath.Focus();
                this.DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddFolderSyncLocationForm));
            this.panelEx1 = new PanelEx();
            this.labelX1 = new LabelX();
            this.labelX2 = new LabelX();
            this.TextBoxLocationName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX3 = new LabelX();
            this.textBoxLocationPath = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.buttonBrowse = new ButtonX();
            this.buttonOK = new ButtonX();
            this.buttonCancel = new ButtonX();
            this.superTooltip1 = new SuperTooltip();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.labelX1);
            resources.ApplyResources(this.panelEx1, "panelEx1");
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            // 
            // labelX1
            // 
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = eCornerType.Square;
            resources.ApplyResources(this.labelX1, "labelX1");
            this.labelX1.Name = "labelX1";
            this.labelX1.WordWrap = true;
            // 
            // labelX2
            // 
            this.labelX2.BackgroundStyle.Class = "";
            this.labelX2.BackgroundStyle.CornerType = eCornerType.Square;
            resources.ApplyResources(this.labelX2, "labelX2");
            this.labelX2.Name = "labelX2";
            // 
            // TextBoxLocationName
            // 
            this.TextBoxLocationName.Border.Class = "TextBoxBorder";
            this.TextBoxLocationName.Border.CornerType = eCornerType.Square;
            resources.ApplyResources(this.TextBoxLocationName, "textBoxLocationName");
            this.TextBoxLocationName.Name = "textBoxLocationName";
            this.superTooltip1.SetSuperTooltip(this.TextBoxLocationName, new SuperTooltipInfo(resources.GetString("textBoxLocationName.SuperTooltip"), resources.GetString("textBoxLocationName.SuperTooltip1"), resources.GetString("textBoxLocationName.SuperTooltip2"), null, null, ((eTooltipColor)(resources.GetObject("textBoxLocationName.SuperTooltip3")))));
            // 
            // labelX3
            // 
            this.labelX3.BackgroundStyle.Class = "";
            this.labelX3.BackgroundStyle.CornerType = eCornerType.Square;
            resources.ApplyResources(this.labelX3, "labelX3");
            this.labelX3.Name = "labelX3";
            // 
            // textBoxLocationPath
            // 
            this.textBoxLocationPath.Border.Class = "TextBoxBorder";
            this.textBoxLocationPath.Border.CornerType = eCornerType.Square;
            resources.ApplyResources(this.textBoxLocationPath, "textBoxLocationPath");
            this.textBoxLocationPath.Name = "textBoxLocationPath";
            this.superTooltip1.SetSuperTooltip(this.textBoxLocationPath, new SuperTooltipInfo(resources.GetString("textBoxLocationPath.SuperTooltip"), resources.GetString("textBoxLocationPath.SuperTooltip1"), resources.GetString("textBoxLocationPath.SuperTooltip2"), null, null, ((eTooltipColor)(resources.GetObject("textBoxLocationPath.SuperTooltip3")))));
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonBrowse.ColorTable = eButtonColor.OrangeWithBackground;
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonOK.ColorTable = eButtonColor.OrangeWithBackground;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonCancel.ColorTable = eButtonColor.OrangeWithBackground;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            // 
            // superTooltip1
            // 
            this.superTooltip1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            // 
            // AddFolderSyncLocationForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.textBoxLocationPath);
            this.Controls.Add(this.labelX3);
            this.Controls.Add(this.TextBoxLocationName);
            this.Controls.Add(this.labelX2);
            this.Controls.Add(this.panelEx1);
            this.DoubleBuffered = true;
            this.EnableGlass = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddFolderSyncLocationForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AddFolderSyncLocation_Load);
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
