/*
 * Lets the user name a sync location through a dialog built on EditDialog, which receives the
 * target link. The constructor builds the controls and, for an Android target, swaps the label
 * text. On load the OK/Cancel buttons are positioned and any existing target name is copied into
 * the box. When OK is clicked, a non-empty name that another target already uses is rejected, and
 * the dialog stays open.
 */
using System;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using System.Windows.Forms;
using System.Drawing;

namespace eWallet
{
    public class EditBlackBerryDialog : EditDialog
    {
        private System.ComponentModel.IContainer components;
        private GroupPanel groupPanel2;
        private TextBoxX textBoxLocationName;
        private LabelX labelX1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupPanel2 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.textBoxLocationName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.groupPanel2.SuspendLayout();
            this.SuspendLayout();
            // groupPanel2
            this.groupPanel2.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel2.Controls.Add(this.textBoxLocationName);
            this.groupPanel2.Controls.Add(this.labelX1);
            this.groupPanel2.Location = new System.Drawing.Point(13, 234);
            this.groupPanel2.Name = "groupPanelProperties";
            this.groupPanel2.Size = new System.Drawing.Size(445, 94);
            this.groupPanel2.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel2.Style.BackColorGradientAngle = 90;
            this.groupPanel2.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel2.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel2.Style.BorderBottomWidth = 1;
            this.groupPanel2.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel2.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel2.Style.BorderLeftWidth = 1;
            this.groupPanel2.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel2.Style.BorderRightWidth = 1;
            this.groupPanel2.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel2.Style.BorderTopWidth = 1;
            this.groupPanel2.Style.Class = "";
            this.groupPanel2.Style.CornerDiameter = 4;
            this.groupPanel2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel2.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel2.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel2.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel2.StyleMouseDown.Class = "";
            this.groupPanel2.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel2.StyleMouseOver.Class = "";
            this.groupPanel2.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel2.TabIndex = 3;
            this.groupPanel2.Text = "Properties";
            // textBoxLocationName
            this.textBoxLocationName.Border.Class = "TextBoxBorder";
            this.textBoxLocationName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxLocationName.Location = new System.Drawing.Point(4, 34);
            this.textBoxLocationName.Name = "textBoxLocationName";
            this.textBoxLocationName.Size = new System.Drawing.Size(313, 20);
            this.textBoxLocationName.TabIndex = 1;
            // labelX1
            this.labelX1.BackColor = System.Drawing.Color.Transparent;
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(4, 4);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(427, 23);
            this.labelX1.TabIndex = 0;
            this.labelX1.Text = "&Location Name (example: My BlackBerry):";
            // EditBlackBerryDialog
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(470, 373);
            this.Controls.Add(this.groupPanel2);
            this.DoubleBuffered = true;
            this.Name = "EditBlackBerryDialog";
            this.Load += new System.EventHandler(this.EditBlackBerryDialog_Load);
            this.Controls.SetChildIndex(this.groupPanel2, 0);
            this.groupPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public EditBlackBerryDialog(SyncDotNet.WalletTargetLink link)
            : base(link)
        {
            InitializeComponent();
            // This runs after InitializeComponent because InitializeComponent sets the default
            // BlackBerry label text and would overwrite the swap.
            if (link.Target is SyncDotNet.AndroidTarget)
                labelX1.Text = "Location Name (example: My Android):";
        }

        public string LocationName
        {
            get { return textBoxLocationName.Text; }
        }

        private void EditBlackBerryDialog_Load(object sender, EventArgs e)
        {
            PositionOkCancelButtons();
            // An empty or null stored name leaves the text box blank rather than filling it.
            if (!String.IsNullOrEmpty(WalletTargetLink.Target.Name))
                textBoxLocationName.Text = WalletTargetLink.Target.Name;
        }

        protected override void buttonOk_Click(object sender, EventArgs e)
        {
            // An empty name skips the duplicate check entirely, so OK proceeds with a blank name.
            if (!String.IsNullOrEmpty(textBoxLocationName.Text))
            {
                // The link's own target is passed along with the typed name when checking for a
                // clash.
                if (SyncDotNet.TargetQuickList.DoesTargetUserFriendlyNameExist(textBoxLocationName.Text, WalletTargetLink.Target))
                {
                    MessageBoxEx.Show(Properties.Resources.AnotherSyncLocationExistsWithThis, Properties.Resources.AlreadyExists, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    textBoxLocationName.Focus();
                    textBoxLocationName.SelectAll();
                    // Setting DialogResult to None cancels the close that the OK button would
                    // otherwise cause, so the user can correct the focused, selected name.
                    this.DialogResult = DialogResult.None;
                }
            }
        }

    }
}
