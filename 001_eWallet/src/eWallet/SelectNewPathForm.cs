/*
 * A dialog that lets the user pick the folder a wallet file will use. On load it looks through the
 * recent wallets for one whose name, without folder or extension, matches the source file name. If
 * it finds one, it offers that wallet's folder; otherwise it shows the folder-chooser panel,
 * prefilled with the personal documents folder. The chosen folder is kept in
 * walletLocationLabel.Text and read back through LocalWalletSyncPath. If a file with the source
 * name already exists in that folder, the user must confirm before the dialog closes with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Rendering;

namespace eWallet
{
	public class SelectNewPathForm : Office2007Form
	{
		public SelectNewPathForm(string sourceFileName)
		{
			// Despite its name, this holds a folder, not a file; it is the default location shown
			// when no recent wallet matches.
			sourceFullFileName = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			recentWalletFullPath = string.Empty;
			InitializeComponent();
			this.sourceFileName = sourceFileName;
		}

		/// <summary>
		/// This is a folder path: the recent wallet's directory, the browsed folder or the default,
		/// whichever was set last.
		/// </summary>
		public string LocalWalletSyncPath => walletLocationLabel.Text;

		private void SelectNewPathForm_Load(object sender, EventArgs e)
		{
			string fileName = Path.GetFileNameWithoutExtension(sourceFileName);
			var items = RecentWalletsData.RecentWalletsStore.GetRecentWallets();
			if (items != null)
			{
				foreach (string item in items)
				{
					string checkFileName = Path.GetFileNameWithoutExtension(item);
					// The comparison is case-sensitive and ignores folder and extension, so source
					// "Home.wlt" matches "D:\old\Home.bak"; only the first match is used.
					if (!fileName.Equals(checkFileName))
					{
						continue;
					}
					recentWalletFullPath = item;
					recentWalletFound = true;
					break;
				}
			}
			walletLocationLabel.Text = sourceFullFileName;
			if (recentWalletFound)
			{
				recentWalletLabel.Text = recentWalletFullPath;
			}
			if (recentWalletFound)
			{
				ShowPanel(recentWalletLocationPanel);
			}
			else
			{
				ShowPanel(locationPanel);
			}
		}

		private void yesButton_Click(object sender, EventArgs e)
		{
			// This keeps only the directory, so "D:\W\home.wlt" becomes "D:\W", because
			// LocalWalletSyncPath must be a folder.
			walletLocationLabel.Text = Path.GetDirectoryName(recentWalletLabel.Text);
			base.DialogResult = DialogResult.OK;
		}

		private void noButton_Click(object sender, EventArgs e)
		{
			ShowPanel(locationPanel);
		}

		private void changeButton_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog fb = new FolderBrowserDialog())
			{
				fb.Description = Properties.Resources.OpenFileDialogDescription;
				fb.RootFolder = Environment.SpecialFolder.MyComputer;
				fb.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				if (fb.ShowDialog() == DialogResult.OK)
				{
					walletLocationLabel.Text = fb.SelectedPath;
				}
			}
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// For example, folder "C:\Docs" and name "home.wlt" give "C:\Docs\home.wlt"; if that
			// file exists, closing waits for confirmOkButton, or backButton returns to the
			// chooser.
			string filePath = Path.Combine(walletLocationLabel.Text, sourceFileName);
			if (File.Exists(filePath))
			{
				confirmWalletPathLabel.Text = filePath;
				ShowPanel(confirmExistingWalletPanel);
			}
			else
			{
				base.DialogResult = DialogResult.OK;
			}
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
		}

		private void confirmOkButton_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.OK;
		}

		private void backButton_Click(object sender, EventArgs e)
		{
			ShowPanel(locationPanel);
		}

		/// <summary>
		/// This shows only the given panel and hides the other two, so exactly one step of the
		/// dialog is visible.
		/// </summary>
		private void ShowPanel(PanelEx panel)
		{
			recentWalletLocationPanel.Visible = panel == recentWalletLocationPanel;
			locationPanel.Visible = panel == locationPanel;
			confirmExistingWalletPanel.Visible = panel == confirmExistingWalletPanel;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectNewPathForm));
			locationPanel = new PanelEx();
			changeButton = new ButtonX();
			walletLocationLabel = new LabelX();
			labelX1 = new LabelX();
			cancelButton = new ButtonX();
			okButton = new ButtonX();
			recentWalletLocationPanel = new PanelEx();
			noButton = new ButtonX();
			yesButton = new ButtonX();
			recentWalletLabel = new LabelX();
			labelX3 = new LabelX();
			confirmExistingWalletPanel = new PanelEx();
			backButton = new ButtonX();
			confirmWalletPathLabel = new LabelX();
			labelX4 = new LabelX();
			confirmCancelButton = new ButtonX();
			confirmOkButton = new ButtonX();
			locationPanel.SuspendLayout();
			recentWalletLocationPanel.SuspendLayout();
			confirmExistingWalletPanel.SuspendLayout();
			SuspendLayout();
			locationPanel.CanvasColor = Color.Transparent;
			locationPanel.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
			locationPanel.Controls.Add(changeButton);
			locationPanel.Controls.Add(walletLocationLabel);
			locationPanel.Controls.Add(labelX1);
			locationPanel.Controls.Add(cancelButton);
			locationPanel.Controls.Add(okButton);
			locationPanel.DisabledBackColor = Color.Empty;
			resources.ApplyResources(locationPanel, "locationPanel");
			locationPanel.Name = "locationPanel";
			locationPanel.Style.Alignment = StringAlignment.Center;
			locationPanel.Style.BackColor1.Alpha = 0;
			locationPanel.Style.BackColor1.Color = Color.Transparent;
			locationPanel.Style.BackColor2.Alpha = 0;
			locationPanel.Style.BackColor2.Color = Color.Transparent;
			locationPanel.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
			locationPanel.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
			locationPanel.Style.GradientAngle = 90;
			changeButton.AccessibleRole = AccessibleRole.PushButton;
			changeButton.ColorTable = eButtonColor.BlueWithBackground;
			resources.ApplyResources(changeButton, "changeButton");
			changeButton.Name = "changeButton";
			changeButton.Style = eDotNetBarStyle.StyleManagerControlled;
			changeButton.Click += new EventHandler(changeButton_Click);
			walletLocationLabel.BackgroundStyle.CornerType = eCornerType.Square;
			resources.ApplyResources(walletLocationLabel, "walletLocationLabel");
			walletLocationLabel.Name = "walletLocationLabel";
			walletLocationLabel.TextLineAlignment = StringAlignment.Near;
			walletLocationLabel.WordWrap = true;
			resources.ApplyResources(labelX1, "labelX1");
			labelX1.BackgroundStyle.CornerType = eCornerType.Square;
			labelX1.Name = "labelX1";
			labelX1.TextLineAlignment = StringAlignment.Near;
			labelX1.WordWrap = true;
			cancelButton.AccessibleRole = AccessibleRole.PushButton;
			cancelButton.ColorTable = eButtonColor.BlueWithBackground;
			cancelButton.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(cancelButton, "cancelButton");
			cancelButton.Name = "cancelButton";
			cancelButton.Style = eDotNetBarStyle.StyleManagerControlled;
			okButton.AccessibleRole = AccessibleRole.PushButton;
			okButton.ColorTable = eButtonColor.BlueWithBackground;
			resources.ApplyResources(okButton, "okButton");
			okButton.Name = "okButton";
			okButton.Style = eDotNetBarStyle.StyleManagerControlled;
			okButton.Click += new EventHandler(okButton_Click);
			recentWalletLocationPanel.CanvasColor = Color.Transparent;
			recentWalletLocationPanel.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
			recentWalletLocationPanel.Controls.Add(noButton);
			recentWalletLocationPanel.Controls.Add(yesButton);
			recentWalletLocationPanel.Controls.Add(recentWalletLabel);
			recentWalletLocationPanel.Controls.Add(labelX3);
			recentWalletLocationPanel.DisabledBackColor = Color.Empty;
			resources.ApplyResources(recentWalletLocationPanel, "recentWalletLocationPanel");
			recentWalletLocationPanel.Name = "recentWalletLocationPanel";
			recentWalletLocationPanel.Style.Alignment = StringAlignment.Center;
			recentWalletLocationPanel.Style.BackColor1.Alpha = 0;
			recentWalletLocationPanel.Style.BackColor1.Color = Color.Transparent;
			recentWalletLocationPanel.Style.BackColor2.Alpha = 0;
			recentWalletLocationPanel.Style.BackColor2.Color = Color.Transparent;
			recentWalletLocationPanel.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
			recentWalletLocationPanel.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
			recentWalletLocationPanel.Style.GradientAngle = 90;
			noButton.AccessibleRole = AccessibleRole.PushButton;
			noButton.ColorTable = eButtonColor.BlueWithBackground;
			resources.ApplyResources(noButton, "noButton");
			noButton.Name = "noButton";
			noButton.Style = eDotNetBarStyle.StyleManagerControlled;
			noButton.Click += new EventHandler(noButton_Click);
			yesButton.AccessibleRole = AccessibleRole.PushButton;
			yesButton.ColorTable = eButtonColor.BlueWithBackground;
			resources.ApplyResources(yesButton, "yesButton");
			yesButton.Name = "yesButton";
			yesButton.Style = eDotNetBarStyle.StyleManagerControlled;
			yesButton.Click += new EventHandler(yesButton_Click);
			recentWalletLabel.BackgroundStyle.CornerType = eCornerType.Square;
			resources.ApplyResources(recentWalletLabel, "recentWalletLabel");
			recentWalletLabel.Name = "recentWalletLabel";
			recentWalletLabel.TextLineAlignment = StringAlignment.Near;
			recentWalletLabel.WordWrap = true;
			resources.ApplyResources(labelX3, "labelX3");
			labelX3.BackgroundStyle.CornerType = eCornerType.Square;
			labelX3.Name = "labelX3";
			labelX3.TextLineAlignment = StringAlignment.Near;
			labelX3.WordWrap = true;
			confirmExistingWalletPanel.CanvasColor = Color.Transparent;
			confirmExistingWalletPanel.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
			confirmExistingWalletPanel.Controls.Add(backButton);
			confirmExistingWalletPanel.Controls.Add(confirmWalletPathLabel);
			confirmExistingWalletPanel.Controls.Add(labelX4);
			confirmExistingWalletPanel.Controls.Add(confirmCancelButton);
			confirmExistingWalletPanel.Controls.Add(confirmOkButton);
			confirmExistingWalletPanel.DisabledBackColor = Color.Empty;
			resources.ApplyResources(confirmExistingWalletPanel, "confirmExistingWalletPanel");
			confirmExistingWalletPanel.Name = "confirmExistingWalletPanel";
			confirmExistingWalletPanel.Style.Alignment = StringAlignment.Center;
			confirmExistingWalletPanel.Style.BackColor1.Alpha = 0;
			confirmExistingWalletPanel.Style.BackColor1.Color = Color.Transparent;
			confirmExistingWalletPanel.Style.BackColor2.Alpha = 0;
			confirmExistingWalletPanel.Style.BackColor2.Color = Color.Transparent;
			confirmExistingWalletPanel.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
			confirmExistingWalletPanel.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
			confirmExistingWalletPanel.Style.GradientAngle = 90;
			backButton.AccessibleRole = AccessibleRole.PushButton;
			backButton.ColorTable = eButtonColor.BlueWithBackground;
			resources.ApplyResources(backButton, "backButton");
			backButton.Name = "backButton";
			backButton.Style = eDotNetBarStyle.StyleManagerControlled;
			backButton.Click += new EventHandler(backButton_Click);
			confirmWalletPathLabel.BackgroundStyle.CornerType = eCornerType.Square;
			resources.ApplyResources(confirmWalletPathLabel, "confirmWalletPathLabel");
			confirmWalletPathLabel.Name = "confirmWalletPathLabel";
			confirmWalletPathLabel.TextLineAlignment = StringAlignment.Near;
			confirmWalletPathLabel.WordWrap = true;
			resources.ApplyResources(labelX4, "labelX4");
			labelX4.BackgroundStyle.CornerType = eCornerType.Square;
			labelX4.Name = "labelX4";
			labelX4.TextLineAlignment = StringAlignment.Near;
			labelX4.WordWrap = true;
			confirmCancelButton.AccessibleRole = AccessibleRole.PushButton;
			confirmCancelButton.ColorTable = eButtonColor.BlueWithBackground;
			confirmCancelButton.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(confirmCancelButton, "confirmCancelButton");
			confirmCancelButton.Name = "confirmCancelButton";
			confirmCancelButton.Style = eDotNetBarStyle.StyleManagerControlled;
			confirmCancelButton.Click += new EventHandler(cancelButton_Click);
			confirmOkButton.AccessibleRole = AccessibleRole.PushButton;
			confirmOkButton.ColorTable = eButtonColor.BlueWithBackground;
			resources.ApplyResources(confirmOkButton, "confirmOkButton");
			confirmOkButton.Name = "confirmOkButton";
			confirmOkButton.Style = eDotNetBarStyle.StyleManagerControlled;
			confirmOkButton.Click += new EventHandler(confirmOkButton_Click);
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ControlBox = false;
			base.Controls.Add(confirmExistingWalletPanel);
			base.Controls.Add(recentWalletLocationPanel);
			base.Controls.Add(locationPanel);
			DoubleBuffered = true;
			EnableGlass = false;
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "SelectNewPathForm";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			Load += new EventHandler(SelectNewPathForm_Load);
			locationPanel.ResumeLayout(false);
			recentWalletLocationPanel.ResumeLayout(false);
			confirmExistingWalletPanel.ResumeLayout(false);
			ResumeLayout(false);
		}

		/// <summary>
		/// This file name is combined with the chosen folder to check for an existing wallet.
		/// </summary>
		private string sourceFileName;

		private string sourceFullFileName;

		private string recentWalletFullPath;

		private bool recentWalletFound;

		private IContainer components;

		private PanelEx locationPanel;

		private ButtonX changeButton;

		private LabelX walletLocationLabel;

		private LabelX labelX1;

		private ButtonX cancelButton;

		private ButtonX okButton;

		private PanelEx recentWalletLocationPanel;

		private ButtonX noButton;

		private ButtonX yesButton;

		private LabelX recentWalletLabel;

		private LabelX labelX3;

		private PanelEx confirmExistingWalletPanel;

		private ButtonX confirmOkButton;

		private LabelX labelX4;

		private ButtonX confirmCancelButton;

		private ButtonX backButton;

		private LabelX confirmWalletPathLabel;
	}
}
