/*
 * Drives the main window's start page and its folder tree. With no wallet open, LoadRecentWallets
 * fills the detail grid from the recent-wallets store and tags each row with its full path. The
 * open button, double-click and Enter handlers read that tag through GetSelectedWalletPath and
 * then call OpenWallet. With a wallet open, LoadWalletInfo and ShowCategoryInfo build two-column
 * label/value grids the first time and refill only their rows on later calls. PopulateWalletTree
 * builds the root and first-level categories, LoadChildNodes fills deeper levels, and the
 * selection helpers find nodes again by Name, which holds the item id as invariant-culture text.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.SuperGrid;
using DBWalletDotNet;
using SyncDotNet;
using eWallet.Properties;
using Persistence;
using RecentWalletsData;

namespace eWallet
{
	/// <summary>
	/// Description of MainForm.
	/// </summary>
	public partial class MainForm : RibbonForm, IMessageFilter
	{
		/// <summary>
		/// Fills the wallet information grid for the open wallet.
		/// </summary>
		private void LoadWalletInfo()
		{
			// The status label gets the wallet file name with its folder and extension removed.
			this.statusLabelX.Text = Path.GetFileNameWithoutExtension(this.wallet.Path);
			FileInfo fileInfo = new FileInfo(this.wallet.Path);
			// Integer division gives whole kilobytes rounded down: a 5000-byte file shows 4, and
			// any file under 1024 bytes shows 0.
			string fileSize = string.Format(CultureInfo.CurrentCulture, Resources.FileSizeFormat, fileInfo.Length / 1024L);
			int cardCount = this.wallet.Cards.AllCards.Count;
			int categoryCount = 0;
			// The recursion starts at category id 0, which the tree code also uses for the wallet
			// root, so every category at any depth is counted but the root is not.
			CountDescendantCategories(this.wallet, 0L, ref categoryCount);
			DateTime created = File.GetCreationTime(this.wallet.Path);
			DateTime modified = File.GetLastWriteTime(this.wallet.Path);
			// Each timestamp is the current culture's long date and long time, joined by a single
			// space.
			string createdText = created.ToLongDateString() + " " + created.ToLongTimeString();
			string modifiedText = modified.ToLongDateString() + " " + modified.ToLongTimeString();
			string formatVersion = "Version " + this.wallet.WalletFormatVersion.ToString();

			string passwordChanged;
			// A wallet without a password shows a fixed resource text instead of a date, and a
			// password wallet with no recorded set time shows an empty value.
			if (this.wallet.IsNoPassword)
			{
				passwordChanged = Resources.NoPasswordSet;
			}
			else if (this.wallet.DateTimePasswordLastSet.HasValue)
			{
				passwordChanged = this.wallet.DateTimePasswordLastSet.Value.ToLongDateString() + " " + this.wallet.DateTimePasswordLastSet.Value.ToLongTimeString();
			}
			else
			{
				passwordChanged = string.Empty;
			}

			string syncTargets = string.Empty;
			// Links whose Direction is None are skipped even when they are listed, so a wallet
			// whose links are all None still ends up with the NotSetToSynchronize text.
			if (WalletTargetLinks.IsWalletSyncingWithAnyTargets(this.wallet.Path))
			{
				WalletTargetLink[] links = TargetQuickList.GetWalletTargetLinksForWallet(this.wallet.Path);
				if (null != links)
				{
					foreach (WalletTargetLink link in links)
					{
						if (link.Direction != Direction.None)
						{
							// A separator goes in only before the second and later names, so a
							// single target shows no comma.
							if (!string.IsNullOrEmpty(syncTargets))
							{
								syncTargets += ", ";
							}
							syncTargets += SyncManagerForm.getLocationDisplayName(link.Target);
						}
					}
				}
			}
			// Covers every way of reaching an empty list: not syncing, null links, or only None
			// links.
			if (string.IsNullOrEmpty(syncTargets))
			{
				syncTargets = Resources.NotSetToSynchronize;
			}

			// The columns are created once, and the Count check makes later calls reuse them and
			// only refill the rows.
			if (this.itemsGrid.Columns.Count == 0)
			{
				DataGridViewColumn labelColumn = new DataGridViewTextBoxColumn();
				labelColumn.Name = "walletInfoLabelColumn";
				// The label column is 35% of the grid's display width minus one pixel, truncated;
				// a 600-pixel grid gives 209. OnWalletInfoGridResize applies the same formula.
				labelColumn.Width = (int)(this.itemsGrid.DisplayRectangle.Width * 0.35 - 1d);
				labelColumn.DefaultCellStyle.Font = new Font("Segoe UI", 10f);
				labelColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
				labelColumn.DefaultCellStyle.ForeColor = Color.SteelBlue;
				labelColumn.DefaultCellStyle.BackColor = Color.White;
				this.itemsGrid.Columns.Add(labelColumn);

				DataGridViewColumn infoColumn = new DataGridViewTextBoxColumn();
				infoColumn.Name = "walletInfoColumn";
				// Fill mode makes the value column take whatever width the label column leaves.
				infoColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				infoColumn.DefaultCellStyle.Font = new Font("Segoe UI", 10f);
				infoColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
				infoColumn.DefaultCellStyle.BackColor = Color.White;
				infoColumn.DefaultCellStyle.ForeColor = Color.Black;
				this.itemsGrid.Columns.Add(infoColumn);
			}

			// Rows are cleared first so that repeated calls replace the nine rows instead of
			// stacking them, and the rows are always added in this fixed order.
			this.itemsGrid.Rows.Clear();
			this.itemsGrid.Rows.Add(new string[] { Resources.WalletInfoLocation, this.wallet.Path });
			this.itemsGrid.Rows.Add(new string[] { Resources.NumberOfCards, cardCount.ToString() });
			this.itemsGrid.Rows.Add(new string[] { Resources.NumberOfCategories, categoryCount.ToString() });
			this.itemsGrid.Rows.Add(new string[] { Resources.WalletInfoSize, fileSize });
			this.itemsGrid.Rows.Add(new string[] { Resources.WalletInfoFormatVersion, formatVersion });
			this.itemsGrid.Rows.Add(new string[] { Resources.WalletInfoCreated, createdText });
			this.itemsGrid.Rows.Add(new string[] { Resources.WalletInfoModified, modifiedText });
			this.itemsGrid.Rows.Add(new string[] { Resources.WalletInfoPasswordChanged, passwordChanged });
			this.itemsGrid.Rows.Add(new string[] { Resources.WalletInfoSynchronizesWith, syncTargets });
		}

		private void OnWalletInfoGridResize(object sender, EventArgs e)
		{
			// The column check protects against resize events that fire before LoadWalletInfo has
			// built the columns.
			if (this.itemsGrid.Columns.Count > 0)
			{
				this.itemsGrid.Columns[0].Width = (int)(this.itemsGrid.DisplayRectangle.Width * 0.35 - 1d);
			}
		}

		/// <summary>
		/// Shows the information of the specified category.
		/// </summary>
		/// <param name="categoryId"></param>
		private void ShowCategoryInfo(long categoryId)
		{
			// With no wallet or an unknown id, the method returns without changes, so the previous
			// title, icon and rows stay on screen.
			if (null == this.wallet)
			{
				return;
			}
			if (!this.wallet.Categories.Contains(categoryId))
			{
				return;
			}

			Category category = new Category(this.wallet, categoryId);
			// A negative index means no icon, and the footer then keeps whatever image it already
			// had. The false argument matches how category nodes call GetIconIndex, while card
			// nodes pass true.
			int iconIndex = this.GetIconIndex(categoryId, false);
			if (iconIndex >= 0)
			{
				Image icon = CardIcons.LargeCardIconImageList.Images[iconIndex];
				if (null != icon)
				{
					this.footerIconPicture.Image = icon;
				}
			}
			this.categoryTitleLabel.Text = category.Name;

			// Uses the same layout as the wallet info grid, with its own column names.
			if (this.categoryInfoGrid.Columns.Count == 0)
			{
				DataGridViewColumn labelColumn = new DataGridViewTextBoxColumn();
				labelColumn.Name = "labelColumn";
				labelColumn.Width = (int)(this.categoryInfoGrid.DisplayRectangle.Width * 0.35 - 1d);
				labelColumn.DefaultCellStyle.Font = new Font("Segoe UI", 10f);
				labelColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
				labelColumn.DefaultCellStyle.ForeColor = Color.SteelBlue;
				labelColumn.DefaultCellStyle.BackColor = Color.White;
				this.categoryInfoGrid.Columns.Add(labelColumn);

				DataGridViewColumn infoColumn = new DataGridViewTextBoxColumn();
				infoColumn.Name = "catInfoColumn";
				infoColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				infoColumn.DefaultCellStyle.Font = new Font("Segoe UI", 10f);
				infoColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
				infoColumn.DefaultCellStyle.BackColor = Color.White;
				this.categoryInfoGrid.Columns.Add(infoColumn);
			}

			this.categoryInfoGrid.Rows.Clear();
			// The row order is relied on elsewhere: SetTitleAndIcon writes to the third row's
			// value cell and expects it to be the default card type. The subcategory count uses
			// GetChildCategoryIds and so counts direct children only, unlike the recursive count
			// in LoadWalletInfo.
			this.categoryInfoGrid.Rows.Add(new string[] { Resources.NumberOfCards, this.wallet.Cards.GetAllCardsInCategory(categoryId).Count.ToString() });
			this.categoryInfoGrid.Rows.Add(new string[] { Resources.NumberOfSubcategories, this.wallet.Categories.GetChildCategoryIds(categoryId).Count.ToString() });
			this.categoryInfoGrid.Rows.Add(new string[] { Resources.DefaultCardType, category.DefaultCardTemplate });
		}

		private void OnCategoryInfoGridResize(object sender, EventArgs e)
		{
			if (this.categoryInfoGrid.Columns.Count > 0)
			{
				this.categoryInfoGrid.Columns[0].Width = (int)(this.categoryInfoGrid.DisplayRectangle.Width * 0.35 - 1d);
			}
		}

		/// <summary>
		/// Each argument is optional: an empty title, a null icon or an empty card type leaves that
		/// part of the display unchanged.
		/// </summary>
		private void SetTitleAndIcon(string title, Image icon, string defaultCardType)
		{
			if (!string.IsNullOrEmpty(title))
			{
				this.categoryTitleLabel.Text = title;
			}
			if (null != icon)
			{
				this.footerIconPicture.Image = icon;
			}
			// Writes to row index 2, cell 1, the default card type row added by ShowCategoryInfo.
			// The only check is that the grid has some rows.
			if (!string.IsNullOrEmpty(defaultCardType) && null != this.categoryInfoGrid && this.categoryInfoGrid.Rows.Count != 0)
			{
				this.categoryInfoGrid.Rows[2].Cells[1].Value = defaultCardType;
			}
		}

		private void RefreshAndSelectFirstRow()
		{
			// The list is reloaded before anything is selected, so the selection applies to the
			// new rows.
			this.LoadRecentWallets();
			if (this.detailGrid.PrimaryGrid.Rows.Count > 0)
			{
				this.detailGrid.Focus();
				// Selects one row starting at index 0 and makes it the active row, so the Enter
				// handling in OnWalletGridKeyDown acts on the first wallet right away.
				this.detailGrid.PrimaryGrid.SetSelectedRows(0, 1, true);
				GridRow firstRow = this.detailGrid.PrimaryGrid.Rows[0] as GridRow;
				if (null != firstRow)
				{
					this.detailGrid.PrimaryGrid.SetActiveRow(firstRow);
				}
			}
		}

		/// <summary>
		/// Fills the grid with the recently used wallets.
		/// </summary>
		private void LoadRecentWallets()
		{
			// The image list is created once with a single image at index 0, which every row's
			// first cell refers to.
			if (null == this.detailGrid.PrimaryGrid.ImageList)
			{
				ImageList imageList = new ImageList();
				imageList.ImageSize = new Size(16, 16);
				imageList.ColorDepth = ColorDepth.Depth32Bit;
				imageList.Images.Clear();
				imageList.Images.Add((Image)Resources.ResourceLookup.GetObject("WalletFileLogo16"));
				this.detailGrid.PrimaryGrid.ImageList = imageList;
			}

			this.detailGrid.PrimaryGrid.Rows.Clear();
			// A null list returns before the Enabled update at the end, so the grid is left empty
			// and keeps its previous enabled state.
			StringCollection recentWallets = RecentWalletsStore.GetRecentWallets();
			if (null == recentWallets)
			{
				return;
			}

			foreach (string walletPath in recentWallets)
			{
				// Empty entries are skipped. Each row shows the file name and the folder, and its
				// Tag holds the full path that GetSelectedWalletPath returns.
				if (!string.IsNullOrEmpty(walletPath))
				{
					GridRow row = new GridRow(new object[] { Path.GetFileNameWithoutExtension(walletPath), Path.GetDirectoryName(walletPath) });
					row.Tag = walletPath;
					row.Cells[0].CellStyles.Default.ImageIndex = 0;
					this.detailGrid.PrimaryGrid.Rows.Add(row);
				}
			}

			// Rows are sorted by name in ascending order, and the grid is disabled when no wallet
			// was added.
			this.detailGrid.PrimaryGrid.SetSort(this.detailGrid.PrimaryGrid.Columns[0], SortDirection.Ascending);
			this.detailGrid.Enabled = this.detailGrid.PrimaryGrid.Rows.Count > 0;
		}

		private string GetSelectedWalletPath()
		{
			// Returns null when nothing is selected. Otherwise it casts the first selected row's
			// Tag, set by LoadRecentWallets, to the wallet path.
			SelectedElementCollection selectedRows = this.detailGrid.GetSelectedRows();
			if (null == selectedRows || selectedRows.Count <= 0)
			{
				return null;
			}
			return (string)selectedRows[0].Tag;
		}

		private void OpenSelectedWallet()
		{
			string walletPath = this.GetSelectedWalletPath();
			// Shows separate messages for no selection and for a listed path whose file no longer
			// exists, and opens nothing in either case.
			if (string.IsNullOrEmpty(walletPath))
			{
				MessageBoxEx.Show(Resources.WalletNotSelectedToOpen, Resources.WalletNotSelectedToOpenCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (!File.Exists(walletPath))
			{
				MessageBoxEx.Show(string.Format(CultureInfo.CurrentCulture, Resources.RecentWalletNotFound, walletPath), Resources.RecentWalletNotFoundCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (!string.IsNullOrEmpty(walletPath))
			{
				this.OpenWallet(walletPath, false, false);
			}
		}

		private void OnOpenClicked(object sender, EventArgs e)
		{
			this.OpenSelectedWallet();
		}

		private void BrowseForWallet(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				// With AddExtension set, a name typed without an extension gets .wlt added, and
				// the filter lists only .wlt files.
				dialog.DefaultExt = "wlt";
				dialog.AddExtension = true;
				dialog.AutoUpgradeEnabled = true;
				dialog.Filter = Resources.WalletFiles + " (*.wlt)|*.wlt";
				string browseFolder = Settings.Default.BrowseFolder;
				if (!string.IsNullOrEmpty(browseFolder) && Directory.Exists(browseFolder))
				{
					dialog.InitialDirectory = browseFolder;
				}
				else
				{
					// When the saved folder is empty or no longer exists, the dialog falls back to
					// the user's Personal folder.
					dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				}

				if (dialog.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				// The extension is compared without regard to case, so .WLT is accepted but a name
				// typed with any other extension is rejected.
				if (!string.Equals(Path.GetExtension(dialog.FileName), ".wlt", StringComparison.OrdinalIgnoreCase))
				{
					MessageBoxEx.Show(Resources.ErrorOpeningWalletBadExtension, Resources.ErrorOpeningWalletCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				if (!string.IsNullOrEmpty(dialog.FileName))
				{
					// The folder is remembered and saved before the wallet opens, so the next
					// browse starts in the same place.
					Settings.Default.BrowseFolder = Path.GetDirectoryName(dialog.FileName);
					PersistenceExtensions.SaveSettingsSafely(Settings.Default);
					this.OpenWallet(dialog.FileName, false, false);
				}
			}
		}

		private void OnNewWalletClicked(object sender, EventArgs e)
		{
			this.CreateNewWallet();
		}

		private void OnCloudInfoLinkClicked(object sender, MarkupLinkClickEventArgs e)
		{
			using (CloudWalletInfoForm infoForm = new CloudWalletInfoForm())
			{
				infoForm.ShowDialog();
			}
		}

		private void OnWalletGridRowDoubleClick(object sender, GridRowDoubleClickEventArgs e)
		{
			this.OpenSelectedWallet();
		}

		private void OnWalletGridMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// Handles right-clicks only. A hit on a row, or on a cell whose parent is a row,
				// attaches the copy button as the context menu, and any other hit removes the
				// menu. The checks compare exact types, so derived element types do not match.
				GridElement element = this.detailGrid.GetElementAt(e.X, e.Y);
				GridRow row = null;
				if (null != element && element.GetType() == typeof(GridRow))
				{
					row = element as GridRow;
				}
				else if (null != element && element.GetType() == typeof(GridCell) && element.Parent.GetType() == typeof(GridRow))
				{
					row = element.Parent as GridRow;
				}

				if (null == row)
				{
					this.contextMenuBar.SetContextMenuEx(this.detailGrid, null);
					return;
				}
				this.contextMenuBar.SetContextMenuEx(this.detailGrid, this.searchContextCopyButton);
			}
		}

		private void OnWalletGridSelectionChanged(object sender, GridEventArgs e)
		{
			// Removes the context menu once no row is selected.
			if (this.detailGrid.PrimaryGrid.SelectedRowCount == 0)
			{
				this.contextMenuBar.SetContextMenuEx(this.detailGrid, null);
			}
		}

		private void OnRemoveRecentWalletClicked(object sender, EventArgs e)
		{
			string walletPath = this.GetSelectedWalletPath();
			if (string.IsNullOrEmpty(walletPath))
			{
				return;
			}
			// Removes the path from the store and then rebuilds the grid from it, which drops the
			// row.
			RecentWalletsStore.RemoveRecentWallet(walletPath);
			this.LoadRecentWallets();
		}

		private void UpdateSelectionMenuState(object sender, EventArgs e)
		{
			int selectedRowCount = this.detailGrid.PrimaryGrid.SelectedRowCount;
			// The paste button is enabled whenever at least one row is selected.
			this.searchContextPasteButton.Enabled = selectedRowCount > 0;
		}

		private void OnWalletGridKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				string walletPath = this.GetSelectedWalletPath();
				if (string.IsNullOrEmpty(walletPath))
				{
					return;
				}
				// Unlike OpenSelectedWallet, pressing Enter with no selection shows no message,
				// and a missing file shows a different resource text.
				if (!File.Exists(walletPath))
				{
					MessageBoxEx.Show(Resources.WalletDoesntExist, Resources.WalletDoesntExistCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				this.OpenWallet(walletPath, false, false);
			}
		}

		private void LayoutButtons(object sender, EventArgs e)
		{
			// Stacks nMjuigg4ec below detailsCancelButton and then detailsBrowseButton below it,
			// each offset by its own top margin. The second line must run after the first because
			// it uses the new position. For example, a cancel button at Y 100 with height 30 and a
			// margin of 6 puts nMjuigg4ec at Y 136.
			this.nMjuigg4ec.Location = new Point(this.nMjuigg4ec.Location.X, this.detailsCancelButton.Location.Y + this.detailsCancelButton.Size.Height + this.nMjuigg4ec.Margin.Top);
			this.detailsBrowseButton.Location = new Point(this.detailsBrowseButton.Location.X, this.nMjuigg4ec.Location.Y + this.nMjuigg4ec.Size.Height + this.detailsBrowseButton.Margin.Top);
		}

		private void LayoutLastButton(object sender, EventArgs e)
		{
			// Moves only the browse button, placing it under nMjuigg4ec's current position.
			this.detailsBrowseButton.Location = new Point(this.detailsBrowseButton.Location.X, this.nMjuigg4ec.Location.Y + this.nMjuigg4ec.Size.Height + this.detailsBrowseButton.Margin.Top);
		}

		private static void CountDescendantCategories(Wallet wallet, long parentCategoryId, ref int count)
		{
			// Depth-first recursion that adds one for each child before descending into it. If the
			// root has A and B, and A has C, the count is 3. The recursion depth equals the
			// deepest category nesting.
			foreach (long childCategoryId in wallet.Categories.GetChildCategoryIds(parentCategoryId))
			{
				count = count + 1;
				CountDescendantCategories(wallet, childCategoryId, ref count);
			}
		}

		private void ClearWalletTree()
		{
			// The scroll position is reset before the nodes are removed, so a rebuilt tree starts
			// at the top.
			this.cardTree2.AutoScrollPosition = new Point(0, 0);
			this.cardTree2.Nodes.Clear();
		}

		// Called from the Folder Tree Pane:
		private bool PopulateWalletTree()
		{
			// With this setting on, a double-click no longer toggles a node, and single clicks go
			// to OnCardTreeClick.
			if (Settings.Default.UseBigTouchAreaForList)
			{
				this.cardTree2.DoubleClickTogglesNode = false;
				this.cardTree2.Click += new EventHandler(this.OnCardTreeClick);
			}

			// Suspends tree repainting while the nodes are rebuilt; EndUpdate near the end of the
			// method resumes it.
			this.cardTree2.BeginUpdate();
			this.cardTree2.Nodes.Clear();

			Node walletNode = new Node();
			walletNode.Text = System.IO.Path.GetFileNameWithoutExtension(this.walletFilePath);
			// The root's Tag carries id 0 with ItemType.Wallet, matching the parent id used to
			// fetch the first-level categories.
			walletNode.Tag = new WalletItemInfo(0, ItemType.Wallet); // Set ID as for wallet root
			walletNode.ImageIndex = 0;

			// drag and drop in Folders pane
			walletNode.DragDropEnabled = true;

			this.cardTree2.Nodes.Add(walletNode);

			// A too-long category name shows its message and stops adding the remaining
			// first-level categories, but the root is still expanded and selected.
			try
			{
				// Get all the categories at level 1 in the wallet
				foreach (long childCategoryId in this.wallet.Categories.GetChildCategoryIds(0))
				{
					Node categoryNode = new Node();
					categoryNode.Text = new Category(this.wallet, childCategoryId).Name;
					// If we don't set the Name property then the node selection doesn't work at all
					categoryNode.Name = childCategoryId.ToString(System.Globalization.CultureInfo.InvariantCulture);
					categoryNode.Tag = new WalletItemInfo(childCategoryId, ItemType.Category); // Set ID as for category
					categoryNode.ImageIndex = this.GetIconIndex(childCategoryId, false);

					// drag and drop in Folders pane
					categoryNode.DragDropEnabled = true;
					walletNode.Nodes.Add(categoryNode);
				}
			}
			catch (DBWalletDotNet.CategoryNameTooLongArgumentException lengthException)
			{
				MessageBoxEx.Show(lengthException.Message);
			}

			// Expands and selects the root with eTreeAction.Code and gives the tree focus. The
			// method always returns true.
			walletNode.Expand();
			this.cardTree2.SelectNode(walletNode, eTreeAction.Code);
			this.cardTree2.Focus();
			
			this.cardTree2.EndUpdate();
			
			return true;	// Ok
		}
		
		/// <summary>
		/// Refreshes the text of the node corresponding to the specified card
		/// </summary>
		/// <param name="cardId"></param>
		private void RefreshCardNodeText(long cardId)
		{
			// Only nodes already built can be found, so a card whose category has not been loaded
			// is left unchanged.
			Node nodeToSelect = cardTree2.FindNodeByName(cardId.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if (null != nodeToSelect)
			{
				nodeToSelect.Text = new Card(this.wallet, cardId).Name;
			}
		}
		
		/// <summary>
		/// Selects the node of the specified card, expanding its ancestor categories if needed
		/// </summary>
		/// <param name="cardId"></param>
		/// <param name="action"></param>
		private void SelectCardNode(long cardId, eTreeAction action)
		{
			// If the card's node already exists, it is selected with the caller's action and the
			// method stops there.
			Node nodeToSelect1 = this.cardTree2.FindNodeByName(cardId.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if (null != nodeToSelect1)
			{
				this.cardTree2.SelectNode(nodeToSelect1, action);
				return;
			}

			// Expand each ancestor category in folders pane tree
			foreach (long iD in new Card(this.wallet, cardId).AncestorCategories)
			{
				Node nodeToSelect = this.cardTree2.FindNodeByName(iD.ToString(System.Globalization.CultureInfo.InvariantCulture));
				if (null != nodeToSelect)
				{
					nodeToSelect.Expand();
				}
			}
			
			nodeToSelect1 = this.cardTree2.FindNodeByName(
			                     cardId.ToString(System.Globalization.CultureInfo.InvariantCulture));

			if (null != nodeToSelect1)
			{
				this.cardTree2.SelectNode(nodeToSelect1, eTreeAction.Code);
			}
		}


		/// <summary>
		/// Shows the specified card in the tree and selects it.
		/// </summary>
		/// <param name="cardId"></param>
		private void RevealCard(long cardId)
		{
			// Id 0 is the value the tree uses for the wallet root, so it is ignored here.
			if (cardId == 0)
			{
				return;
			}

			// The card is disposed when the using block ends. PopulateTreeView runs before the
			// ancestor nodes are expanded and the card node is searched for.
			using (DBWalletDotNet.Card card = new DBWalletDotNet.Card(this.wallet, cardId))
			{
				this.PopulateTreeView(card, false);
				
				// Expand each ancestor category in folders pane tree
				foreach (long iD in card.AncestorCategories)
				{
					Node nodeToSelect = this.cardTree2.FindNodeByName(iD.ToString(System.Globalization.CultureInfo.InvariantCulture));
					if (null != nodeToSelect)
					{
						nodeToSelect.Expand();
					}
				}
				
				Node nodeToSelect1 = this.cardTree2.FindNodeByName(
				                     cardId.ToString(System.Globalization.CultureInfo.InvariantCulture));
				
				if (null != nodeToSelect1)
				{
					this.cardTree2.SelectNode(nodeToSelect1, eTreeAction.Code);
				}
			}
		} // end RevealCard()


		/// <summary>
		/// Selects the first top level category.
		/// </summary>
		private void SelectFirstCategoryNode()
		{
			ReadOnlyCollection<long> cats;
			
			// The top-level categories are the children of id 0. The first one in the returned
			// order is selected, but only if its node is already in the tree.
			cats = this.wallet.Categories.GetChildCategoryIds(0);
			if (cats.Count > 0)
			{
				long iD = cats[0];
					Node nodeToSelect = this.cardTree2.FindNodeByName(
				                     iD.ToString(System.Globalization.CultureInfo.InvariantCulture));
				
				if (null != nodeToSelect)
				{
					this.cardTree2.SelectNode(nodeToSelect, eTreeAction.Code);
				}
			}
		} // SelectFirstCategoryNode end

		/// <summary>
		/// Loads the subcategories and cards of the child category nodes that have not been loaded yet.
		/// </summary>
		/// <param name="parentNode"></param>
		private bool LoadChildNodes(Node parentNode)
		{
			// Works only on the direct children of parentNode. A child category that has no nodes
			// yet gets its subcategories and then its cards, while one that already has nodes is
			// skipped, so repeated calls add no duplicates. An empty category is queried again on
			// each call.
			this.cardTree2.BeginUpdate();
			foreach (Node childNode in parentNode.Nodes)
			{
				if (null != childNode)
				{
					// Each child node is expected to carry a WalletItemInfo tag, as every node
					// built in this file does.
					WalletItemInfo itemInfo = (WalletItemInfo)childNode.Tag;
					if (itemInfo.IsCategory && childNode.Nodes.Count <= 0)
					{
						// A too-long subcategory name stops only the remaining subcategories; the
						// category's cards below are still loaded.
						try
						{
							foreach (long subCategoryId in this.wallet.Categories.GetChildCategoryIds(itemInfo.Id))
							{
								Node categoryNode = new Node();
								categoryNode.Text = new Category(this.wallet, subCategoryId).Name;
								categoryNode.Name = subCategoryId.ToString(CultureInfo.InvariantCulture);
								categoryNode.Tag = new WalletItemInfo(subCategoryId, ItemType.Category);
								categoryNode.ImageIndex = this.GetIconIndex(subCategoryId, false);
								categoryNode.DragDropEnabled = true;
								childNode.Nodes.Add(categoryNode);
							}
						}
						catch (DBWalletDotNet.CategoryNameTooLongArgumentException lengthException)
						{
							MessageBoxEx.Show(lengthException.Message);
						}

						foreach (long cardId in this.wallet.Cards.GetAllCardsInCategory(itemInfo.Id))
						{
							Node cardNode = new Node();
							Card card = new Card(this.wallet, cardId);
							cardNode.Text = card.Name;
							cardNode.Name = cardId.ToString(CultureInfo.InvariantCulture);
							cardNode.Tag = new WalletItemInfo(cardId, ItemType.Card);
							cardNode.DragDropEnabled = true;
							// Shortcut cards get an Image built by GetCardIconImage, while other
							// cards use an index into the tree's image list. Each card is disposed
							// once its name and icon have been read.
							if (card.IsShortcut)
							{
								cardNode.Image = this.GetCardIconImage(cardId, true, true);
							}
							else
							{
								cardNode.ImageIndex = this.GetIconIndex(cardId, true);
							}
							card.Dispose();
							childNode.Nodes.Add(cardNode);
						}
					}
				}
			}
			// Resumes painting after all children are processed. The method always returns true.
			this.cardTree2.EndUpdate();
			return true;
		}

	} // public class MainForm
} // namespace eWallet
