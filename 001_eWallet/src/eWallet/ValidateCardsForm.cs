/*
 * A dialog that checks every card of an open, writable wallet on a BackgroundWorker while a
 * spinner runs, then fills a three-column grid with one row per problem found. The results list is
 * shared: the worker fills it and the UI thread reads it only in RunWorkerCompleted, after the
 * worker has finished. The Close button stays disabled until then, and with no control box the
 * dialog cannot be dismissed during the run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DBWalletDotNet;
using DevComponents.DotNetBar.SuperGrid;
using DevComponents.DotNetBar.Controls;
using CardTools;
using DevComponents.DotNetBar.SuperGrid.Style;

namespace eWallet
{
	/// <summary>
	/// Summary description for ValidateCardsForm.
	/// </summary>
	public class ValidateCardsForm : OfficeForm
	{
		private Wallet wallet;
		private GridPanel gridPanel;
		/// <summary>
		/// Each dictionary maps a card id to a problem message; it is filled off the UI thread and
		/// read only after the worker completes.
		/// </summary>
		private List<Dictionary<long, string>> validateCardResults;

		private System.ComponentModel.IContainer components = null;
		private ButtonX buttonClose;
		private BackgroundWorker backgroundWorker;
		private SuperGridControl superGridControl;
		private GridColumn gridColumnCardName;
		private GridColumn gridColumnCategory;
		private GridColumn gridColumnProblem;
		private CircularProgress circularProgress;

		public ValidateCardsForm(Wallet wallet)
		{
			//
			// Required for Windows Form Designer support
			//
			validateCardResults = new List<Dictionary<long, string>>();

			InitializeComponent();

			this.wallet = wallet;

			gridPanel = superGridControl.PrimaryGrid;
		}


		private void ValidateCardsForm_Load(object sender, EventArgs e)
		{
			buttonClose.Enabled = false;

			circularProgress.IsRunning = true;

			// This check comes before the worker starts, so a closed or read-only wallet closes
			// the dialog without running any validation.
			if (!wallet.IsOpen || wallet.IsReadOnly)
			{
				MessageBoxEx.Show("Must have open, writable wallet for this operation.");
				this.Close();
				return;
			}

			// wallet passed into constructor and
			// results property passed in by reference
			backgroundWorker.RunWorkerAsync();
		}

		private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on a pool thread, so it must not touch any control.
			CardUtility.ValidateWalletCards(wallet, validateCardResults);
		}

		/// <summary>
		/// Raised on the UI thread because the worker was started from Load, so the grid can be
		/// filled here.
		/// </summary>
		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			circularProgress.IsRunning = false;
			circularProgress.Visible = false;

			if (e.Error != null)
			{
				MessageBoxEx.Show("Card validation failed: " + e.Error.Message);
				buttonClose.Enabled = true;
				return;
			}

			superGridControl.Visible = true;

			// A card listed in several dictionaries gets one row for each; when no card has a
			// problem, the grid shows its "No problem cards found" text.
			foreach (Dictionary<long, string> dict in validateCardResults)
			{
				foreach (KeyValuePair<long, string> kvp in dict)
				{
					gridPanel.Rows.Add(CreateRow(kvp.Key, kvp.Value));
				}
			}

			buttonClose.Enabled = true;
		}

		private GridRow CreateRow(Int64 cardId, string message)
		{
			// Each row loads its card and category from the wallet on the UI thread, so the number
			// of wallet reads grows with the number of problems.
			Card card = new Card(wallet, cardId);
			Category cat = new Category(wallet, card.CategoryId);
			string name = (String.IsNullOrEmpty(card.Name)) ? "(no name)" : card.Name;

			// The value order must match the column order: name, category, problem.
			GridRow row = new GridRow(new object[] { name, cat.Name, message });
			return row;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonClose = new DevComponents.DotNetBar.ButtonX();
			this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.superGridControl = new DevComponents.DotNetBar.SuperGrid.SuperGridControl();
			this.gridColumnCardName = new DevComponents.DotNetBar.SuperGrid.GridColumn();
			this.gridColumnCategory = new DevComponents.DotNetBar.SuperGrid.GridColumn();
			this.gridColumnProblem = new DevComponents.DotNetBar.SuperGrid.GridColumn();
			this.circularProgress = new DevComponents.DotNetBar.Controls.CircularProgress();
			this.SuspendLayout();
			//
			// buttonClose
			//
			this.buttonClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(592, 299);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonClose.TabIndex = 1;
			this.buttonClose.Text = "Close";
			//
			// backgroundWorker
			//
			this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
			this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
			//
			// superGridControl
			//
			this.superGridControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.superGridControl.FilterExprColors.SysFunction = System.Drawing.Color.DarkRed;
			this.superGridControl.LicenseKey = "YOUR-SUPERGRID-LICENSE-KEY";
			this.superGridControl.Location = new System.Drawing.Point(13, 13);
			this.superGridControl.Name = "superGridControl";
			this.superGridControl.PrimaryGrid.AllowEdit = false;
			this.superGridControl.PrimaryGrid.AllowSelection = false;
			this.superGridControl.PrimaryGrid.ColumnAutoSizeMode = DevComponents.DotNetBar.SuperGrid.ColumnAutoSizeMode.AllCells;
			this.superGridControl.PrimaryGrid.ColumnHeader.AllowSelection = false;
			this.superGridControl.PrimaryGrid.ColumnHeaderClickBehavior = DevComponents.DotNetBar.SuperGrid.ColumnHeaderClickBehavior.None;
			this.superGridControl.PrimaryGrid.Columns.Add(this.gridColumnCardName);
			this.superGridControl.PrimaryGrid.Columns.Add(this.gridColumnCategory);
			this.superGridControl.PrimaryGrid.Columns.Add(this.gridColumnProblem);
			this.superGridControl.PrimaryGrid.InitialSelection = DevComponents.DotNetBar.SuperGrid.RelativeSelection.None;
			this.superGridControl.PrimaryGrid.NoRowsText = "No problem cards found";
			this.superGridControl.PrimaryGrid.SelectionGranularity = DevComponents.DotNetBar.SuperGrid.SelectionGranularity.Row;
			this.superGridControl.PrimaryGrid.ShowRowHeaders = false;
			this.superGridControl.Size = new System.Drawing.Size(654, 264);
			this.superGridControl.TabIndex = 2;
			this.superGridControl.Text = "superGridControl1";
			//
			// gridColumnCardName
			//
			this.gridColumnCardName.Name = "Card Name";
			//
			// gridColumnCategory
			//
			this.gridColumnCategory.Name = "In Category";
			//
			// gridColumnProblem
			//
			this.gridColumnProblem.Name = "Problem";
			//
			// circularProgress
			//
			this.circularProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.circularProgress.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.circularProgress.Location = new System.Drawing.Point(265, 92);
			this.circularProgress.Name = "circularProgress";
			this.circularProgress.Size = new System.Drawing.Size(150, 150);
			this.circularProgress.Style = DevComponents.DotNetBar.eDotNetBarStyle.OfficeXP;
			this.circularProgress.TabIndex = 6;
			this.circularProgress.TabStop = false;
			//
			// ValidateCardsForm
			//
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(680, 334);
			this.ControlBox = false;
			this.Controls.Add(this.circularProgress);
			this.Controls.Add(this.superGridControl);
			this.Controls.Add(this.buttonClose);
			this.DoubleBuffered = true;
			this.EnableGlass = false;
			this.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ValidateCardsForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Validate Cards";
			this.Load += new System.EventHandler(this.ValidateCardsForm_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
