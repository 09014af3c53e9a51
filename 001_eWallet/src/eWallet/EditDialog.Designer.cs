namespace eWallet
{
    partial class EditDialog
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditDialog));
            this.groupPanelSyncDirection = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.pictureTarget4 = new System.Windows.Forms.PictureBox();
            this.pictureTarget3 = new System.Windows.Forms.PictureBox();
            this.pictureTarget2 = new System.Windows.Forms.PictureBox();
            this.pictureTarget1 = new System.Windows.Forms.PictureBox();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.checkBoxNoSync = new CalterioRadioButton();
            this.checkBoxTargetOverwritesLocal = new CalterioRadioButton();
            this.checkBoxLocalOverwritesTarget = new CalterioRadioButton();
            this.checkBoxSyncBidirectional = new CalterioRadioButton();
            this.buttonOk = new DevComponents.DotNetBar.ButtonX();
            this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
            this.superTooltip1 = new DevComponents.DotNetBar.SuperTooltip();
            this.groupPanelSyncDirection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureTarget4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureTarget3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureTarget2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureTarget1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupPanelSyncDirection
            // 
            this.groupPanelSyncDirection.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanelSyncDirection.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanelSyncDirection.Controls.Add(this.pictureTarget4);
            this.groupPanelSyncDirection.Controls.Add(this.pictureTarget3);
            this.groupPanelSyncDirection.Controls.Add(this.pictureTarget2);
            this.groupPanelSyncDirection.Controls.Add(this.pictureTarget1);
            this.groupPanelSyncDirection.Controls.Add(this.pictureBox8);
            this.groupPanelSyncDirection.Controls.Add(this.pictureBox4);
            this.groupPanelSyncDirection.Controls.Add(this.pictureBox3);
            this.groupPanelSyncDirection.Controls.Add(this.pictureBox7);
            this.groupPanelSyncDirection.Controls.Add(this.pictureBox6);
            this.groupPanelSyncDirection.Controls.Add(this.pictureBox5);
            this.groupPanelSyncDirection.Controls.Add(this.pictureBox2);
            this.groupPanelSyncDirection.Controls.Add(this.pictureBox1);
            this.groupPanelSyncDirection.Controls.Add(this.checkBoxNoSync);
            this.groupPanelSyncDirection.Controls.Add(this.checkBoxTargetOverwritesLocal);
            this.groupPanelSyncDirection.Controls.Add(this.checkBoxLocalOverwritesTarget);
            this.groupPanelSyncDirection.Controls.Add(this.checkBoxSyncBidirectional);
            resources.ApplyResources(this.groupPanelSyncDirection, "groupPanelSyncDirection");
            this.groupPanelSyncDirection.Name = "groupPanelSyncDirection";
            this.groupPanelSyncDirection.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanelSyncDirection.Style.BackColorGradientAngle = 90;
            this.groupPanelSyncDirection.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanelSyncDirection.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelSyncDirection.Style.BorderBottomWidth = 1;
            this.groupPanelSyncDirection.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanelSyncDirection.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelSyncDirection.Style.BorderLeftWidth = 1;
            this.groupPanelSyncDirection.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelSyncDirection.Style.BorderRightWidth = 1;
            this.groupPanelSyncDirection.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelSyncDirection.Style.BorderTopWidth = 1;
            this.groupPanelSyncDirection.Style.Class = "";
            this.groupPanelSyncDirection.Style.CornerDiameter = 4;
            this.groupPanelSyncDirection.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanelSyncDirection.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanelSyncDirection.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanelSyncDirection.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanelSyncDirection.StyleMouseDown.Class = "";
            this.groupPanelSyncDirection.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanelSyncDirection.StyleMouseOver.Class = "";
            this.groupPanelSyncDirection.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // pictureTarget4
            // 
            this.pictureTarget4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureTarget4, "pictureTarget4");
            this.pictureTarget4.Name = "pictureTarget4";
            this.pictureTarget4.TabStop = false;
            // 
            // pictureTarget3
            // 
            this.pictureTarget3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureTarget3, "pictureTarget3");
            this.pictureTarget3.Name = "pictureTarget3";
            this.pictureTarget3.TabStop = false;
            // 
            // pictureTarget2
            // 
            this.pictureTarget2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureTarget2, "pictureTarget2");
            this.pictureTarget2.Name = "pictureTarget2";
            this.pictureTarget2.TabStop = false;
            // 
            // pictureTarget1
            // 
            this.pictureTarget1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureTarget1, "pictureTarget1");
            this.pictureTarget1.Name = "pictureTarget1";
            this.pictureTarget1.TabStop = false;
            // 
            // pictureBox8
            // 
            this.pictureBox8.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox8.Image = global::eWallet.Properties.Resources.LocalWalletImage;
            resources.ApplyResources(this.pictureBox8, "pictureBox8");
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.TabStop = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox4.Image = global::eWallet.Properties.Resources.NoSyncImage;
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox3.Image = global::eWallet.Properties.Resources.TargetOverwritesLocalImage;
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox7
            // 
            this.pictureBox7.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox7.Image = global::eWallet.Properties.Resources.LocalWalletImage;
            resources.ApplyResources(this.pictureBox7, "pictureBox7");
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.TabStop = false;
            // 
            // pictureBox6
            // 
            this.pictureBox6.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox6.Image = global::eWallet.Properties.Resources.LocalWalletImage;
            resources.ApplyResources(this.pictureBox6, "pictureBox6");
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.TabStop = false;
            // 
            // pictureBox5
            // 
            this.pictureBox5.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox5.Image = global::eWallet.Properties.Resources.LocalWalletImage;
            resources.ApplyResources(this.pictureBox5, "pictureBox5");
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.Image = global::eWallet.Properties.Resources.LocalOverwritesTargetImage;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = global::eWallet.Properties.Resources.SyncBidirectionalImage;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // checkBoxNoSync
            // 
            this.checkBoxNoSync.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxNoSync.BackgroundStyle.Class = "";
            this.checkBoxNoSync.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxNoSync.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            resources.ApplyResources(this.checkBoxNoSync, "checkBoxNoSync");
            this.checkBoxNoSync.Name = "checkBoxNoSync";
            this.superTooltip1.SetSuperTooltip(this.checkBoxNoSync, new DevComponents.DotNetBar.SuperTooltipInfo(resources.GetString("checkBoxNoSync.SuperTooltip"), resources.GetString("checkBoxNoSync.SuperTooltip1"), resources.GetString("checkBoxNoSync.SuperTooltip2"), global::eWallet.Properties.Resources.NoSyncImage, null, ((DevComponents.DotNetBar.eTooltipColor)(resources.GetObject("checkBoxNoSync.SuperTooltip3")))));
            // 
            // checkBoxTargetOverwritesLocal
            // 
            this.checkBoxTargetOverwritesLocal.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxTargetOverwritesLocal.BackgroundStyle.Class = "";
            this.checkBoxTargetOverwritesLocal.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxTargetOverwritesLocal.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            resources.ApplyResources(this.checkBoxTargetOverwritesLocal, "checkBoxTargetOverwritesLocal");
            this.checkBoxTargetOverwritesLocal.Name = "checkBoxTargetOverwritesLocal";
            this.superTooltip1.SetSuperTooltip(this.checkBoxTargetOverwritesLocal, new DevComponents.DotNetBar.SuperTooltipInfo(resources.GetString("checkBoxTargetOverwritesLocal.SuperTooltip"), resources.GetString("checkBoxTargetOverwritesLocal.SuperTooltip1"), resources.GetString("checkBoxTargetOverwritesLocal.SuperTooltip2"), global::eWallet.Properties.Resources.TargetOverwritesLocalImage, null, ((DevComponents.DotNetBar.eTooltipColor)(resources.GetObject("checkBoxTargetOverwritesLocal.SuperTooltip3")))));
            // 
            // checkBoxLocalOverwritesTarget
            // 
            this.checkBoxLocalOverwritesTarget.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxLocalOverwritesTarget.BackgroundStyle.Class = "";
            this.checkBoxLocalOverwritesTarget.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxLocalOverwritesTarget.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            resources.ApplyResources(this.checkBoxLocalOverwritesTarget, "checkBoxLocalOverwritesTarget");
            this.checkBoxLocalOverwritesTarget.Name = "checkBoxLocalOverwritesTarget";
            this.superTooltip1.SetSuperTooltip(this.checkBoxLocalOverwritesTarget, new DevComponents.DotNetBar.SuperTooltipInfo(resources.GetString("checkBoxLocalOverwritesTarget.SuperTooltip"), resources.GetString("checkBoxLocalOverwritesTarget.SuperTooltip1"), resources.GetString("checkBoxLocalOverwritesTarget.SuperTooltip2"), global::eWallet.Properties.Resources.LocalOverwritesTargetImage, null, ((DevComponents.DotNetBar.eTooltipColor)(resources.GetObject("checkBoxLocalOverwritesTarget.SuperTooltip3")))));
            // 
            // checkBoxSyncBidirectional
            // 
            this.checkBoxSyncBidirectional.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxSyncBidirectional.BackgroundStyle.Class = "";
            this.checkBoxSyncBidirectional.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxSyncBidirectional.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            resources.ApplyResources(this.checkBoxSyncBidirectional, "checkBoxSyncBidirectional");
            this.checkBoxSyncBidirectional.Name = "checkBoxSyncBidirectional";
            this.superTooltip1.SetSuperTooltip(this.checkBoxSyncBidirectional, new DevComponents.DotNetBar.SuperTooltipInfo(resources.GetString("checkBoxSyncBidirectional.SuperTooltip"), resources.GetString("checkBoxSyncBidirectional.SuperTooltip1"), resources.GetString("checkBoxSyncBidirectional.SuperTooltip2"), global::eWallet.Properties.Resources.SyncBidirectionalImage, null, ((DevComponents.DotNetBar.eTooltipColor)(resources.GetObject("checkBoxSyncBidirectional.SuperTooltip3")))));
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // superTooltip1
            // 
            this.superTooltip1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            // 
            // EditDialog
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.groupPanelSyncDirection);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.EditDialog_Load);
            this.groupPanelSyncDirection.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureTarget4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureTarget3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureTarget2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureTarget1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanelSyncDirection;
        private CalterioRadioButton checkBoxNoSync;
        private CalterioRadioButton checkBoxTargetOverwritesLocal;
        private CalterioRadioButton checkBoxLocalOverwritesTarget;
        private CalterioRadioButton checkBoxSyncBidirectional;
        private System.Windows.Forms.PictureBox pictureBox8;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureTarget4;
        private System.Windows.Forms.PictureBox pictureTarget3;
        private System.Windows.Forms.PictureBox pictureTarget2;
        private System.Windows.Forms.PictureBox pictureTarget1;
        private DevComponents.DotNetBar.ButtonX buttonOk;
        private DevComponents.DotNetBar.ButtonX buttonCancel;
        private DevComponents.DotNetBar.SuperTooltip superTooltip1;
    }
}
