/*
 * The main window's methods that its other parts call: the card commands of the context menus,
 * the wallet tree (lazy loading of categories, adding, renaming and selecting nodes, showing the
 * selected item), the card panel title and details, the start-up wallet, the ribbon state after a
 * sync and the trial and registration labels of the status bar.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using DevComponents.AdvTree;
using DevComponents.DotNetBar;

using DBWalletDotNet;
using Persistence;

namespace eWallet
{
    public partial class MainForm
    {
        /// <summary>
        /// Set while the Category tab fills its name box, so that the change is not saved back.
        /// </summary>
        private bool IsUpdatingCategoryName = false;

        #region Card context menu commands

        /// <summary>
        /// Adds a card to the selected category (or the category of the selected card).
        /// </summary>
        private void OnNewCardClick(object sender, EventArgs e)
        {
            AddCard();
        }

        /// <summary>
        /// Deletes the selected card or shortcut, after asking.
        /// </summary>
        private void OnDeleteCardClick(object sender, EventArgs e)
        {
            WalletItemInfo item = GetSelectedItemInfo();
            if ((item == null) || !item.IsCard || wallet.IsReadOnly)
            {
                return;
            }

            bool isShortcut;
            using (Card card = new Card(wallet, item.Id))
            {
                isShortcut = card.IsShortcut;
            }

            if (isShortcut && !Templates.IsTemplateWallet(wallet.Path))
            {
                DeleteShortcut();
            }
            else
            {
                DeleteCard();
            }
        }

        /// <summary>
        /// Copies the selected card to the card clipboard.
        /// </summary>
        private void OnCopyCardClick(object sender, EventArgs e)
        {
            CopyCard();
        }

        /// <summary>
        /// Cuts the selected card, to be pasted into another category.
        /// </summary>
        private void OnMoveCardClick(object sender, EventArgs e)
        {
            if ((wallet == null) || wallet.IsReadOnly)
            {
                return;
            }
            CutCard();
        }

        /// <summary>
        /// Creates a shortcut to the selected card.
        /// </summary>
        private void OnCreateShortcutClick(object sender, EventArgs e)
        {
            CreateShortcut();
        }

        #endregion

        #region Wallet tree

        /// <summary>
        /// With big touch areas a single click opens the selected category.
        /// </summary>
        private void OnCardTreeClick(object sender, EventArgs e)
        {
            Node node = cardTree2.SelectedNode;
            if (node == null)
            {
                return;
            }

            WalletItemInfo info = node.Tag as WalletItemInfo;
            if ((info == null) || info.IsCard)
            {
                return;
            }

            if (!node.Expanded)
            {
                node.Expand();
            }
        }

        /// <summary>
        /// Shows what the selected node of the wallet tree stands for: the wallet, a category or a card.
        /// A card selected by the user (not by code) goes into the recently viewed list.
        /// </summary>
        private void OnWalletTreeNodeSelected(object sender, AdvTreeNodeEventArgs e)
        {
            if ((wallet == null) || !wallet.IsOpen || (e.Node == null))
            {
                return;
            }

            WalletItemInfo info = e.Node.Tag as WalletItemInfo;
            if (info == null)
            {
                return;
            }

            if (info.IsWallet)
            {
                ShowWalletView();
            }
            else if (info.IsCategory)
            {
                ShowCategoryView(info.Id);
            }
            else
            {
                ShowCardView(info.Id, e.Action != eTreeAction.Code);
            }
            EnableRibbonButtons();
        }

        /// <summary>
        /// Loads the subcategories and cards of a node's child categories before it opens.
        /// </summary>
        private void OnWalletTreeBeforeExpand(object sender, AdvTreeNodeCancelEventArgs e)
        {
            if ((wallet == null) || !wallet.IsOpen || (e.Node == null))
            {
                return;
            }
            LoadChildNodes(e.Node);
        }

        /// <summary>
        /// Finds the tree node of a card or category id, or null.
        /// </summary>
        private Node FindItemNode(long id)
        {
            return cardTree2.FindNodeByName(id.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The node a category's children hang under: the wallet node for a top-level category.
        /// </summary>
        private Node FindParentNode(long parentCategoryId)
        {
            if (parentCategoryId == 0)
            {
                return cardTree2.Nodes.Count > 0 ? cardTree2.Nodes[0] : null;
            }
            return FindItemNode(parentCategoryId);
        }

        /// <summary>
        /// Makes sure the children of a category node have been loaded (they are loaded together
        /// with those of its siblings when its parent opens).
        /// </summary>
        private void EnsureChildNodesLoaded(Node categoryNode)
        {
            if ((categoryNode.Parent != null) && (categoryNode.Nodes.Count == 0))
            {
                LoadChildNodes(categoryNode.Parent);
            }
        }

        /// <summary>
        /// Re-reads the name and icon of a category node and selects it.
        /// </summary>
        private void SelectTreeItem(long id)
        {
            Node node = FindItemNode(id);
            if ((node == null) || !wallet.Categories.Contains(id))
            {
                return;
            }

            node.Text = new Category(wallet, id).Name;
            node.ImageIndex = GetIconIndex(id, false);
            if (cardTree2.SelectedNode != node)
            {
                cardTree2.SelectNode(node, eTreeAction.Code);
            }
        }

        /// <summary>
        /// Adds the node of a new category under its parent and selects it.
        /// </summary>
        private void addTreeNode(Category category)
        {
            InsertCategoryNode(category, true);
        }

        /// <summary>
        /// Adds the node of a new card under its category, selecting it if asked.
        /// </summary>
        private void addTreeNode(Card card, bool selectCard)
        {
            AddCardToTree(card, selectCard);
        }

        /// <summary>
        /// Adds the node of a category made in the background (the restored-cards category),
        /// leaving the selection as it is.
        /// </summary>
        private void AddCategoryNode(Category category)
        {
            InsertCategoryNode(category, false);
        }

        /// <summary>
        /// Adds a category node under its parent node unless it is there already.
        /// </summary>
        private void InsertCategoryNode(Category category, bool select)
        {
            Node parentNode = FindParentNode(category.ParentId);
            if (parentNode == null)
            {
                return;
            }
            EnsureChildNodesLoaded(parentNode);

            Node node = FindItemNode(category.Id);
            if (node == null)
            {
                node = new Node();
                node.Text = category.Name;
                node.Name = category.Id.ToString(CultureInfo.InvariantCulture);
                node.Tag = new WalletItemInfo(category.Id, ItemType.Category);
                node.ImageIndex = GetIconIndex(category.Id, false);
                node.DragDropEnabled = true;

                parentNode.Nodes.Add(node);
            }

            if (select)
            {
                parentNode.Expand();
                cardTree2.SelectNode(node, eTreeAction.Code);
            }
        }

        /// <summary>
        /// Adds the node of a new or pasted card under its category node, selecting it if asked.
        /// </summary>
        private void AddCardToTree(Card card, bool selectCard)
        {
            Node categoryNode = FindItemNode(card.CategoryId);
            if (categoryNode == null)
            {
                return;
            }
            EnsureChildNodesLoaded(categoryNode);

            Node node = FindItemNode(card.Id);
            if (node == null)
            {
                node = new Node();
                node.Text = card.Name;
                node.Name = card.Id.ToString(CultureInfo.InvariantCulture);
                node.Tag = new WalletItemInfo(card.Id, ItemType.Card);
                node.DragDropEnabled = true;
                if (card.IsShortcut)
                {
                    node.Image = GetCardIconImage(card.Id, true, true);
                }
                else
                {
                    node.ImageIndex = GetIconIndex(card.Id, true);
                }
                categoryNode.Nodes.Add(node);
            }

            if (selectCard)
            {
                categoryNode.Expand();
                cardTree2.SelectNode(node, eTreeAction.Code);
            }
        }

        /// <summary>
        /// Opens the categories above a card so that its node is in the tree, then adds it if missing.
        /// </summary>
        private void PopulateTreeView(Card card, bool selectCard)
        {
            foreach (long categoryId in card.AncestorCategories)
            {
                Node node = FindItemNode(categoryId);
                if (node != null)
                {
                    EnsureChildNodesLoaded(node);
                    node.Expand();
                }
            }
            AddCardToTree(card, selectCard);
        }

        /// <summary>
        /// Moves the node of a card to its (new) category, as after restoring an orphan card.
        /// </summary>
        private void UpdateCardIndexes(Card card, bool selectCard)
        {
            Node node = FindItemNode(card.Id);
            if (node != null)
            {
                node.Remove();
            }
            AddCardToTree(card, selectCard);
        }

        /// <summary>
        /// Shows a card's changed name and icon in the wallet tree and shows the card again.
        /// </summary>
        private void jtp1R10uXc(long id)
        {
            if (!wallet.Cards.Contains(id))
            {
                return;
            }

            Node node = FindItemNode(id);
            if (node != null)
            {
                using (Card card = new Card(wallet, id))
                {
                    node.Text = card.Name;
                    if (card.IsShortcut)
                    {
                        node.Image = GetCardIconImage(id, true, true);
                    }
                    else
                    {
                        node.ImageIndex = GetIconIndex(id, true);
                    }
                }
            }
            SetDisplayMode(DisplayMode.Card, id);
        }

        /// <summary>
        /// Renames a card edited in place in the search results; returns true to cancel the edit
        /// (read-only wallet, or another card of the category has that name).
        /// </summary>
        private bool RenameCard(long cardId, string newName)
        {
            if (wallet.IsReadOnly || !wallet.Cards.Contains(cardId))
            {
                return true;
            }

            CardKind? kind;
            using (Card card = new Card(wallet, cardId))
            {
                if (string.Equals(card.Name, newName, StringComparison.CurrentCulture))
                {
                    return false;
                }

                long existingCardId = wallet.Cards.IdFromName(card.CategoryId, newName);
                if ((existingCardId != 0) && (existingCardId != cardId))
                {
                    MessageBoxEx.Show(Properties.Resources.CardNameExistsError,
                        Properties.Resources.CardNameExistsCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    return true;
                }

                kind = card.Kind;
                card.Name = newName;
                PersistenceExtensions.UpdateCardSafely(card, wallet);
            }

            if (currentCardId == cardId)
            {
                SetCardTitle(newName, kind, IsFlexViewCard(cardId));
            }
            return false;
        }

        #endregion

        #region Card panel

        /// <summary>
        /// Shows a card in the card panel; on the editing tabs in its editing view.
        /// </summary>
        private void ShowCardDetails(long cardId, bool editTab)
        {
            doSetWalletDisplay(cardId, editTab);
        }

        /// <summary>
        /// Sets the card panel title asked for by the editing views.
        /// </summary>
        private void SetCardPanelTitle(object sender, SetCardPanelTitleEventArgs e)
        {
            SetCardTitle(e.CardName, e.CardKind, e.IsFlexView);
        }

        #endregion

        #region Start-up, sync and ribbon state

        /// <summary>
        /// Before the default wallet opens: on the first run, the welcome wizard creates it.
        /// </summary>
        private void OpenStartupWallet()
        {
            createDefaultWallet();
        }

        /// <summary>
        /// Enables the commands that work on cards and categories for the selection, or disables them all.
        /// </summary>
        private void SetCardCommandsEnabled(bool enabled)
        {
            if (enabled)
            {
                EnableRibbonButtons();
                return;
            }

            foreach (BaseItem item in new BaseItem[] {
                importButton, backupButton, editCardItem, recordsPrevButton, deleteItem, copyItem, lockButton,
                cardPropertiesItem, fitButton, m_bciDeleteCategoryOrCard })
            {
                item.Enabled = false;
            }
        }

        /// <summary>
        /// After a sync (or once a wallet is open): shows the sync result and sets the ribbon anew.
        /// </summary>
        private void EnableRibbonForSyncing()
        {
            UpdateWalletStatusText();
            EnableRibbonButtons();
        }

        /// <summary>
        /// After the Sync Manager set up a new device or cloud wallet: shows the new sync state.
        /// </summary>
        private void Sync_SetCloudSetupFromNewDevice()
        {
            EnableRibbonForSyncing();
        }

        #endregion

        #region Trial and registration

        /// <summary>
        /// Checks the trial again (after its days changed): an expired trial closes the window.
        /// </summary>
        private void UpdateTrialState()
        {
            if (!IsTrialValid())
            {
                isDemoMode = true;
                Close();
                return;
            }
            UpdateTrialMessage();
            UpdateRegistrationLabel();
        }

        /// <summary>
        /// Offers registration in the status bar while the program is not registered.
        /// </summary>
        private void UpdateRegistrationLabel()
        {
            bool registered = (trialState == TrialUtilities.TrialState.Registration) ||
                (trialState == TrialUtilities.TrialState.Unlocked);

            ncau4db33l.Text = registered ? string.Empty : "Register...";
            ncau4db33l.Visible = !registered;
        }

        /// <summary>
        /// Shows the trial and registration items of the status bar for the current trial state.
        /// </summary>
        private void ShowHideIconsForNoRegistration()
        {
            UpdateTrialMessage();
            UpdateRegistrationLabel();
        }

        /// <summary>
        /// The program has just been registered with a card of the wallet: updates the status bar.
        /// </summary>
        private void buttonItemRegister_Click()
        {
            ShowHideIconsForNoRegistration();
        }

        #endregion
    }
}
