/*
 * Fills and maintains the search-results tree (cardTree). RunSearch looks up the search box text
 * among the wallet's cards and adds a node for each matching card that is not a shortcut and whose
 * category chain can be read; a second cell holds the card's category path, and the results tab is
 * then selected. A card whose category chain cannot be read is passed to RestoreOrphanCard, which
 * may move it into a restored-cards category (creating that category if needed), and the user is
 * told how many cards moved. Search text that exactly equals a command string runs
 * HandleDebugCommand instead of a search, and Enter in the box acts on the trial-skip and
 * debug-flag prefixes. The other handlers keep the single column as wide as the tree, pick the
 * context menu for the selected card and rename cards in place, and SetDisplayMode shows the panel
 * for the wallet, a category, a card or the start page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DBWalletDotNet;
using App.Ribbon;
using NAIboCWO2UxrObq9ugb;
using eWallet.Properties;

namespace eWallet
{
    public partial class MainForm : RibbonForm, IMessageFilter
    {
        #region Event Handlers
        
        /// <summary>
        /// Selects the dragged node in its own tree control, so the selection follows the drag.
        /// </summary>
        private void SelectDraggedNode(object sender, DevComponents.AdvTree.TreeDragDropEventArgs e) {
            e.Node.TreeControl.SelectedNode = e.Node;
        }
        
        /// <summary>
        /// Reruns the search with the current box text; an empty box clears the results instead
        /// (see RunSearch).
        /// </summary>
        private void OnRefreshClick(object sender, EventArgs e) {
            RunSearch();
        }
        
        /// <summary>
        /// Passing true also selects the empty tab through SelectResultsTab(false).
        /// </summary>
        private void OnClearSearchClick(object sender, EventArgs e) {
            ClearSearch(true);
        }
        
        private void OnTreeAction(object sender, DevComponents.AdvTree.AdvTreeNodeEventArgs e) {
            DevComponents.AdvTree.eTreeAction action = e.Action;
            
            // Actions raised from code are handed on as mouse actions, so ApplyTreeAction and
            // SelectCardNode treat a selection made by code the same way as a click.
            if (e.Action == DevComponents.AdvTree.eTreeAction.Code) {
                action = DevComponents.AdvTree.eTreeAction.Mouse;
            }
            
            ApplyTreeAction(action);
            
            // With nothing selected the context menu is detached, so no card menu appears.
            if (cardTree.SelectedNodes.Count == 0) {
                itemContextMenu.SetContextMenuEx(cardTree, null);
            }
        }
        
        private void OnSearchBoxKeyPress(object sender, KeyPressEventArgs e) {
            // Only Enter is handled here, and the prefixes are matched ignoring case;
            // SkipTrialDays reads the number that follows its prefix.
            if (e.KeyChar == '\r') {
                if (searchTextBox.Text.StartsWith(TrialSkipPrefix, StringComparison.OrdinalIgnoreCase)) {
                    SkipTrialDays();
                }
                else if (searchTextBox.Text.StartsWith(DebugFlagsPrefix, StringComparison.OrdinalIgnoreCase)) {
                    // Starts a second process with the debug-flag argument; this method does not
                    // close the current one. The box is then emptied so the same text is not acted
                    // on again.
                    RestartApplication();
                    
                    searchTextBox.Text = "";
                }
            }
        }
        
        private void OnTreeKeyDown(object sender, KeyEventArgs e) {
            // Delete raises contextViewButton's click, so whatever that button does runs here;
            // nothing happens when no node is selected.
            if (e.KeyCode == Keys.Delete) {
                if (cardTree.SelectedNode == null) 
                    return;
                
                contextViewButton.RaiseClick();
            }
        }
        
        private void OnCellEditing(object sender, DevComponents.AdvTree.CellEditEventArgs e) {
            // Without an open wallet the edit is left as it is, neither cancelled nor saved.
            if (wallet == null || !wallet.IsOpen) {
                return;
            }
            
            // An empty name is refused: the edit is cancelled, so the cell keeps its old text.
            if (string.IsNullOrEmpty(e.NewText)) 
            {
                e.Cancel = true;
                
                return;
            }
            
            // The edited cell's Tag must hold the card id as a boxed long for this cast.
            long cardId = (long)e.Cell.Tag;
            
            // RenameCard's result becomes the cancel flag, so true means the rename did not happen
            // and the edit is undone; only a successful rename refreshes the node text.
            e.Cancel = RenameCard(cardId, e.NewText);
            
            if (!e.Cancel) {
                RefreshCardNodeText(cardId);
            }
        }
        
        private void OnTreeMouseDown(object sender, MouseEventArgs e) {
            // On a right-click the menu is chosen from the first selected node, not the node under
            // the pointer: shortcut cards get contextShareButton and other cards get cardMenuItem.
            if (e.Button == MouseButtons.Right) {
                NodeCollection selectedNodes = cardTree.SelectedNodes;
                
                if (!(selectedNodes == null) && selectedNodes.Count > 0 && (selectedNodes[0] != null && selectedNodes[0].Tag != null)) {
                    // A right-click on empty space detaches the menu, so no card menu opens there.
                    if (cardTree.GetNodeAt(e.X, e.Y) == null) {
                        itemContextMenu.SetContextMenuEx(cardTree, null);
                        
                        return;
                    }
                    
                    long cardId = (long)selectedNodes[0].Tag;
                    Card card = new Card(wallet, cardId);
                    
                    if (card.IsShortcut) {
                        itemContextMenu.SetContextMenuEx(cardTree, contextShareButton);
                    }
                    else {
                        itemContextMenu.SetContextMenuEx(cardTree, cardMenuItem);
                    }
                }
            }
        }
        
        /// <summary>
        /// Only a VScrollBarAdv being added matters, because the scrollbar narrows the room for the
        /// column. Example: client width 300, margins 4 and 4, scrollbar 17 gives 300 - 4 - 4 - 17
        /// = 275 for both the column and the tile width.
        /// </summary>
        private void ResizeColumnOnControlAdded(object sender, ControlEventArgs e) {
            if (e.Control is VScrollBarAdv) {
                if (cardTree.Columns.Count <= 0)
                    return;
                
                int num = cardTree.ClientRectangle.Width;
                
                num = num - cardTree.Margin.Left - cardTree.Margin.Right;
                
                // Here the scrollbar width is taken off whenever the bar exists, whether or not it
                // is visible.
                if (cardTree.VScrollBar != null) {
                    num -= cardTree.VScrollBar.Width;
                }
                
                cardTree.Columns[0].Width.Absolute = num;
                
                cardTree.TileSize = new Size(num, cardTree.TileSize.Height);
            }
        }
        
        /// <summary>
        /// Same steps as ResizeColumnOnControlAdded without taking off the scrollbar: width 300
        /// with margins 4 and 4 gives 292.
        /// </summary>
        private void ResizeColumnOnControlAddedSimple(object sender, ControlEventArgs e) {
            if (e.Control is VScrollBarAdv) {
                if (cardTree.Columns.Count <= 0)
                    return;
                
                int num = cardTree.ClientRectangle.Width;
                
                num = num - cardTree.Margin.Left - cardTree.Margin.Right;
                
                cardTree.Columns[0].Width.Absolute = num;
                
                cardTree.TileSize = new Size(num, cardTree.TileSize.Height);
            }
        }
        
        /// <summary>
        /// Each time the menu opens, the buttons that change the wallet are enabled only if the
        /// wallet is writable; wallet must be set at that point.
        /// </summary>
        private void OnContextMenuOpening(object sender, PopupOpenEventArgs e) {
            contextSortButton.Enabled = !wallet.IsReadOnly;
            
            contextViewButton.Enabled = !wallet.IsReadOnly;
            contextSettingsButton.Enabled = !wallet.IsReadOnly;
            contextNewButton.Enabled = !wallet.IsReadOnly;
            contextSaveButton.Enabled = !wallet.IsReadOnly;
        }
        
        /// <summary>
        /// These menu handlers pass their sender and arguments straight on to the matching card
        /// handlers.
        /// </summary>
        private void OnNewItemClick2(object sender, EventArgs e) {
            OnNewCardClick(sender, e);
        }
        
        private void OnRenameItemClick(object sender, EventArgs e) {
            OnRenameCardClick(sender, e);
        }
        
        private void OnMoveItemClick(object sender, EventArgs e) {
            OnMoveCardClick(sender, e);
        }
        
        private void OnDeleteItemClick(object sender, EventArgs e) {
            OnDeleteCardClick(sender, e);
        }
        
        /// <summary>
        /// Starts in-place editing of the first selected node; the tree's cell-edit events, such as
        /// the one OnCellEditing handles, finish the edit.
        /// </summary>
        private void OnEditNodeClick(object sender, EventArgs e) {
            Node node = cardTree.SelectedNodes[0];
            
            if (node != null) {
                node.BeginEdit();
            }
        }
        
        private void OnCopyItemClick(object sender, EventArgs e) {
            OnCopyCardClick(sender, e);
        }
        
        private void OnShortcutItemClick(object sender, EventArgs e) {
            OnCreateShortcutClick(sender, e);
        }
        
        #endregion Event Handlers
        
        #region Misc
        
        /// <summary>
        /// Runs the setup only while the tree has no column. It adds one editable column sized to
        /// the client width minus the margins and a tile of that width whose height comes from
        /// ScaleHeightByDpi(36). It also adds the style named categorysubitemstyle, which RunSearch
        /// and UpdateSubItemStyleColor look up by name.
        /// </summary>
        private void EnsureColumnAndStyle() {
            if (cardTree.Columns.Count == 0) {
                DevComponents.AdvTree.ColumnHeader col = new DevComponents.AdvTree.ColumnHeader();
                
                col.Editable = true;
                col.Width.Absolute = cardTree.ClientRectangle.Width - cardTree.Margin.Left - cardTree.Margin.Right;
                
                cardTree.Columns.Add(col);
                cardTree.TileSize = new Size(cardTree.ClientSize.Width - cardTree.Margin.Left - cardTree.Margin.Right, NAIboCWO2UxrObq9ugb.Utilities.ScaleHeightByDpi(36));
                
                ElementStyle style = new ElementStyle();
                
                // Path text is dark gray under a dark Windows scheme and gray otherwise, the same
                // choice UpdateSubItemStyleColor makes later.
                style.TextColor = activation.GetWindowsScheme() == RibbonThemeManager.WindowsSchemeKind.Dark ? Color.DarkGray : Color.Gray;
                
                style.Name = "categorysubitemstyle";
                
                cardTree.Styles.Add(style);
            }
        }
        
        /// <summary>
        /// Unlike the ControlAdded handlers, this takes off the scrollbar width only while the bar
        /// is visible, so after each resize the column matches the space the tree shows.
        /// </summary>
        private void ResizeColumnToTree()
        {
            if (cardTree.Columns.Count <= 0) 
                return;
            
            int width = cardTree.ClientRectangle.Width;
            
            width = width - cardTree.Margin.Left - cardTree.Margin.Right;
            
            if (cardTree.VScrollBar != null && cardTree.VScrollBar.Visible) {
                width -= cardTree.VScrollBar.Width;
            }
            
            cardTree.Columns[0].Width.Absolute = width;
            cardTree.TileSize = new Size(width, cardTree.TileSize.Height);
        }
        
        private void OnTreeResize(object sender, EventArgs e) {
            ResizeColumnToTree();
        }
        
        /// <summary>
        /// Empties the box and the tree and swaps the box's two custom buttons back, undoing what
        /// RunSearch does before it lists results. With found true it also selects the empty tab.
        /// Focus returns to the box with the caret at the start.
        /// </summary>
        private void ClearSearch(bool found) {
            searchTextBox.Clear();
            searchTextBox.ButtonCustom.Visible = false;
            searchTextBox.ButtonCustom2.Visible = true;
            
            cardTree.Nodes.Clear();
            
            if (found) {
                SelectResultsTab(false);
            }
            
            searchTextBox.Focus();
            searchTextBox.Select(0, 0);
        }
        
        private void RunSearch()
        {
            // The column and style must exist before nodes are added, because each path cell looks
            // up categorysubitemstyle by name.
            EnsureColumnAndStyle();
            
            // Every return below is preceded by EndUpdate, so the tree never stays frozen.
            cardTree.BeginUpdate();
            cardTree.Nodes.Clear();
            // Turned back on here because ShowMessageNode turns the selection box off.
            cardTree.SelectionBox = true;
            
            // An empty query clears the results instead of listing every card.
            if (string.IsNullOrEmpty(searchTextBox.Text)) {
                ClearSearch(true);
                
                cardTree.EndUpdate();
                
                return;
            }
            
            // A command string is handled instead of a search; the tree stays empty and the tab
            // does not change.
            if (HandleDebugCommand(searchTextBox.Text)) {
                cardTree.EndUpdate();
                
                return;
            }
            
            searchTextBox.ButtonCustom2.Visible = false;
            searchTextBox.ButtonCustom.Visible = true;
            
            int numRestoredCards = 0;
            
            // Search returns card ids; shortcut cards are skipped, so only real cards are listed.
            foreach (long cardId in wallet.Cards.Search(searchTextBox.Text)) {
                Card card = new Card(wallet, cardId);
                
                if (card.IsShortcut) {
                    continue;
                }
                
                int iconIndex = GetIconIndex(cardId, true);
                Image cardImage = CardIcons.LargeCardIconImageList.Images[iconIndex];
                string path = string.Empty;
                
                bool fallBack = false;
                ReadOnlyCollection<long> ancestors = null;
                // AncestorCategories throws KeyNotFoundException when a category in the card's
                // chain cannot be found; such a card is treated as an orphan.
                try {
                    ancestors = card.AncestorCategories;
                } catch (KeyNotFoundException) {
                    fallBack = true;
                }
                
                // An orphan that is not restored (read-only wallet, or its own category exists)
                // keeps ancestors null and is left out of the results.
                if (fallBack && RestoreOrphanCard(cardId)) {
                    // fallBack is true but we were able to restore the card to the RestoredCardsCategory.
                    numRestoredCards++;
                    
                    // The card is loaded again after the move so its ancestors come from the new
                    // category; if that still fails the card is skipped, though it stays counted
                    // as restored.
                    card = new Card(wallet, cardId);
                    
                    try {
                        ancestors = card.AncestorCategories;
                    } catch (KeyNotFoundException) {
                        continue;
                    }
                }
                
                if (ancestors != null) {
                    // Ancestor names are joined with " / " in the collection's order, e.g. Finance
                    // then Banks gives "Finance / Banks".
                    foreach (long categoryId in ancestors) {
                        string name = new Category(wallet, categoryId).Name;
                        
                        if (string.IsNullOrEmpty(path)) {
                            path = name;
                        } else {
                            path += " / ";
                            path += name;
                        }
                    }
                    
                    // Text is the card name, Name is the id in invariant culture, and Tag is the
                    // id as a long, which OnTreeMouseDown and ApplyTreeAction cast back.
                    Node node = new Node();
                    
                    node.Text = card.Name;
                    node.Name = cardId.ToString(CultureInfo.InvariantCulture);
                    node.Tag = card.Id;
                    node.Image = cardImage;
                    // The path goes into a second cell that cannot be edited or selected, drawn
                    // with the gray sub-item style.
                    Cell cell = new Cell(path, cardTree.Styles["categorysubitemstyle"]);
                    
                    cell.Editable = false;
                    cell.Selectable = false;
                    node.Cells.Add(cell);
                    
                    cardTree.Nodes.Add(node);
                }
            }
            
            // When nothing matched, one message node is shown; otherwise the first result is
            // selected as a mouse action.
            if (cardTree.Nodes.Count == 0) {
                ShowMessageNode(Resources.NoSearchResults);
            }
            else {
                cardTree.SelectNode(cardTree.Nodes[0], DevComponents.AdvTree.eTreeAction.Mouse);
            }
            
            cardTree.EndUpdate();
            
            // The results tab is selected even when only the message node is shown.
            SelectResultsTab(true);
            
            // The notice comes after EndUpdate and the tab switch. One card uses the singular
            // text; more cards use the plural text, which also gets the count.
            if (numRestoredCards > 0) {
                // Display a message box indicating as such.
                string message;
                
                if (numRestoredCards == 1) {
                    message = string.Format(Resources.CardRestoredMessage, Resources.RestoredCardsCategoryName);
                } else {
                    message = string.Format(Resources.CardsRestoredMessage, numRestoredCards.ToString(), Resources.RestoredCardsCategoryName);
                }
                
                string caption = numRestoredCards == 1 ? Resources.CardRestoredCaption : Resources.CardsRestoredCaption;
                
                MessageBoxEx.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        
        /// <summary>
        /// Moves a card whose category no longer exists into the restored-cards category and
        /// commits. It returns false and changes nothing when the wallet is read-only or the card's
        /// category exists, so only cards whose category is missing are moved.
        /// </summary>
        private bool RestoreOrphanCard(long cardId) {
            if (wallet.IsReadOnly)
                return false;
            
            Card card = new Card(wallet, cardId);
            
            if (card == null)
                return false;
            
            if (wallet.Categories.Contains(card.CategoryId)) {
                return false;
            }
            
            // Get the Restored Cards category's ID. If it doesn't exist, create it.
            string catname = Resources.RestoredCardsCategoryName;
            // IdFromName gives 0 when no category has that name; 0 is also used below as the
            // root's parent id.
            long categoryId = wallet.Categories.IdFromName(catname);
            
            if (categoryId == 0L) {
                // The category is created at the root with the Notes kind, its template and the
                // first standard icon; its id is then read back by name and it is handed to
                // AddCategoryNode.
                Category category = new Category();
                
                category.Name = catname;
                category.ParentId = 0L;
                category.DefaultCardKind = CardKind.Notes;
                category.DefaultCardTemplate = Card.GetDescriptionForCardKind(CardKind.Notes);
                category.StandardIcon = StandardIcon.One;
                
                wallet.Categories.Add(category);
                
                categoryId = wallet.Categories.IdFromName(catname);
                
                AddCategoryNode(category);
            }
            
            // Make sure the name of the card is unique.
            if (wallet.Cards.IdFromName(categoryId, card.Name) != 0L)
            {
                // On a name clash the card tries "Name (1)", "Name (2)" and so on until the
                // category has no card of that name; with "Bank" and "Bank (1)" taken, the card
                // becomes "Bank (2)".
                string name = string.Empty;
                bool isIt = true;
                int iter = 1;
                
                while (isIt) {
                    name = string.Format("{0} ({1})", card.Name, iter.ToString());
                    
                    if (wallet.Cards.IdFromName(categoryId, name) == 0L) {
                        isIt = false;
                        
                        break;
                    }
                    
                    iter++;
                }
                
                if(!string.IsNullOrEmpty(name)) {
                    card.Name = name;
                }
            }
            
            card.CategoryId = categoryId;
            
            // Restore the card and update it.
            wallet.Cards.Update(card);
            
            // Update card indexes.
            UpdateCardIndexes(card, false);
            
            // The update, the index refresh and the commit run for each restored card, so each
            // move is saved before the search goes on.
            wallet.Commit();
            
            return true;
        }
        
        /// <summary>
        /// Sets the path style of cardTree and cardTree3 to the colour for the current Windows
        /// scheme. A style is touched only if it exists and its colour differs; it is taken out of
        /// the collection, changed and added again.
        /// </summary>
        private void UpdateSubItemStyleColor() {
            Color color;
            
            color = activation.GetWindowsScheme() == RibbonThemeManager.WindowsSchemeKind.Dark ?
                Color.DarkGray : Color.Gray;
            
            if (cardTree != null) {
                DevComponents.DotNetBar.ElementStyle elementStyle;
                
                elementStyle = cardTree.Styles["categorysubitemstyle"];
                
                if (elementStyle != null && elementStyle.TextColor != color) {
                    cardTree.Styles.Remove(elementStyle);
                    elementStyle.TextColor = color;
                    cardTree.Styles.Add(elementStyle);
                }
            }
            
            if (cardTree3 != null) {
                DevComponents.DotNetBar.ElementStyle elementStyle;
                
                elementStyle = cardTree3.Styles["categorysubitemstyle"];
                
                if (elementStyle != null && elementStyle.TextColor != color) {
                    cardTree3.Styles.Remove(elementStyle);
                    elementStyle.TextColor = color;
                    cardTree3.Styles.Add(elementStyle);
                }
            }
        }
        
        /// <summary>
        /// Runs a command and returns true when text exactly equals one of these strings
        /// (case-sensitive), which makes RunSearch stop without searching. Any other text returns
        /// false and is searched.
        /// </summary>
        private bool HandleDebugCommand(string text) {
            if (text.Equals("::spaceandsections")) {
                if (wallet == null)
                    return true;
                
                // Free space and the maximum size are shown in KB by integer division, e.g. 5000
                // bytes shows as 4.
                int spaceAvailable = wallet.NumberOfBytesFree;
                int slotsAvailable = wallet.NumberOfEmbeddedFileSlotsFree;
                uint maxDatabaseSize = wallet.MaxDatabaseSize;
                uint maxSections = wallet.MaxSections;
                
                MessageBoxEx.Show(
                    string.Format(
                        CultureInfo.CurrentCulture, Resources.FreeSpaceAndSections,
                        spaceAvailable / 1024, maxDatabaseSize / 1024, slotsAvailable, maxSections), "Free Space and Sections");
                
                return true;
            }
            else if (text.Equals("::commitcount")) {
                if (wallet == null) {
                    return true;
                }
                
                int commitCount = wallet.CommitCount;
                
                MessageBoxEx.Show(string.Format("Commit Count: {0}", commitCount.ToString()), "Commit Count");
                
                return true;
            }
            else if (text.Equals("::fixhiddenfields")) {
                CardTools.CardUtility.BulkUpdateHiddenFields(wallet, ShowHide.DoNotShow, ShowHide.Show, false);
                
                return true;
            }
            else if (text.Equals("::createewalletregcard")) {
                // The new card is revealed only when the dialog returns Yes and reports that a
                // card was created.
                using (var dlg = new AddRegCardDialog(wallet)) {
                    if (dlg.ShowDialog() == DialogResult.Yes && dlg.RegCardCreated) {
                        RevealCard(dlg.RegCardId);
                    }
                }
                
                return true;
            }
            else if (text.Equals("::findewalletregcard")) {
                string name, key;
                
                if (RegistrationCards.RegistrationCardFactory.TryGetRegistrationValues(wallet, out name, out key)) {
                    MessageBoxEx.Show(string.Format("Name: {0}, Key: {1}", name, key), "Registration Found", MessageBoxButtons.OK, MessageBoxIcon.Information);
                } else {
                    MessageBoxEx.Show("No registration card found.", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                
                return true;
            }
            else if (text.Equals("::finddups")) {
                // Runs only if the user accepts the backup warning; if the dialog changed the
                // wallet, the wallet is closed and opened again from the same path so the window
                // reloads it.
                if (CardTools.CardUtility.ConfirmBackupWarning()) {
                    using (var dlg = new RemoveDuplicateCardsForm(wallet)) {
                        dlg.ShowDialog();
                        if (dlg.WalletChanged) {
                            string path = wallet.Path;
                            closeWallet(false);
                            OpenWallet(path, false, true);
                        }
                    }
                }
                
                return true;
            }
            else if (text.Equals("::validatecards")) {
                using (ValidateCardsForm dlg = new ValidateCardsForm(wallet)) {
                    dlg.ShowDialog();
                }
                
                return true;
            }
            else if (text.Equals("::welcomewizard")) {
                // Clears the saved database file path and shows a toast saying the welcome-wizard
                // override is on.
                Settings.Default.DatabaseFile = "";
                
                ToastNotification.Show(
                    this, "Welcome Wizard Override - On",
                    DevComponents.DotNetBar.eToastPosition.MiddleCenter);
                
                return true;
            }
            else if(text.Equals("::syncreport")) {
                using(SyncReportForm dlg = new SyncReportForm(wallet.Path)) {
                    dlg.ShowDialog();
                }
                
                return true;
            }
            else if(text.Equals("::httptrace")) {
                // The trace file goes in the folder of the sync log, named httptrace.log, and its
                // path is shown.
                string path = Path.Combine(Path.GetDirectoryName(SyncDotNet.Main.LogPath), "httptrace.log");
                SyncDotNet.CloudService.enableHttpTrace(path);
                MessageBox.Show("Trace file at this location: " + path);
                return true;
            }
            return false;
        }
        
        #endregion Misc

        /// <summary>
        /// Selects advancedTabItem when found is true and emptyTab otherwise, with the tab control
        /// disabled during the switch and then set back to its earlier Enabled state. If the
        /// selected tab changed, focus goes back to the search box.
        /// </summary>
        private void SelectResultsTab(bool found) {
            var tab = mainTabControl.SelectedTab;
            bool oldEnabled = mainTabControl.Enabled;
            mainTabControl.Enabled = false;
            mainTabControl.SelectedTab = found ? advancedTabItem : emptyTab;
            mainTabControl.Refresh();
            mainTabControl.Enabled = oldEnabled;
            
            if (tab != mainTabControl.SelectedTab) {
                searchTextBox.Focus();
            }
        }

        /// <summary>
        /// Replaces the tree's content with one disabled, non-editable, word-wrapped node whose
        /// markup centres the text in Tahoma at size 11, and turns the selection box off. Null or
        /// empty text does nothing.
        /// </summary>
        private void ShowMessageNode(string text) {
            if (string.IsNullOrEmpty(text)) {
                return;
            }
            
            cardTree.BeginUpdate();
            cardTree.Nodes.Clear();
            cardTree.SelectionBox = false;
            
            Node node = new Node();
            
            node.Text = string.Format("<font size=\"11\" face=\"{0}\"><span align=\"center\">{1}</span></font>", "Tahoma", text);
            node.Editable = false;
            node.Enabled = false;
            DevComponents.DotNetBar.ElementStyle eleStyle = new DevComponents.DotNetBar.ElementStyle();
            eleStyle.WordWrap = true;
            node.Style = eleStyle;
            
            cardTree.Nodes.Add(node);
            
            cardTree.EndUpdate();
        }

        /// <summary>
        /// Selects the card of the first selected node with the given action; it does nothing when
        /// no node is selected or the node has no Tag, as with the message node.
        /// </summary>
        private void ApplyTreeAction(DevComponents.AdvTree.eTreeAction e) {
            var nc = cardTree.SelectedNodes;
            
            if (nc.Count <= 0)
                return;
            
            if (nc[0] == null || nc[0].Tag == null)
                return;
            
            SelectCardNode((long)nc[0].Tag, e);
        }
        
        private void RestartApplication() {
            Process.Start(Application.ExecutablePath, App.Licensing.Program.debugFlagArgument);
        }
        
        private void SkipTrialDays() {
            // The rest of the search text after the prefix is the day count; only 1 to 99 is
            // applied. For example, the prefix followed by 7 adds 7 to the trial's launched-days
            // count, shows the message and updates the trial state.
            string val = searchTextBox.Text.Substring(TrialSkipPrefix.Length);
            
            if (string.IsNullOrEmpty(val)) {
                return;
            }
            
            int skipDays = Convert.ToInt32(val);
            
            if (skipDays > 0 && skipDays < 100) {
                TrialExpireData trialExpire = new TrialExpireData();
                trialExpire.IncrementNumberOfDaysLaunched(skipDays);
                
                MessageBoxEx.Show(string.Format(Resources.SkippedTrialDaysMessage, skipDays), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
                
                UpdateTrialState();
            }
        }

        /// <summary>
        /// Records the mode and shows only its panel: statusPanel for Wallet, categoryPanel for
        /// Category, detailsPanel for StartPage (the same value as OpenWallet) and expandablePanel
        /// for Card.
        /// </summary>
        private void SetDisplayMode(DisplayMode mode, long objectId) {
            displayMode = mode;
            
            base.SuspendLayout();
            
            statusPanel.Visible = displayMode == DisplayMode.Wallet;
            categoryPanel.Visible = displayMode == DisplayMode.Category;
            detailsPanel.Visible = displayMode == DisplayMode.OpenWallet;
            expandablePanel.Visible = displayMode == DisplayMode.Card;
            
            // Going to the start page clears the card tree and the search without changing the
            // tab, and raises navigationButton's click.
            if (displayMode == DisplayMode.StartPage) {
                ClearCardTree();
                ClearSearch(false);
                navigationButton.RaiseClick();
            }
            
            navigationPane.Enabled = displayMode != DisplayMode.StartPage;
            
            // editTab is true when the Design, Reports or Cards ribbon tab is selected; it is
            // passed on to ShowCardDetails.
            bool editTab = false;
            
            if (ribbonControl.SelectedRibbonTabItem == DesignTab ||
                ribbonControl.SelectedRibbonTabItem == ReportsTab ||
                ribbonControl.SelectedRibbonTabItem == CardsTab) {
                editTab = true;
            }
            
            // Layout resumes before any content loads, so the panel visibility is settled first.
            base.ResumeLayout();
            
            // objectId is a category id for Category and a card id for Card; the other modes do
            // not use it.
            if (displayMode == DisplayMode.Wallet) {
                LoadWalletInfo();
            }
            else if (displayMode == DisplayMode.Category) {
                ShowCategoryInfo(objectId);
            }
            else if (displayMode == DisplayMode.StartPage) {
                RefreshAndSelectFirstRow();
            }
            else if (displayMode == DisplayMode.Card) {
                try {
                    ShowCardDetails(objectId, editTab);
                }
                catch (DBWalletException e) {
                    MessageBoxEx.DefaultStartPosition = FormStartPosition.CenterParent;
                    MessageBoxEx.Show(e.Message, "Unable to Read Card Data", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    
                    App.Licensing.Program.IgnoreException(e);
                }
                catch(Exception e) {
                    MessageBoxEx.DefaultStartPosition = FormStartPosition.CenterParent;
                    MessageBoxEx.Show(e.Message, "Unable to display card", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    
                    App.Licensing.Program.IgnoreException(e);
                }
            }
        }
    }
}
