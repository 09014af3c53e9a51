using System;

namespace eWallet
{
    partial class OpenWalletDialog
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenWalletDialog));
            this.buttonOpen = new DevComponents.DotNetBar.ButtonX();
            this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
            this.buttonBrowse = new DevComponents.DotNetBar.ButtonX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.reflectionImage1 = new DevComponents.DotNetBar.Controls.ReflectionImage();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.listViewRecentlyUsedWallets = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.listViewSynchronizedWallets = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.SuspendLayout();
            // 
            // buttonOpen
            // 
            this.buttonOpen.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonOpen.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonOpen.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOpen, "buttonOpen");
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Click += new System.EventHandler(this.OnButtonOpenClick);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonBrowse.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Click += new System.EventHandler(this.OnButtonBrowseClick);
            // 
            // labelX1
            // 
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX1, "labelX1");
            this.labelX1.Name = "labelX1";
            this.labelX1.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelX1.WordWrap = true;
            // 
            // reflectionImage1
            // 
            this.reflectionImage1.BackgroundStyle.Class = "";
            this.reflectionImage1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.reflectionImage1.BackgroundStyle.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.reflectionImage1.Image = global::eWallet.Properties.Resources.gc;
            resources.ApplyResources(this.reflectionImage1, "reflectionImage1");
            this.reflectionImage1.Name = "reflectionImage1";
            this.reflectionImage1.ReflectionEnabled = false;
            // 
            // labelX2
            // 
            this.labelX2.BackgroundStyle.Class = "";
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX2, "labelX2");
            this.labelX2.Name = "labelX2";
            // 
            // listViewRecentlyUsedWallets
            // 
            this.listViewRecentlyUsedWallets.Border.Class = "ListViewBorder";
            this.listViewRecentlyUsedWallets.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.listViewRecentlyUsedWallets.FullRowSelect = true;
            resources.ApplyResources(this.listViewRecentlyUsedWallets, "listViewRecentlyUsedWallets");
            this.listViewRecentlyUsedWallets.MultiSelect = false;
            this.listViewRecentlyUsedWallets.Name = "listViewRecentlyUsedWallets";
            this.listViewRecentlyUsedWallets.ShowItemToolTips = true;
            this.listViewRecentlyUsedWallets.UseCompatibleStateImageBehavior = false;
            this.listViewRecentlyUsedWallets.View = System.Windows.Forms.View.Details;
            this.listViewRecentlyUsedWallets.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnListViewRecentlyUsedWalletsMouseDoubleClick);
            this.listViewRecentlyUsedWallets.Resize += new System.EventHandler(this.OnListViewRecentlyUsedWalletsResize);
            this.listViewRecentlyUsedWallets.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnListViewRecentlyUsedWalletsMouseClick);
            this.listViewRecentlyUsedWallets.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnListViewRecentlyUsedWalletsColumnClick);
            // 
            // labelX3
            // 
            this.labelX3.BackgroundStyle.Class = "";
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX3, "labelX3");
            this.labelX3.Name = "labelX3";
            // 
            // listViewSynchronizedWallets
            // 
            this.listViewSynchronizedWallets.Border.Class = "ListViewBorder";
            this.listViewSynchronizedWallets.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.listViewSynchronizedWallets.FullRowSelect = true;
            resources.ApplyResources(this.listViewSynchronizedWallets, "listViewSynchronizedWallets");
            this.listViewSynchronizedWallets.MultiSelect = false;
            this.listViewSynchronizedWallets.Name = "listViewSynchronizedWallets";
            this.listViewSynchronizedWallets.ShowItemToolTips = true;
            this.listViewSynchronizedWallets.UseCompatibleStateImageBehavior = false;
            this.listViewSynchronizedWallets.View = System.Windows.Forms.View.Details;
            this.listViewSynchronizedWallets.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnListViewSynchronizedWalletsMouseDoubleClick);
            this.listViewSynchronizedWallets.Resize += new System.EventHandler(this.OnListViewSynchronizedWalletsResize);
            this.listViewSynchronizedWallets.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnListViewSynchronizedWalletsMouseClick);
            this.listViewSynchronizedWallets.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnListViewSynchronizedWalletsColumnClick);
            // 
            // labelX4
            // 
            this.labelX4.BackgroundStyle.Class = "";
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX4, "labelX4");
            this.labelX4.Name = "labelX4";
            this.labelX4.WordWrap = true;
            // 
            // OpenWalletDialog
            // 
            this.AcceptButton = this.buttonOpen;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.labelX4);
            this.Controls.Add(this.listViewSynchronizedWallets);
            this.Controls.Add(this.labelX3);
            this.Controls.Add(this.listViewRecentlyUsedWallets);
            this.Controls.Add(this.labelX2);
            this.Controls.Add(this.reflectionImage1);
            this.Controls.Add(this.labelX1);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOpen);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenWalletDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OnLoadOpenWalletDialog);
            this.ResumeLayout(false);
        }

        #endregion

        private DevComponents.DotNetBar.ButtonX buttonOpen;
        private DevComponents.DotNetBar.ButtonX buttonCancel;
        private DevComponents.DotNetBar.ButtonX buttonBrowse;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.Controls.ReflectionImage reflectionImage1;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewRecentlyUsedWallets;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewSynchronizedWallets;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX4;
    }
}
