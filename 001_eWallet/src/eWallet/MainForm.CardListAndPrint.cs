using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DBWalletDotNet;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using App.History;
using App.Ribbon;
using CardTools;
using Persistence;

namespace eWallet
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public partial class MainForm : RibbonForm, IMessageFilter
	{
		#region Private Methods

		// event handler for refreshing the recent cards tree
		private void HandleCardTreeRefresh(object sender, EventArgs s)
		{
			PopulateCardTree(false);
		}

		/// <summary>Adds the column and the sub item style to the recent cards tree if they are missing.</summary>
		private void EnsureCardTreeColumn()
		{
			if (cardTree3.Columns.Count == 0)
			{
				DevComponents.AdvTree.ColumnHeader column = new DevComponents.AdvTree.ColumnHeader();
				column.Editable = true;
				column.Width.Absolute = cardTree3.ClientRectangle.Width - cardTree3.Margin.Left - cardTree3.Margin.Right;
				cardTree3.Columns.Add(column);
				cardTree3.TileSize = new System.Drawing.Size(cardTree3.ClientSize.Width - cardTree3.Margin.Left - cardTree3.Margin.Right,
					NAIboCWO2UxrObq9ugb.GVfrt6WV9BchaMitssw.ScaleHeightByDpi(36));

				ElementStyle subItemStyle = new ElementStyle();
				subItemStyle.TextColor = activation.TZIAgilvSL() == RibbonThemeManager.WindowsSchemeKind.Dark ? Color.DarkGray : Color.Gray;
				subItemStyle.Name = "categorysubitemstyle";
				cardTree3.Styles.Add(subItemStyle);
			}
		}

		/// <summary>
		/// Populates the tree with the recently used cards of the open wallet.
		/// </summary>
		private void PopulateCardTree(bool ReloadOnly)
		{
			EnsureCardTreeColumn();
			cardTree3.BeginUpdate();
			cardTree3.Nodes.Clear();

			cardTree3.SelectionBox = true;

			// if the wallet is closed, don't do anything
			if (wallet == null)
			{
				cardTree3.EndUpdate();
				return;
			}

			// If there is no list of recent cards, leave the tree empty.
			StringCollection recentCardColl = RecentCardsStore.GetRecentCards();
			if (recentCardColl == null)
			{
				cardTree3.EndUpdate();
				return;
			}
			ArrayList brokenShortcuts= new ArrayList();
			foreach (string cardItem in recentCardColl)
			{
				if (string.IsNullOrEmpty(cardItem) ||
					!cardItem.StartsWith(((WalletBase)wallet).Path, StringComparison.OrdinalIgnoreCase))
					continue;

				int sep = cardItem.LastIndexOf(":", StringComparison.OrdinalIgnoreCase);
				long cardId = Convert.ToInt64(cardItem.Substring(sep + 1), CultureInfo.InvariantCulture);

				if (!wallet.Cards.Contains(cardId))
				{
					brokenShortcuts.Add(cardId);
					continue;
				}

				Card cardEntry = new Card(wallet, cardId);
				if (cardEntry == null)
					continue;

				int cardIcon = 0;
				cardIcon = GetIconIndex(cardId, true);
				Image img = CardIcons.LargeCardIconImageList.Images[cardIcon];

				// get parent categories
				string parentDisplay = string.Empty;
				foreach (long catId in cardEntry.AncestorCategories)
				{
					// get category from id
					Category catEntry = new Category(this.wallet, catId);
					string displayName = catEntry.Name;
					if (string.IsNullOrEmpty(parentDisplay))
					{
						parentDisplay = displayName;
					}
					else
					{
						parentDisplay += " / ";
						parentDisplay += displayName;
					} // if
				} // for each category

				// add the card with its category path
				Node item = new Node();
				item.Text = cardEntry.Name;
				item.Name = cardId.ToString(CultureInfo.InvariantCulture);
				item.Tag = cardEntry.Id;
				item.Image = img;
				item.Cells.Add(new Cell(parentDisplay, cardTree3.Styles["categorysubitemstyle"]));

				cardTree3.Nodes.Add(item);
			} // for each card

			cardTree3.EndUpdate();

			if (cardTree3.Nodes.Count > 0 && !ReloadOnly)
			{
				// set selected node for list
				cardTree3.SelectNode(cardTree3.Nodes[0], eTreeAction.Code);
			}

			// Remove Brokenlinks if any
			foreach (long id in brokenShortcuts)
			{
				RecentCardsStore.RemoveRecentCard(((WalletBase)wallet).Path, id);
			}
		} // PopulateCardTree


		/// <summary>
		/// Clears the recent cards tree.
		/// </summary>
		private void ClearCardTree()
		{
			cardTree3.BeginUpdate();
			cardTree3.Nodes.Clear();
			cardTree3.EndUpdate();
		}

		/// <summary>
		/// Handles event on selected node for the recent cards tree.
		/// Selects the card of the node.
		/// </summary>
		/// <param name="sender">passed parent.</param>
		/// <param name="s">passed arguments.</param>
		private void SelectedNodeChanged(object sender, AdvTreeNodeEventArgs s)
		{
			if (cardTree3.SelectedNodes.Count <= 0 || cardTree3.SelectedNodes[0] == null ||
				cardTree3.SelectedNodes[0].Tag == null)
				return;

			// refresh cards displayed
			long id = (long)cardTree3.SelectedNodes[0].Tag;
			SelectCardNode(id, s.Action);
		}


		private void OnCardTreeControlAdded(object sender, ControlEventArgs e)
		{
			// the scroll bar can pop up later after resizing, have to extend columns
			if (e.Control is DevComponents.DotNetBar.VScrollBarAdv)
			{
				if (cardTree3.Columns.Count <= 0)
					return;
				int width = cardTree3.ClientRectangle.Width;
				width -= cardTree3.Margin.Left + cardTree3.Margin.Right;
				if (cardTree3.VScrollBar != null)
					width -= cardTree3.VScrollBar.Width;
				cardTree3.Columns[0].Width.Absolute = width;
				cardTree3.TileSize = new
				System.Drawing.Size(width, cardTree3.TileSize.Height);
			}
		}

		private void OnCardTreeControlRemoved(object sender, ControlEventArgs e)
		{
			// the scroll bar can pop up later after resizing, have to extend columns
			if (e.Control is DevComponents.DotNetBar.VScrollBarAdv)
			{
				if (cardTree3.Columns.Count <= 0)
					return;
				int width = cardTree3.ClientRectangle.Width;
				width -= cardTree3.Margin.Left + cardTree3.Margin.Right;
				cardTree3.Columns[0].Width.Absolute = width;
				cardTree3.TileSize = new
				System.Drawing.Size(width, cardTree3.TileSize.Height);
			}
		}

		private void OnCardTreeResize(object sender, EventArgs e)
		{
			if (cardTree3.Columns.Count <= 0)
				return;
			int width = cardTree3.ClientRectangle.Width;
			width -= cardTree3.Margin.Left + cardTree3.Margin.Right;
			if (cardTree3.VScrollBar != null && cardTree3.VScrollBar.Visible)
				width -= cardTree3.VScrollBar.Width;
			cardTree3.Columns[0].Width.Absolute = width;
			cardTree3.TileSize = new System.Drawing.Size(width, cardTree3.TileSize.Height);
		}


		/// <summary>
		/// Fills the card list with the cards of the root category.
		/// </summary>
		/// <returns>false, if the wallet has no root category</returns>
		private bool PopulateCardListView()
		{
			if (B7Ouck9uy1.LargeImageList == null)
				B7Ouck9uy1.LargeImageList = CardIcons.LargeCardIconImageList;

			B7Ouck9uy1.BeginUpdate();
			B7Ouck9uy1.Items.Clear();

			long rootId = GetRootCategoryId();
			if (rootId <= 0)
			{
				B7Ouck9uy1.EndUpdate();
				return false;
			}

			foreach (long cardId in wallet.Cards.GetAllCardsInCategory(rootId))
			{
				Card cardEntry = new Card(wallet, cardId);
				if (cardEntry == null || cardEntry.IsShortcut)
					continue;

				ListViewItem item = new ListViewItem(cardEntry.Name);
				item.Name = cardId.ToString(CultureInfo.InvariantCulture);
				item.ImageIndex = GetIconIndex(cardId, true);
				B7Ouck9uy1.Items.Add(item);
				item.Tag = new WalletItemInfo(cardId, ItemType.Card);
			}

			if (B7Ouck9uy1.Items.Count > 0)
				B7Ouck9uy1.Items[0].Selected = true;

			B7Ouck9uy1.Focus();
			B7Ouck9uy1.EndUpdate();
			return true;
		}

		/// <summary>
		/// Adds a card to the card list and selects it.
		/// </summary>
		/// <param name="cardEntry">card to add</param>
		/// <param name="showCard">should the card be shown after adding it?</param>
		private void AddCardToListView(Card cardEntry, bool showCard)
		{
			B7Ouck9uy1.BeginUpdate();

			ListViewItem item = new ListViewItem(cardEntry.Name);
			item.Name = cardEntry.Id.ToString(CultureInfo.InvariantCulture);
			item.ImageIndex = GetIconIndex(cardEntry.Id, true);
			item.Tag = new WalletItemInfo(cardEntry.Id, ItemType.Card);
			item.Selected = true;
			item.Focused = true;
			ListViewItem addedItem = B7Ouck9uy1.Items.Add(item);

			if (showCard)
			{
				SelectRibbonTabForDisplayMode(cardEntry.Kind == CardKind.Note
					? StartupPage.CardAction.ViewCard
					: StartupPage.CardAction.EditCard);
				if (cardEntry.Kind != CardKind.Note)
					ShowEditFieldsView();
			}

			B7Ouck9uy1.Sort();
			B7Ouck9uy1.EnsureVisible(B7Ouck9uy1.Items.IndexOf(addedItem));
			B7Ouck9uy1.EndUpdate();
		}

		///<summary>
		///Updates a card name in the Cards list if found.
		///</summary>
		/// <param name="cardId">card id of card to update</param>
		private void RefreshCardListItem(long cardId)
		{
			Card cardEntry = new Card(wallet, cardId);
			if (cardEntry == null)
				return;
			int cardIndex = B7Ouck9uy1.Items.IndexOfKey(cardId.ToString(CultureInfo.InvariantCulture));
			ListViewItem item = cardIndex >= 0 ? B7Ouck9uy1.Items[cardIndex] : null;
			if (item != null)
			{
				item.Text = cardEntry.Name;
				int cardIcon = GetIconIndex(cardId, true);
				if (item.ImageIndex != cardIcon)
				{
					item.ImageIndex = cardIcon;
				}
			}
			SetDisplayMode(DisplayMode.Card, cardId);
		}

		/// <summary>
		/// This is called after the current selection in the card list changes.
		/// </summary>
		private void CardSelectionChanged(object sender, EventArgs s)
		{
			if (B7Ouck9uy1.SelectedItems.Count > 0)
			{
				ListViewItem item = B7Ouck9uy1.SelectedItems[0];
				if (item != null)
				{
					WalletItemInfo info = (WalletItemInfo)item.Tag;
					ShowCardView(info.Id, true);
				} // if
			} // if
			EnableRibbonButtons();
		} // CardSelectionChanged


		/// <summary>
		/// Called when a key is pressed while in the ListView
		/// </summary>
		private void OnCardListKeyDown(object sender, KeyEventArgs s)
		{
			DevComponents.DotNetBar.Controls.ListViewEx listView = (DevComponents.DotNetBar.Controls.ListViewEx)sender;

			if (listView.SelectedItems.Count != 1)
				return;

			switch (s.KeyCode)
			{
				case Keys.Delete:
					DeleteCard();
					break;

				case Keys.F2:
					// Begin editing the card name if the F2 key is pressed
					listView.SelectedItems[0].BeginEdit();
					break;
			}
		} // OnCardListKeyDown

		/// <summary>
		/// Mouse down event for ListView
		/// </summary>
		/// <param name="sender">parent</param>
		/// <param name="s">arguments</param>
		private void OnCardListMouseDown(object sender, MouseEventArgs s)
		{
			// make sure that it's the right mouse down event
			if (s.Button != MouseButtons.Right)
				return;

			// check if there's an item selected
			if (B7Ouck9uy1.GetItemAt(s.X, s.Y) == null)
				return;

			itemContextMenu.SetContextMenuEx(B7Ouck9uy1, contextMenuButton);
		} // OnCardListMouseDown

		/// <summary>
		/// If double clicked, allow user to edit the card.
		/// </summary>
		/// <param name="sender">sender of event</param>
		/// <param name="s">double click event</param>
		private void OnCardListDoubleClick(object sender, MouseEventArgs s)
		{
			// check if there's an item selected
			if (B7Ouck9uy1.GetItemAt(s.X, s.Y) == null)
				return;

			editCard();
		} // OnCardListDoubleClick

        private void OnRenameCardClick(object sender, EventArgs s)
        {
            ListViewItem item = GetSelectedListItem();
            if (item == null)
                return;

            item.BeginEdit();
        }

		/// <summary>
		/// Renames the card after its label has been edited in the card list.
		/// </summary>
		private void OnCardListAfterLabelEdit(object sender, LabelEditEventArgs s)
		{
			ListViewItem item = B7Ouck9uy1.Items[s.Item];
			if (item == null)
			{
				s.CancelEdit = true;
				return;
			}

			if (string.IsNullOrEmpty(s.Label))
			{
				s.CancelEdit = true;
				return;
			}

			// look up the card and update if necc.
			Card cardEntry = new Card(wallet, ((WalletItemInfo)item.Tag).Id);
			if (cardEntry == null)
			{
				s.CancelEdit = true;
				return;
			}
			if (string.Equals(s.Label, cardEntry.Name, StringComparison.CurrentCulture))
				return;

			// check the card created will be unique
			long existingCardId = wallet.Cards.IdFromName(cardEntry.CategoryId, s.Label); 
			if (existingCardId != 0 && existingCardId != ((WalletItemInfo)item.Tag).Id)
			{
				MessageBoxEx.Show(eWallet.Properties.Resources.CardNameExistsError,
				  eWallet.Properties.Resources.CardNameExistsCaption,
				  MessageBoxButtons.OK,
				  MessageBoxIcon.Asterisk);
				s.CancelEdit = true;
				return;
			} // if

			cardEntry.Name = s.Label;

            PersistenceExtensions.UpdateCardSafely(cardEntry, wallet);

			// set UI too
			SetCardTitle(s.Label, cardEntry.Kind, IsFlexViewCard(cardEntry.Id));

			if (ribbonControl.SelectedRibbonTabItem == CardsTab)
				NameTextBox.Text = cardEntry.Name;
			else if (ribbonControl.SelectedRibbonTabItem == DesignTab)
				nameTextBox.Text = cardEntry.Name;
			else if (ribbonControl.SelectedRibbonTabItem == ReportsTab)
				accountSearchBox.Text = cardEntry.Name;

		} // OnCardListAfterLabelEdit

		#region Renaming


		/// <summary>
		/// Returns the first selected item in the card list.
		/// </summary>
    /// <returns>returns the selected item as a list view item. If the selected item is not found it will return null</returns>
        private ListViewItem GetSelectedListItem()
        {
            if (B7Ouck9uy1.SelectedItems.Count <= 0)
                return null;

            return B7Ouck9uy1.SelectedItems[0];
        }

	    private long GetRootCategoryId()
		{
			ReadOnlyCollection<long> categoryIds = wallet.Categories.GetChildCategoryIds(0);
			if (categoryIds.Count <= 0)
				return 0;

			return categoryIds[0];
		}


		/// <summary>
		/// Returns the currently selected item in either the TreeView or ListView depending
		/// on whats displayed
		/// </summary>
		/// <returns></returns>
		private WalletItemInfo GetSelectedItemInfo()
		{
			if (wallet == null || !wallet.IsOpen)
				return null;

			if (!Templates.IsTemplateWallet(wallet.Path))
			{
				if (cardTree2.SelectedNode != null)
					return (WalletItemInfo)cardTree2.SelectedNode.Tag;
			}
			else
			{
				ListViewItem item = GetSelectedListItem();
				if (item != null)
					return (WalletItemInfo)item.Tag;
			}
			
			return null;
		}


		/// <summary>
		/// Returns the currently selected ID in either the TreeView or ListView depending
		/// on whats displayed
		/// </summary>
		/// <returns></returns>
		private long GetSelectedItemId()
		{
			WalletItemInfo info = GetSelectedItemInfo();
			if (info == null)
				return 0;
			return info.Id;
		}

		/// <summary>
		/// Updates the UI for the given id depending upon the kind of wallet. Used after
		/// a name change etc.
		/// </summary>
		/// <param name="id"></param>
	    private void RefreshItemView(long id)
	    {
			if (!Templates.IsTemplateWallet(wallet.Path))
			{
				jtp1R10uXc(id);
				return;
			}
			RefreshCardListItem(id);
		}

		private void SetItemText(string Name, long id)
		{
            if (Templates.IsTemplateWallet(wallet.Path))
			{
				int index = B7Ouck9uy1.Items.IndexOfKey(id.ToString(CultureInfo.InvariantCulture));
				ListViewItem item = index >= 0 ? B7Ouck9uy1.Items[index] : null;
				if (item != null)
					item.Text = Name;
			}
			else
			{
				Node n = cardTree2.FindNodeByName(id.ToString(CultureInfo.InvariantCulture));
				if (n != null)
					n.Text = Name;
			}
		}		

		#endregion Renaming

		private void OnNewItemClick(object sender, EventArgs s)
		{
            CutCard();
		}

		private void OnRibbonActionTwoClick(object sender, EventArgs s)
		{
			CopyCard();
		}

		private void OnDeleteClick(object sender, EventArgs s)
		{
			DeleteCard();
		}

		private void OnEditCardClick(object sender, EventArgs s)
		{
			editCard();
		}

		/// <summary>
		/// Called when the search box is activated; clears the search and focuses the search box.
		/// </summary>
		private void OnSearchBoxActivated(object sender, EventArgs s)
		{
			if (wallet == null)
				return;

			if (string.IsNullOrEmpty(wallet.Path))
				return;

			if (!Templates.IsTemplateWallet(wallet.Path))
			{
				ClearSearch(true);
				searchTextBox.Focus();
			}
		}

		/// <summary>
		/// Prints all the cards in the wallet, or, if the selection is chosen, the cards of the selected item.
		/// </summary>
		private void PrintSelection()
		{
			if (wallet == null || !wallet.IsOpen)
				return;

			printPageNumber = 0;

			// Selection printing is only possible if something is selected
			bool allowSelection = false;
			WalletItemInfo info = GetSelectedItemInfo();
			if (info != null)
				allowSelection = true;

			printCardIndex = 0;

			using (PrintDocument document = new PrintDocument())
			using (PrintDialog printDialog = new PrintDialog())
			{
			document.PrintPage += new PrintPageEventHandler(PrintCardsPage);

			printDialog.AllowCurrentPage = false;
			printDialog.AllowPrintToFile = false;
			printDialog.AllowSelection = allowSelection;
			printDialog.AllowSomePages = false;
			printDialog.Document = document;

			try
			{
				if (printDialog.ShowDialog() != DialogResult.OK)
					return;
			}
			catch (ArgumentException)
			{
				MessageBoxEx.Show(eWallet.Properties.Resources.PrintFailed,
					eWallet.Properties.Resources.PrintFailedCaption,
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			// Calculate cards to print
			if (printDialog.PrinterSettings.PrintRange == PrintRange.Selection)
			{
				if (info.IsWallet)
				{
					printCardIds = wallet.Cards.AllCards;
				}
				else if (info.IsCategory)
				{
					bool includeSubcategories = false;
					if (wallet.Categories.GetChildCategoryIds(info.Id).Count > 0)
					{
						MessageBoxEx.DefaultStartPosition = FormStartPosition.CenterParent;
						if (MessageBoxEx.Show(eWallet.Properties.Resources.PrintIncludeSubcategories,
							eWallet.Properties.Resources.PrintIncludeCaption,
							MessageBoxButtons.YesNo, MessageBoxIcon.Question,
							MessageBoxDefaultButton.Button2) == DialogResult.Yes)
						{
							includeSubcategories = true;
						}
					}

					if (includeSubcategories)
					{
						List<long> ids = new List<long>();
						CardUtility.CollectCardIdsRecursive(wallet, info.Id, ids);
						printCardIds = ids.AsReadOnly();
					}
					else
					{
						printCardIds = wallet.Cards.GetAllCardsInCategory(info.Id);
					}
				}
				else if (info.IsCard)
				{
					List<long> ids = new List<long>();
					Card card = new Card(wallet, info.Id);
					if (card.IsShortcut)
						ids.Add(card.ShortcutSourceCardId);
					else
						ids.Add(card.Id);
					printCardIds = new ReadOnlyCollection<long>(ids);
				}
			}
			else
			{
				printCardIds = wallet.Cards.AllCards;
			}

			if (printCardIds.Count == 0)
			{
				MessageBoxEx.DefaultStartPosition = FormStartPosition.CenterParent;
				MessageBoxEx.Show(eWallet.Properties.Resources.PrintNoCards,
					eWallet.Properties.Resources.PrintNoCardsCaption,
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			try
			{
				document.Print();
			}
			catch (InvalidPrinterException)
			{
				MessageBoxEx.Show(eWallet.Properties.Resources.PrintFailed,
					eWallet.Properties.Resources.PrintFailedCaption,
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			}
		}// PrintSelection

        /// <summary>
        /// Prints out the card that has the given id
        /// </summary>
        /// <param name="id">Card id</param>
		private bool PrintCard(long id)
		{
			// Do nothing if there is no wallet
			if (wallet == null || !wallet.IsOpen)
				return false;

			// Setup printer
			printPageNumber = 0;
			printCardIndex = 0;
			PrintDocument document = new PrintDocument();
			document.PrintPage += new PrintPageEventHandler(PrintCardsPage);

			PrintDialog printDialog = new PrintDialog();
			printDialog.AllowCurrentPage = false;
			printDialog.AllowPrintToFile = false;
			printDialog.AllowSelection = false;
			printDialog.AllowSomePages = false;
			printDialog.Document = document;

			try
			{
				if (printDialog.ShowDialog() != DialogResult.OK)
					return false;
			}
			catch (ArgumentException)
			{
				MessageBoxEx.Show(eWallet.Properties.Resources.PrintFailed,
					eWallet.Properties.Resources.PrintFailedCaption,
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

            // Get the cards to print
            List<long> cardsToPrint = new List<long>();
			cardsToPrint.Add(id);
			printCardIds = new ReadOnlyCollection<long>(cardsToPrint);

			try
			{
				document.Print();
			}
			catch (InvalidPrinterException)
			{
				MessageBoxEx.Show(eWallet.Properties.Resources.PrintFailed,
					eWallet.Properties.Resources.PrintFailedCaption,
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
			return true;
		}// PrintCard

		/// <summary>
		/// Shows a print preview dialog for all the cards in the wallet.
		/// </summary>
		private void PrintPreview()
		{
			if (wallet == null || !wallet.IsOpen)
				return;

            // Display print preview
            printCardIds = wallet.Cards.AllCards;
			printPageNumber = 0;
			printCardIndex = 0;

			PrintDocument document = new PrintDocument();
			document.PrintPage += new PrintPageEventHandler(PrintCardsPage);

			using (PrintPreviewDialog previewDialog = new PrintPreviewDialog())
			{
				previewDialog.Document = document;
				try
				{
					previewDialog.ShowDialog();
				}
				catch (InvalidPrinterException)
				{
					MessageBoxEx.Show(eWallet.Properties.Resources.PrintPreviewFailed,
						eWallet.Properties.Resources.PrintPreviewFailedCaption,
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
        } // PrintPreview

        #endregion Private Methods
    }
}
