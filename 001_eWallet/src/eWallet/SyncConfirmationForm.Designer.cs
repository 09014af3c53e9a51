namespace eWallet
{
	partial class SyncConfirmationForm
	{
		private System.ComponentModel.IContainer components = null;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncConfirmationForm));
			this.labelMessage = new DevComponents.DotNetBar.LabelX();
			this.listViewSyncWallets = new DevComponents.DotNetBar.Controls.ListViewEx();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderSyncsWith = new System.Windows.Forms.ColumnHeader();
			this.button1 = new DevComponents.DotNetBar.ButtonX();
			this.progressBarSyncProgress = new DevComponents.DotNetBar.Controls.ProgressBarX();
			this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
			this.checkAllButton = new DevComponents.DotNetBar.ButtonX();
			this.uncheckAllButton = new DevComponents.DotNetBar.ButtonX();
			this.confirmPanel = new DevComponents.DotNetBar.PanelEx();
			this.panelProgress = new DevComponents.DotNetBar.PanelEx();
			this.circularSyncingProgressBar = new DevComponents.DotNetBar.Controls.CircularProgress();
			this.progressModeHeaderLabel = new DevComponents.DotNetBar.LabelX();
			this.cancelProgressModeButton = new DevComponents.DotNetBar.ButtonX();
			this.confirmPanel.SuspendLayout();
			this.panelProgress.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			resources.ApplyResources(this.labelMessage, "labelMessage");
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.labelMessage.WordWrap = true;
			// 
			// listViewSyncWallets
			// 
			this.listViewSyncWallets.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listViewSyncWallets.Border.Class = "ListViewBorder";
			this.listViewSyncWallets.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.listViewSyncWallets.CheckBoxes = true;
			this.listViewSyncWallets.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeaderName,
			this.columnHeaderSyncsWith});
			resources.ApplyResources(this.listViewSyncWallets, "listViewSyncWallets");
			this.listViewSyncWallets.FullRowSelect = true;
			this.listViewSyncWallets.HotTracking = true;
			this.listViewSyncWallets.HoverSelection = true;
			this.listViewSyncWallets.Name = "listViewSyncWallets";
			this.listViewSyncWallets.ShowItemToolTips = true;
			this.listViewSyncWallets.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listViewSyncWallets.UseCompatibleStateImageBehavior = false;
			this.listViewSyncWallets.View = System.Windows.Forms.View.Details;
			this.listViewSyncWallets.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewSyncWallets_ColumnClick);
			this.listViewSyncWallets.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.listViewSyncWallets_ColumnWidthChanging);
			// 
			// columnHeaderName
			// 
			resources.ApplyResources(this.columnHeaderName, "columnHeaderName");
			// 
			// columnHeaderSyncsWith
			// 
			resources.ApplyResources(this.columnHeaderSyncsWith, "columnHeaderSyncsWith");
			// 
			// button1
			// 
			this.button1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.button1.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			resources.ApplyResources(this.button1, "buttonSynchronize");
			this.button1.Image = Properties.Resources.Synchronize16;
			this.button1.Name = "buttonSynchronize";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// progressBarSyncProgress
			// 
			this.progressBarSyncProgress.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.progressBarSyncProgress.FocusCuesEnabled = false;
			resources.ApplyResources(this.progressBarSyncProgress, "progressBarSyncProgress");
			this.progressBarSyncProgress.Name = "progressBarSyncProgress";
			this.progressBarSyncProgress.TextVisible = true;
			// 
			// buttonCancel
			// 
			this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// checkAllButton
			// 
			this.checkAllButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.checkAllButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			resources.ApplyResources(this.checkAllButton, "buttonCheckAll");
			this.checkAllButton.Name = "buttonCheckAll";
			this.checkAllButton.Click += new System.EventHandler(this.checkAllButton_Click);
			// 
			// uncheckAllButton
			// 
			this.uncheckAllButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.uncheckAllButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			resources.ApplyResources(this.uncheckAllButton, "buttonUncheckAll");
			this.uncheckAllButton.Name = "buttonUncheckAll";
			this.uncheckAllButton.Click += new System.EventHandler(this.uncheckAllButton_Click);
			// 
			// confirmPanel
			// 
			this.confirmPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.confirmPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.confirmPanel.Controls.Add(this.uncheckAllButton);
			this.confirmPanel.Controls.Add(this.checkAllButton);
			this.confirmPanel.Controls.Add(this.buttonCancel);
			this.confirmPanel.Controls.Add(this.progressBarSyncProgress);
			this.confirmPanel.Controls.Add(this.button1);
			this.confirmPanel.Controls.Add(this.listViewSyncWallets);
			this.confirmPanel.Controls.Add(this.labelMessage);
			resources.ApplyResources(this.confirmPanel, "confirmPanel");
			this.confirmPanel.Name = "confirmPanel";
			this.confirmPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.confirmPanel.Style.BackColor1.Alpha = ((byte)(0));
			this.confirmPanel.Style.BackColor1.Color = System.Drawing.Color.Transparent;
			this.confirmPanel.Style.BackColor2.Alpha = ((byte)(0));
			this.confirmPanel.Style.BackColor2.Color = System.Drawing.Color.Transparent;
			this.confirmPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.confirmPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.confirmPanel.Style.GradientAngle = 90;
			// 
			// panelProgress
			// 
			this.panelProgress.CanvasColor = System.Drawing.SystemColors.Control;
			this.panelProgress.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.panelProgress.Controls.Add(this.cancelProgressModeButton);
			this.panelProgress.Controls.Add(this.circularSyncingProgressBar);
			this.panelProgress.Controls.Add(this.progressModeHeaderLabel);
			resources.ApplyResources(this.panelProgress, "progressPanel");
			this.panelProgress.Name = "progressPanel";
			this.panelProgress.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.panelProgress.Style.BackColor1.Alpha = ((byte)(0));
			this.panelProgress.Style.BackColor1.Color = System.Drawing.Color.Transparent;
			this.panelProgress.Style.BackColor2.Alpha = ((byte)(0));
			this.panelProgress.Style.BackColor2.Color = System.Drawing.Color.Transparent;
			this.panelProgress.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.panelProgress.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.panelProgress.Style.GradientAngle = 90;
			// 
			// circularSyncingProgressBar
			// 
			this.circularSyncingProgressBar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.circularSyncingProgressBar.FocusCuesEnabled = false;
			resources.ApplyResources(this.circularSyncingProgressBar, "syncingCircularProgress");
			this.circularSyncingProgressBar.Name = "syncingCircularProgress";
			this.circularSyncingProgressBar.ProgressBarType = DevComponents.DotNetBar.eCircularProgressType.Dot;
			this.circularSyncingProgressBar.ProgressColor = System.Drawing.Color.DodgerBlue;
			this.circularSyncingProgressBar.Style = DevComponents.DotNetBar.eDotNetBarStyle.OfficeXP;
			// 
			// progressModeHeaderLabel
			// 
			this.progressModeHeaderLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			resources.ApplyResources(this.progressModeHeaderLabel, "progressModeHeaderLabel");
			this.progressModeHeaderLabel.Name = "progressModeHeaderLabel";
			this.progressModeHeaderLabel.TextAlignment = System.Drawing.StringAlignment.Center;
			// 
			// cancelProgressModeButton
			// 
			this.cancelProgressModeButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.cancelProgressModeButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			resources.ApplyResources(this.cancelProgressModeButton, "cancelProgressModeButton");
			this.cancelProgressModeButton.Name = "cancelProgressModeButton";
			this.cancelProgressModeButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.cancelProgressModeButton.Click += new System.EventHandler(this.cancelProgressModeButton_Click);
			// 
			// SyncConfirmationForm
			// 
			this.AcceptButton = this.button1;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = Properties.Resources.BlueBackground;
			this.CancelButton = this.buttonCancel;
			this.ControlBox = false;
			this.Controls.Add(this.confirmPanel);
			this.Controls.Add(this.panelProgress);
			this.DoubleBuffered = true;
			this.EnableGlass = false;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SyncConfirmationForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.SyncConfirmationForm_Load);
			this.Shown += new System.EventHandler(this.SyncConfirmationForm_Shown);
			this.confirmPanel.ResumeLayout(false);
			this.panelProgress.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private DevComponents.DotNetBar.LabelX labelMessage;
		private DevComponents.DotNetBar.Controls.ListViewEx listViewSyncWallets;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.ColumnHeader columnHeaderSyncsWith;
		private DevComponents.DotNetBar.ButtonX button1;
		private DevComponents.DotNetBar.Controls.ProgressBarX progressBarSyncProgress;
		private DevComponents.DotNetBar.ButtonX buttonCancel;
		private DevComponents.DotNetBar.ButtonX checkAllButton;
		private DevComponents.DotNetBar.ButtonX uncheckAllButton;
		private DevComponents.DotNetBar.PanelEx confirmPanel;
		private DevComponents.DotNetBar.PanelEx panelProgress;
		private DevComponents.DotNetBar.Controls.CircularProgress circularSyncingProgressBar;
		private DevComponents.DotNetBar.LabelX progressModeHeaderLabel;
		private DevComponents.DotNetBar.ButtonX cancelProgressModeButton;
	}
}
