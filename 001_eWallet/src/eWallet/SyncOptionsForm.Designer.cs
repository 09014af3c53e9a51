using System.ComponentModel;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace eWallet
{
    public partial class SyncOptionsForm
    {
        private IContainer components;
        private LabelX labelX4;
        private LabelX labelX5;
        private GroupPanel groupPanelSyncErrors;
        private eWallet.CalterioRadioButton checkBoxStatusBar;
        private eWallet.CalterioRadioButton checkBoxStatusBarAndPopups;
        private GroupPanel groupPanelConfirmSync;
        private eWallet.CalterioRadioButton checkBoxConfirmMultipleFiles;
        private eWallet.CalterioRadioButton checkBoxConfirmNever;
        private eWallet.CalterioRadioButton checkBoxConfirmAlways;
        private GroupPanel groupPanelSyncWalletFiles;
        private CheckBoxX checkBoxSyncOnClose;
        private CheckBoxX checkBoxSyncOnStart;
        private ButtonX resetButton;
        private ButtonX cancelButton;
        private ButtonX okButton;
        private SuperTooltip syncOptionsSuperTooltip;
        private LabelX labelX1;
        private LabelX labelX3;
        private CheckBoxX cloudSyncOnCloseCheckbox;
        private CheckBoxX cloudSyncOnStartCheckbox;
        private LabelX labelX2;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(eWallet.SyncOptionsForm));
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.groupPanelSyncErrors = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.checkBoxStatusBar = new eWallet.CalterioRadioButton();
            this.checkBoxStatusBarAndPopups = new eWallet.CalterioRadioButton();
            this.groupPanelConfirmSync = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.checkBoxConfirmMultipleFiles = new eWallet.CalterioRadioButton();
            this.checkBoxConfirmNever = new eWallet.CalterioRadioButton();
            this.checkBoxConfirmAlways = new eWallet.CalterioRadioButton();
            this.groupPanelSyncWalletFiles = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.cloudSyncOnCloseCheckbox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.cloudSyncOnStartCheckbox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.checkBoxSyncOnClose = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxSyncOnStart = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.resetButton = new DevComponents.DotNetBar.ButtonX();
            this.cancelButton = new DevComponents.DotNetBar.ButtonX();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.syncOptionsSuperTooltip = new DevComponents.DotNetBar.SuperTooltip();
            this.groupPanelSyncErrors.SuspendLayout();
            this.groupPanelConfirmSync.SuspendLayout();
            this.groupPanelSyncWalletFiles.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelX4
            // 
            this.labelX4.BackColor = System.Drawing.Color.Transparent;
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX4, "labelX4");
            this.labelX4.Name = "labelX4";
            this.labelX4.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelX4.WordWrap = true;
            // 
            // groupPanelSyncErrors
            // 
            this.groupPanelSyncErrors.BackColor = System.Drawing.Color.Transparent;
            this.groupPanelSyncErrors.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanelSyncErrors.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanelSyncErrors.Controls.Add(this.checkBoxStatusBar);
            this.groupPanelSyncErrors.Controls.Add(this.checkBoxStatusBarAndPopups);
            this.groupPanelSyncErrors.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.groupPanelSyncErrors.DisabledBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.groupPanelSyncErrors, "groupPanelSyncErrors");
            this.groupPanelSyncErrors.Name = "groupPanelSyncErrors";
            this.groupPanelSyncErrors.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanelSyncErrors.Style.BackColorGradientAngle = 90;
            this.groupPanelSyncErrors.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanelSyncErrors.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelSyncErrors.Style.BorderBottomWidth = 1;
            this.groupPanelSyncErrors.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanelSyncErrors.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelSyncErrors.Style.BorderLeftWidth = 1;
            this.groupPanelSyncErrors.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelSyncErrors.Style.BorderRightWidth = 1;
            this.groupPanelSyncErrors.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelSyncErrors.Style.BorderTopWidth = 1;
            this.groupPanelSyncErrors.Style.CornerDiameter = 4;
            this.groupPanelSyncErrors.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanelSyncErrors.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanelSyncErrors.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanelSyncErrors.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanelSyncErrors.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanelSyncErrors.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // checkBoxStatusBar
            // 
            this.checkBoxStatusBar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxStatusBar.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            resources.ApplyResources(this.checkBoxStatusBar, "checkBoxStatusBar");
            this.checkBoxStatusBar.Name = "checkBoxStatusBar";
            this.syncOptionsSuperTooltip.SetSuperTooltip(this.checkBoxStatusBar, new DevComponents.DotNetBar.SuperTooltipInfo(resources.GetString("checkBoxStatusBar.SuperTooltip"), resources.GetString("checkBoxStatusBar.SuperTooltip1"), resources.GetString("checkBoxStatusBar.SuperTooltip2"), ((System.Drawing.Image)(resources.GetObject("checkBoxStatusBar.SuperTooltip3"))), ((System.Drawing.Image)(resources.GetObject("checkBoxStatusBar.SuperTooltip4"))), ((DevComponents.DotNetBar.eTooltipColor)(resources.GetObject("checkBoxStatusBar.SuperTooltip5")))));
            // 
            // checkBoxStatusBarAndPopups
            //
            this.checkBoxStatusBarAndPopups.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxStatusBarAndPopups.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.checkBoxStatusBarAndPopups.Checked = true;
            this.checkBoxStatusBarAndPopups.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxStatusBarAndPopups.CheckValue = "Y";
            resources.ApplyResources(this.checkBoxStatusBarAndPopups, "checkBoxStatusBarAndPopups");
            this.checkBoxStatusBarAndPopups.Name = "checkBoxStatusBarAndPopups";
            this.syncOptionsSuperTooltip.SetSuperTooltip(this.checkBoxStatusBarAndPopups, new DevComponents.DotNetBar.SuperTooltipInfo(resources.GetString("checkBoxStatusBarAndPopups.SuperTooltip"), resources.GetString("checkBoxStatusBarAndPopups.SuperTooltip1"), resources.GetString("checkBoxStatusBarAndPopups.SuperTooltip2"), ((System.Drawing.Image)(resources.GetObject("checkBoxStatusBarAndPopups.SuperTooltip3"))), ((System.Drawing.Image)(resources.GetObject("checkBoxStatusBarAndPopups.SuperTooltip4"))), ((DevComponents.DotNetBar.eTooltipColor)(resources.GetObject("checkBoxStatusBarAndPopups.SuperTooltip5")))));
            // 
            // groupPanelConfirmSync
            // 
            this.groupPanelConfirmSync.BackColor = System.Drawing.Color.Transparent;
            this.groupPanelConfirmSync.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanelConfirmSync.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanelConfirmSync.Controls.Add(this.checkBoxConfirmMultipleFiles);
            this.groupPanelConfirmSync.Controls.Add(this.checkBoxConfirmNever);
            this.groupPanelConfirmSync.Controls.Add(this.checkBoxConfirmAlways);
            this.groupPanelConfirmSync.DisabledBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.groupPanelConfirmSync, "groupPanelConfirmSync");
            this.groupPanelConfirmSync.Name = "groupPanelConfirmSync";
            this.groupPanelConfirmSync.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanelConfirmSync.Style.BackColorGradientAngle = 90;
            this.groupPanelConfirmSync.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanelConfirmSync.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelConfirmSync.Style.BorderBottomWidth = 1;
            this.groupPanelConfirmSync.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanelConfirmSync.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelConfirmSync.Style.BorderLeftWidth = 1;
            this.groupPanelConfirmSync.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelConfirmSync.Style.BorderRightWidth = 1;
            this.groupPanelConfirmSync.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelConfirmSync.Style.BorderTopWidth = 1;
            this.groupPanelConfirmSync.Style.CornerDiameter = 4;
            this.groupPanelConfirmSync.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanelConfirmSync.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanelConfirmSync.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanelConfirmSync.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanelConfirmSync.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanelConfirmSync.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // checkBoxConfirmMultipleFiles
            // 
            this.checkBoxConfirmMultipleFiles.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxConfirmMultipleFiles.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.checkBoxConfirmMultipleFiles.Checked = true;
            this.checkBoxConfirmMultipleFiles.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxConfirmMultipleFiles.CheckValue = "Y";
            resources.ApplyResources(this.checkBoxConfirmMultipleFiles, "checkBoxConfirmMultipleFiles");
            this.checkBoxConfirmMultipleFiles.Name = "checkBoxConfirmMultipleFiles";
            this.syncOptionsSuperTooltip.SetSuperTooltip(this.checkBoxConfirmMultipleFiles, new DevComponents.DotNetBar.SuperTooltipInfo(resources.GetString("checkBoxConfirmMultipleFiles.SuperTooltip"), resources.GetString("checkBoxConfirmMultipleFiles.SuperTooltip1"), resources.GetString("checkBoxConfirmMultipleFiles.SuperTooltip2"), ((System.Drawing.Image)(resources.GetObject("checkBoxConfirmMultipleFiles.SuperTooltip3"))), ((System.Drawing.Image)(resources.GetObject("checkBoxConfirmMultipleFiles.SuperTooltip4"))), ((DevComponents.DotNetBar.eTooltipColor)(resources.GetObject("checkBoxConfirmMultipleFiles.SuperTooltip5")))));
            // 
            // checkBoxConfirmNever
            // 
            this.checkBoxConfirmNever.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxConfirmNever.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            resources.ApplyResources(this.checkBoxConfirmNever, "checkBoxConfirmNever");
            this.checkBoxConfirmNever.Name = "checkBoxConfirmNever";
            this.syncOptionsSuperTooltip.SetSuperTooltip(this.checkBoxConfirmNever, new DevComponents.DotNetBar.SuperTooltipInfo(resources.GetString("checkBoxConfirmNever.SuperTooltip"), resources.GetString("checkBoxConfirmNever.SuperTooltip1"), resources.GetString("checkBoxConfirmNever.SuperTooltip2"), ((System.Drawing.Image)(resources.GetObject("checkBoxConfirmNever.SuperTooltip3"))), ((System.Drawing.Image)(resources.GetObject("checkBoxConfirmNever.SuperTooltip4"))), ((DevComponents.DotNetBar.eTooltipColor)(resources.GetObject("checkBoxConfirmNever.SuperTooltip5")))));
            // 
            // checkBoxConfirmAlways
            // 
            this.checkBoxConfirmAlways.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxConfirmAlways.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            resources.ApplyResources(this.checkBoxConfirmAlways, "checkBoxConfirmAlways");
            this.checkBoxConfirmAlways.Name = "checkBoxConfirmAlways";
            this.syncOptionsSuperTooltip.SetSuperTooltip(this.checkBoxConfirmAlways, new DevComponents.DotNetBar.SuperTooltipInfo(resources.GetString("checkBoxConfirmAlways.SuperTooltip"), resources.GetString("checkBoxConfirmAlways.SuperTooltip1"), resources.GetString("checkBoxConfirmAlways.SuperTooltip2"), ((System.Drawing.Image)(resources.GetObject("checkBoxConfirmAlways.SuperTooltip3"))), ((System.Drawing.Image)(resources.GetObject("checkBoxConfirmAlways.SuperTooltip4"))), ((DevComponents.DotNetBar.eTooltipColor)(resources.GetObject("checkBoxConfirmAlways.SuperTooltip5")))));
            // 
            // groupPanelSyncWalletFiles
            // 
            this.groupPanelSyncWalletFiles.BackColor = System.Drawing.Color.Transparent;
            this.groupPanelSyncWalletFiles.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanelSyncWalletFiles.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanelSyncWalletFiles.Controls.Add(this.labelX3);
            this.groupPanelSyncWalletFiles.Controls.Add(this.cloudSyncOnCloseCheckbox);
            this.groupPanelSyncWalletFiles.Controls.Add(this.cloudSyncOnStartCheckbox);
            this.groupPanelSyncWalletFiles.Controls.Add(this.labelX2);
            this.groupPanelSyncWalletFiles.Controls.Add(this.labelX1);
            this.groupPanelSyncWalletFiles.Controls.Add(this.checkBoxSyncOnClose);
            this.groupPanelSyncWalletFiles.Controls.Add(this.checkBoxSyncOnStart);
            this.groupPanelSyncWalletFiles.DisabledBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.groupPanelSyncWalletFiles, "groupPanelSyncWalletFiles");
            this.groupPanelSyncWalletFiles.Name = "groupPanelSyncWalletFiles";
            this.groupPanelSyncWalletFiles.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanelSyncWalletFiles.Style.BackColorGradientAngle = 90;
            this.groupPanelSyncWalletFiles.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanelSyncWalletFiles.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelSyncWalletFiles.Style.BorderBottomWidth = 1;
            this.groupPanelSyncWalletFiles.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanelSyncWalletFiles.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelSyncWalletFiles.Style.BorderLeftWidth = 1;
            this.groupPanelSyncWalletFiles.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelSyncWalletFiles.Style.BorderRightWidth = 1;
            this.groupPanelSyncWalletFiles.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelSyncWalletFiles.Style.BorderTopWidth = 1;
            this.groupPanelSyncWalletFiles.Style.CornerDiameter = 4;
            this.groupPanelSyncWalletFiles.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanelSyncWalletFiles.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanelSyncWalletFiles.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanelSyncWalletFiles.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanelSyncWalletFiles.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanelSyncWalletFiles.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // labelX3
            // 
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX3, "labelX3");
            this.labelX3.Name = "labelX3";
            // 
            // cloudSyncOnCloseCheckbox
            // 
            this.cloudSyncOnCloseCheckbox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.cloudSyncOnCloseCheckbox.Checked = true;
            this.cloudSyncOnCloseCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cloudSyncOnCloseCheckbox.CheckValue = "Y";
            resources.ApplyResources(this.cloudSyncOnCloseCheckbox, "cloudSyncOnCloseCheckbox");
            this.cloudSyncOnCloseCheckbox.Name = "cloudSyncOnCloseCheckbox";
            this.syncOptionsSuperTooltip.SetSuperTooltip(this.cloudSyncOnCloseCheckbox, new DevComponents.DotNetBar.SuperTooltipInfo(resources.GetString("cloudSyncOnCloseCheckbox.SuperTooltip"), resources.GetString("cloudSyncOnCloseCheckbox.SuperTooltip1"), resources.GetString("cloudSyncOnCloseCheckbox.SuperTooltip2"), ((System.Drawing.Image)(resources.GetObject("cloudSyncOnCloseCheckbox.SuperTooltip3"))), ((System.Drawing.Image)(resources.GetObject("cloudSyncOnCloseCheckbox.SuperTooltip4"))), ((DevComponents.DotNetBar.eTooltipColor)(resources.GetObject("cloudSyncOnCloseCheckbox.SuperTooltip5")))));
            // 
            // cloudSyncOnStartCheckbox
            // 
            this.cloudSyncOnStartCheckbox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.cloudSyncOnStartCheckbox.Checked = true;
            this.cloudSyncOnStartCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cloudSyncOnStartCheckbox.CheckValue = "Y";
            resources.ApplyResources(this.cloudSyncOnStartCheckbox, "cloudSyncOnStartCheckbox");
            this.cloudSyncOnStartCheckbox.Name = "cloudSyncOnStartCheckbox";
            this.syncOptionsSuperTooltip.SetSuperTooltip(this.cloudSyncOnStartCheckbox, new DevComponents.DotNetBar.SuperTooltipInfo(resources.GetString("cloudSyncOnStartCheckbox.SuperTooltip"), resources.GetString("cloudSyncOnStartCheckbox.SuperTooltip1"), resources.GetString("cloudSyncOnStartCheckbox.SuperTooltip2"), ((System.Drawing.Image)(resources.GetObject("cloudSyncOnStartCheckbox.SuperTooltip3"))), ((System.Drawing.Image)(resources.GetObject("cloudSyncOnStartCheckbox.SuperTooltip4"))), ((DevComponents.DotNetBar.eTooltipColor)(resources.GetObject("cloudSyncOnStartCheckbox.SuperTooltip5")))));
            // 
            // labelX2
            // 
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX2, "labelX2");
            this.labelX2.Name = "labelX2";
            // 
            // labelX1
            // 
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX1, "labelX1");
            this.labelX1.Name = "labelX1";
            this.labelX1.WordWrap = true;
            // 
            // checkBoxSyncOnClose
            // 
            this.checkBoxSyncOnClose.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.checkBoxSyncOnClose, "checkBoxSyncOnClose");
            this.checkBoxSyncOnClose.Name = "checkBoxSyncOnClose";
            this.syncOptionsSuperTooltip.SetSuperTooltip(this.checkBoxSyncOnClose, new DevComponents.DotNetBar.SuperTooltipInfo(resources.GetString("checkBoxSyncOnClose.SuperTooltip"), resources.GetString("checkBoxSyncOnClose.SuperTooltip1"), resources.GetString("checkBoxSyncOnClose.SuperTooltip2"), ((System.Drawing.Image)(resources.GetObject("checkBoxSyncOnClose.SuperTooltip3"))), ((System.Drawing.Image)(resources.GetObject("checkBoxSyncOnClose.SuperTooltip4"))), ((DevComponents.DotNetBar.eTooltipColor)(resources.GetObject("checkBoxSyncOnClose.SuperTooltip5")))));
            // 
            // checkBoxSyncOnStart
            // 
            this.checkBoxSyncOnStart.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.checkBoxSyncOnStart, "checkBoxSyncOnStart");
            this.checkBoxSyncOnStart.Name = "checkBoxSyncOnStart";
            this.syncOptionsSuperTooltip.SetSuperTooltip(this.checkBoxSyncOnStart, new DevComponents.DotNetBar.SuperTooltipInfo(resources.GetString("checkBoxSyncOnStart.SuperTooltip"), resources.GetString("checkBoxSyncOnStart.SuperTooltip1"), resources.GetString("checkBoxSyncOnStart.SuperTooltip2"), ((System.Drawing.Image)(resources.GetObject("checkBoxSyncOnStart.SuperTooltip3"))), ((System.Drawing.Image)(resources.GetObject("checkBoxSyncOnStart.SuperTooltip4"))), ((DevComponents.DotNetBar.eTooltipColor)(resources.GetObject("checkBoxSyncOnStart.SuperTooltip5")))));
            // 
            // resetButton
            // 
            this.resetButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.resetButton.BackColor = System.Drawing.Color.Transparent;
            this.resetButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            resources.ApplyResources(this.resetButton, "resetButton");
            this.resetButton.Name = "resetButton";
            this.resetButton.Click += new System.EventHandler(this.ResetButtonClicked);
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.BackColor = System.Drawing.Color.Transparent;
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            // 
            // okButton
            // 
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.BackColor = System.Drawing.Color.Transparent;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.OKButtonClicked);
            // 
            // syncOptionsSuperTooltip
            // 
            resources.ApplyResources(this.syncOptionsSuperTooltip, "syncOptionsSuperTooltip");
            this.syncOptionsSuperTooltip.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            // 
            // SyncOptionsForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.groupPanelSyncErrors);
            this.Controls.Add(this.groupPanelConfirmSync);
            this.Controls.Add(this.groupPanelSyncWalletFiles);
            this.Controls.Add(this.resetButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.labelX4);
            this.DoubleBuffered = true;
            this.EnableGlass = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SyncOptionsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.SyncOptionsFormLoaded);
            this.groupPanelSyncErrors.ResumeLayout(false);
            this.groupPanelConfirmSync.ResumeLayout(false);
            this.groupPanelSyncWalletFiles.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
