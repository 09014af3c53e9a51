/*
 * Ribbon and menu handlers for the main form. Many handlers only forward to a form operation such
 * as paste, cut, copy, add, delete, sync or attachment handling. The card-styling handlers follow
 * one pattern: open a Card for selectedItem, change one property, save it with
 * PersistenceExtensions.UpdateCardSafely, then redraw that item with RefreshItemView.
 * UpdateToolbarEnabledState and UpdateWalletMenuEnabledState work out which commands are enabled
 * from the wallet's open and read-only state, the template-wallet check, the selected
 * WalletItemInfo and the clipboard. Flags such as IsUpdatingName and IsSettingTextColor make a
 * handler ignore the next change event after a programmatic update.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

using DevComponents.DotNetBar;

using DBWalletDotNet;
using eWallet.Properties;
using Persistence;

namespace eWallet
{
    public partial class MainForm : RibbonForm, IMessageFilter
    {

        /// <summary>
        /// Stores a fixed FontSize of -14 on the selected card and saves it. The value read back
        /// from the card is then passed to the active view.
        /// </summary>
        private void ApplyCardFontSizeClick(Object sender, EventArgs e)
        {
            Card card = new Card(wallet, selectedItem.Id);

            if (null == card)
                return;

            card.FontSize = -14;

            PersistenceExtensions.UpdateCardSafely(card, wallet);

            // With no active view the new size is only stored; it is shown once a view reads the
            // card again.
            if (null != activeView)
                activeView.UpdateFontSize(card.FontSize);
        }

        private void OnCardPanelVisibilityClick(Object sender, EventArgs e)
        {
            UpdateCardPanelVisibility();
        }

        private void OnPanelRefreshClick(object sender, EventArgs e)
        {
            SaveAsTemplate();
        }

        /// <summary>
        /// Saves the path of the open wallet in importPath before closing, so it is still known
        /// when the template wallet is created. When the open wallet is the template file itself
        /// (compared ordinally, ignoring case), importPath is left as it was.
        /// </summary>
        private void OnReopenWalletClick(object sender, EventArgs e)
        {
            if (!string.Equals(walletFilePath, Templates.Path, StringComparison.OrdinalIgnoreCase))
                importPath = walletFilePath;

            closeWallet(false);
            CreateTemplateWallet();
        }

        private void OnPrimaryActionClick(object sender, EventArgs e)
        {
            PasteCard();
        }

        /// <summary>
        /// The toolbar is refreshed after the cut because lockButton's enabled state depends on
        /// what the clipboard now holds.
        /// </summary>
        private void OnRevertAndRefreshClick(object sender, EventArgs e)
        {
            CutCard();
            UpdateToolbarEnabledState();
        }

        /// <summary>
        /// Same as the cut handler: the copy changes the clipboard, so the clipboard-dependent
        /// buttons are recomputed.
        /// </summary>
        private void OnSecondaryRefreshClick(object sender, EventArgs e)
        {
            CopyCard();
            UpdateToolbarEnabledState();
        }

        /// <summary>
        /// Chooses the delete operation by item kind: a category is deleted as a category, a
        /// shortcut card as a shortcut, and any other card as a card. The wallet root, or no
        /// selection at all, does nothing.
        /// </summary>
        private void OnWalletItemDoubleClick(object sender, EventArgs e)
        {
            WalletItemInfo item = GetSelectedItemInfo();
            if (null == item)
                return;

            if (item.IsCategory)
            {
                DeleteCategory();
            }
            else if (item.IsCard)
            {

                // The card is opened only to read IsShortcut. The delete call runs inside the
                // using block, before the card is disposed.
                using (Card card = new Card(wallet, item.Id))
                {
                    if (card.IsShortcut)
                    {
                        DeleteShortcut();
                    }
                    else
                    {
                        DeleteCard();
                    }
                }
            }
        }

        private void OnRefreshLayoutClick(object sender, EventArgs e)
        {
            RefreshWalletLayout();
        }

        /// <summary>
        /// ribbonBarTools is always shown. ribbonBarView is hidden while the template wallet is
        /// open, and the toolbar buttons are then recomputed.
        /// </summary>
        private void UpdateCardPanelVisibility()
        {
            bool ribbonCurrent = IsTemplateWalletOpen();

            ribbonBarTools.Visible = true;
            ribbonBarView.Visible = !ribbonCurrent;

            UpdateToolbarEnabledState();
        }

        /// <summary>
        /// Runs in two passes. The first pass sets defaults from the wallet state alone, so a
        /// missing or closed wallet leaves every listed button disabled. The second pass narrows
        /// the buttons down by the selected item and the clipboard. In a read-only wallet the
        /// method returns early: lockButton, copyItem and deleteItem stay disabled from the first
        /// pass, and fitButton keeps the value enabled.
        /// </summary>
        private void UpdateToolbarEnabledState()
        {
            bool enabled = false;

            if (null != wallet)
                enabled = wallet.IsOpen;

            // The ternary reads wallet.IsReadOnly only when enabled is true, and that can only
            // happen when wallet is not null.
            lockButton.Enabled = enabled ? !wallet.IsReadOnly : false;
            copyItem.Enabled = enabled ? !wallet.IsReadOnly : false;
            deleteItem.Enabled = enabled ? !wallet.IsReadOnly : false;
            cardPropertiesItem.Enabled = enabled;
            fitButton.Enabled = enabled;

            if (!enabled)
                return;

            WalletItemInfo item = GetSelectedItemInfo();

            bool isCardShortcut = false;

            // A card is opened only for a selected card, to find out whether it is a shortcut;
            // categories and the wallet root skip the lookup.
            if ((null != item) && item.IsCard)
            {
                using (Card card = new Card(wallet, item.Id))
                {
                    isCardShortcut = card.IsShortcut;
                }
            }

            cardPropertiesItem.Enabled = (null != item) && item.IsCard;

            if (wallet.IsReadOnly)
                return;

            // Enabled for the wallet root and categories, and disabled for cards.
            m_bciDeleteCategoryOrCard.Enabled = (null != item) && !item.IsCard;
            deleteItem.Enabled = (null != item) && !item.IsWallet;

            // In the template wallet only a wallet on the clipboard enables lockButton. Elsewhere
            // the selection must be a category or card and the clipboard must hold anything except
            // NothingUseful. For example, with the wallet root selected in a normal wallet,
            // lockButton is disabled whatever the clipboard holds.
            if (Templates.IsTemplateWallet(wallet.Path))
            {
                lockButton.Enabled = (DBWalletDotNet.Clipboard.Contains() == DBWalletDotNet.Clipboard.ContainsKind.Wallet);
            }
            else
            {
                if ((null != item) && (item.IsCategory || item.IsCard))
                {
                    if (DBWalletDotNet.Clipboard.Contains() != DBWalletDotNet.Clipboard.ContainsKind.NothingUseful)
                        lockButton.Enabled = true;
                    else
                        lockButton.Enabled = false;
                }
                else
                {
                    lockButton.Enabled = false;
                }
            }

            // fitButton needs a real card: a shortcut card or a non-card selection disables it.
            fitButton.Enabled = (null != item) && (item.IsCard && !isCardShortcut);
            copyItem.Enabled = (null != item) && item.IsCard;
        }

        /// <summary>
        /// This handler and OnSyncButtonClick both call AddCard.
        /// </summary>
        private void OnPanelSyncClick(object sender, EventArgs e)
        {
            AddCard();
        }

        private void OnSyncButtonClick(object sender, EventArgs e)
        {
            AddCard();
        }

        private void OnRibbonTabClick(object sender, EventArgs e)
        {
            AddCategory();
        }

        private void OnFillFieldsClick(object sender, EventArgs e)
        {
            CreateShortcut();
        }

        private void OnCloseWalletClick2(object sender, EventArgs e)
        {
            CloseWalletWithCleanup(false);
        }

        /// <summary>
        /// Opens the security manager and passes HandleResetCardAction as its callback. If the
        /// dialog does not return OK and the password-attempt limit was exceeded, the wallet is
        /// closed. The emergency-reset status is refreshed in every case. Wallet info is reloaded
        /// only while the form shows the wallet view.
        /// </summary>
        private void OnSecurityManagerClick(object sender, EventArgs e)
        {
            if (null == wallet)
                return;

            SecurityManagerForm dlg = new SecurityManagerForm(wallet, SecurityManagerMode.Full, HandleResetCardAction);
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                if (dlg.MaximumPasswordAttemptsExceeded)
                    CloseWalletWithCleanup(false);
            }

            UpdateEmergencyResetStatus();

            if (displayMode == DisplayMode.Wallet)
                LoadWalletInfo();
        }

        /// <summary>
        /// Callback run by the security manager for a card action. Created cards are revealed,
        /// deleted cards are removed by id, and view selects the card's tree node. Print returns
        /// PrintCard's result. Every other case, including unknown kinds, returns true.
        /// </summary>
        private bool HandleResetCardAction(SecurityManagerForm.ResetCardAction actionKind, long actionCardId)
        {
            bool viewDialog = true;

            switch (actionKind)
            {
                case SecurityManagerForm.ResetCardAction.actionCreatedCard:
                    RevealCard(actionCardId);
                    break;

                case SecurityManagerForm.ResetCardAction.actionDeletedCard:
                    DeleteCardById(actionCardId);
                    break;

                case SecurityManagerForm.ResetCardAction.actionViewCard:
                    SelectCardNode(actionCardId, DevComponents.AdvTree.eTreeAction.Code);
                    break;

                case SecurityManagerForm.ResetCardAction.actionPrintCard:
                    viewDialog = PrintCard(actionCardId);
                    break;

                default:
                    break;
            }

            return viewDialog;
        }

        /// <summary>
        /// The dialog is given the open wallet's path, or an empty string when no wallet is open.
        /// Afterwards either a sync starts or the cloud setup for a new device is applied.
        /// </summary>
        private void OnSyncManagerClick(object sender, EventArgs e)
        {
            string path = string.Empty;

            if ((null != wallet) && wallet.IsOpen)
                path = wallet.Path;

            SyncManagerForm dlg = new SyncManagerForm(path);
            dlg.ShowDialog();

            if (dlg.SyncNow)
            {
                StartSync(SyncStartMethod.Other);
            }
            else
            {
                Sync_SetCloudSetupFromNewDevice();
            }
            // We may have set up a local wallet from the cloud: if so, open it.
            string walletPath = string.Empty;

            // Auto-opening is tried only when no wallet was open before the dialog. It happens
            // only when the dialog set up exactly one local wallet from the cloud, that entry is a
            // string and the file exists. Zero or several wallets, or a missing file, fall through
            // to the wallet-info reload.
            if (String.IsNullOrEmpty(path))
            {
                ArrayList list = dlg.LocalWalletsSetupFromCloud;
                if (null != list)
                {
                    if (list.Count == 1)
                    {
                        walletPath = list[0] as string;
                    }
                }

                // if we only setup one wallet from the cloud, open it for them.
                if (!string.IsNullOrEmpty(walletPath) && File.Exists(walletPath))
                {
                    // The return skips the LoadWalletInfo call below, since a different wallet has
                    // just been opened.
                    OpenWallet(walletPath, false, false);
                    return;
                }
            }

            if (displayMode == DisplayMode.Wallet)
                LoadWalletInfo();

        }

        private void OnSyncNowClick(object sender, EventArgs e)
        {
            StartSync(SyncStartMethod.Other);
        }

        private void OnOpenSyncLogClick(object sender, EventArgs e)
        {
            openSyncLog();
        }


        /// <summary>
        /// Re-reads the tree selection into selectedItem; the card handlers below use that field.
        /// It then sets bar visibility for the template wallet and recomputes the wallet menu.
        /// </summary>
        private void RefreshWalletLayout()
        {
            selectedItem = GetSelectedItemInfo();
            bool bRibbonCurrent = IsTemplateWalletOpen();

            m_bciSecuritySync.Visible = !bRibbonCurrent;
            ribbonBarFile.Visible = !bRibbonCurrent;

            // ribbonBar is set here, but UpdateWalletMenuEnabledState sets it again right after.
            // That second setting also hides the bar for a read-only template wallet.
            if ((null == wallet) || (!wallet.IsOpen))
                ribbonBar.Visible = false;
            else
                ribbonBar.Visible = bRibbonCurrent;

            UpdateWalletMenuEnabledState();
        }

        /// <summary>
        /// Same two-pass pattern as UpdateToolbarEnabledState. The defaults come from whether the
        /// wallet is open and writable. detailsSaveButton stays enabled for any open wallet,
        /// including a read-only one. The three selection-dependent buttons are recomputed only for
        /// a writable wallet.
        /// </summary>
        private void UpdateWalletMenuEnabledState()
        {
            bool enabled = false;

            if (null != wallet)
                enabled = wallet.IsOpen;

            importButton.Enabled = enabled ? !wallet.IsReadOnly : false;
            backupButton.Enabled = enabled ? !wallet.IsReadOnly : false;
            editCardItem.Enabled = enabled ? !wallet.IsReadOnly : false;
            recordsPrevButton.Enabled = enabled ? !wallet.IsReadOnly : false;

            if (enabled && !wallet.IsReadOnly &&
                Templates.IsTemplateWallet(wallet.Path))
            {
                ribbonBar.Visible = true;
            }
            else
            {
                ribbonBar.Visible = false;
            }

            detailsSaveButton.Enabled = enabled;


            UpdateAttachmentButtons(null);
            if (!enabled || wallet.IsReadOnly)
                return;

            // The local names do not describe what they hold. isWallet is true for anything but
            // the wallet root, and isCategory for anything but a card. isCard is true only for a
            // non-shortcut card. With no selection all three stay false. For example, a selected
            // category gives true, true, false, and a shortcut card gives true, false, false.
            WalletItemInfo item = GetSelectedItemInfo();
            bool isWallet = false;
            bool isCategory = false;
            bool isCard = false;
            if (null != item)
            {
                isWallet = !item.IsWallet;
                isCategory = !item.IsCard;
                if (item.IsCard)
                {
                    using (DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, item.Id))
                    {
                        isCard = !card.IsShortcut;
                    }
                }
            }

            importButton.Enabled = isWallet;
            backupButton.Enabled = isCategory;
            editCardItem.Enabled = isCard;
        }

        private void OnCardListRefreshClick(object sender, EventArgs e)
        {
            LoadCardDetails();
        }

        /// <summary>
        /// IsUpdatingName is cleared after it skips one event, so only the first change after a
        /// programmatic name update is ignored. An empty name is never saved.
        /// </summary>
        private void OnCardNameChanged(object sender)
        {
            if (IsUpdatingName)
            {
                IsUpdatingName = false;
                return;
            }

            if (string.IsNullOrEmpty(NameTextBox.Text))
                return;

            CardKind? cardKind = null;
            bool accountExists = false;
            // Reads the current name, checks for duplicates and saves, all on one Card instance.
            // The name is compared case-sensitively under the current culture, so a change in case
            // alone counts as a rename.
            using (DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, selectedItem.Id))
                {
                    //No change in title, so we just return, don't flag as modified
                    if (string.Equals(NameTextBox.Text, card.Name, StringComparison.CurrentCulture))
                    {
                        return;
                    }

                    //Check if we have account with the same name already - if yes, then we decline renaming
                    long idOfExistingCardsWithNewName = wallet.Cards.IdFromName(card.CategoryId, NameTextBox.Text);
                    // IdFromName returning 0 means no card of that name exists in the same
                    // category. A match on the card's own id is allowed. For example, if card 7 is
                    // renamed to a name held by card 12 in its category, the rename is refused and
                    // the old name is put back.
                    if (idOfExistingCardsWithNewName != 0 && idOfExistingCardsWithNewName != selectedItem.Id)
                    {
                        MessageBoxEx.Show(Resources.CardNameExistsError, Resources.CardNameExistsCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        NameTextBox.Text = card.Name;
                        return;
                    }

                    // Kind and the flex-view flag are read before the rename so the title can be
                    // set without reopening the card.
                    cardKind = card.Kind;
                    accountExists = IsFlexViewCard(selectedItem.Id);

                    card.Name = NameTextBox.Text;
                    PersistenceExtensions.UpdateCardSafely(card, wallet);
                }
            SetCardTitle(NameTextBox.Text, cardKind, accountExists);

            // A flex-view card has its whole item view redrawn; any other card only gets its tree
            // text replaced.
            if (accountExists)
            {
                RefreshItemView(selectedItem.Id);
            }
            else
            {
                SetItemText(NameTextBox.Text, selectedItem.Id);
            }
        }

        /// <summary>
        /// The command parameter is the position in the large icon list. Positions 0 to 47 are
        /// standard icons. The next CustomIconFileCount positions are custom icon files, and
        /// anything higher opens the emoji picker. For example, with CustomIconFileCount 5,
        /// positions 48 to 52 are custom and 53 upward is emoji.
        /// </summary>
        private void OnCardIconSelected2(object sender, EventArgs e)
        {
            int index = ((int)(sender as ICommandSource).CommandParameter);

            if ((index < 0) || (index > CardIcons.LargeCardIconImageList.Images.Count))
                return;

            // The preview image is set from the list before the card is read, so it changes even
            // if nothing is saved afterwards.
            CardIconItem.Image = CardIcons.LargeCardIconImageList.Images[index];

            using (Card card = new Card(wallet, selectedItem.Id))
            {
                if (null == card)
                    return;

                if (index > 47 + CardIcons.CustomIconFileCount)
                {
                    string emojiString = null;
                    // An existing emoji icon is passed to the picker with its prefix removed, so
                    // the picker starts on the current emoji. For any other icon it gets null.
                    if (CardIcons.IsEmojiIconName(card.CustomIcon))
                    {
                        emojiString = card.CustomIcon.Substring(CardIcons.EmojiIconPrefix.Length);
                    }

                    using (EmojiPickerDialog epiPicker = new EmojiPickerDialog(emojiString))
                    {
                        // Only an OK result stores the prefixed emoji and redraws. A cancelled
                        // picker saves nothing, and the method returns either way.
                        if (epiPicker.ShowDialog() == DialogResult.OK)
                        {
                            card.CustomIcon = CardIcons.EmojiIconPrefix + epiPicker.EmojiString;
                            PersistenceExtensions.UpdateCardSafely(card, wallet);

                            CardIconItem.Image = GetCardIconImage(selectedItem.Id, true, false);
                            UpdateEmojiItem(CardIconGallery, card.CustomIcon);

                            RefreshItemView(selectedItem.Id);
                        }
                    }

                    return;
                }
                
                // standard icon?
                if (index < 48)
                {
                    // The list position is cast directly to StandardIcon, so positions 0 to 47
                    // must follow the enum's numbering.
                    card.StandardIcon = (StandardIcon)index;
                }
                else
                {
                    // Custom icons are stored by the clicked button's name.
                    // NormalizeCustomIconName rewrites it in place before it is saved.
                    string itemName = ((sender as DevComponents.DotNetBar.ButtonItem).Name);
                    CardIcons.NormalizeCustomIconName(ref itemName);
                    
                    card.CustomIcon = itemName;
                }

                PersistenceExtensions.UpdateCardSafely(card, wallet);

                UpdateEmojiItem(CardIconGallery, card.CustomIcon);
            }
            RefreshItemView(selectedItem.Id);

        }

        /// <summary>
        /// IsSettingTextColor works like IsUpdatingName: it swallows the single event caused by
        /// setting the picker from code, then clears itself.
        /// </summary>
        private void OnTextColorChanged(object sender, EventArgs e)
        {
            if (IsSettingTextColor)
            {
                IsSettingTextColor = false;
                return;
            }

            if (selectedItem == null)
                return;

            using (DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, selectedItem.Id))
            {
                card.TextColor = TextColorPicker.SelectedColor;
                PersistenceExtensions.UpdateCardSafely(card, wallet);
            }

            RefreshItemView(selectedItem.Id);

        }

        private void OnBackgroundColorChanged(object sender, EventArgs e)
        {
            if (IsSettingBackgroundColor)
            {
                IsSettingBackgroundColor = false;
                return;
            }

            if (selectedItem == null)
                return;

            using (DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, selectedItem.Id))
            {
                if (null == card)
                    return;

                card.BackgroundColor = BackgroundColorPicker.SelectedColor;
                PersistenceExtensions.UpdateCardSafely(card, wallet);
            }

            RefreshItemView(selectedItem.Id);

        }

        /// <summary>
        /// A checked ListViewItem stores Plain, and unchecked stores Translated. OnViewKindToggled
        /// below does the same.
        /// </summary>
        private void OnViewKindChecked(object sender, EventArgs e)
        {

            if (selectedItem == null)
                return;

            using (DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, selectedItem.Id))
            {
                if (null == card)
                    return;

                card.ViewKind = (ListViewItem.Checked ? ViewKind.Plain : ViewKind.Translated);
                PersistenceExtensions.UpdateCardSafely(card, wallet);
            }

            RefreshItemView(selectedItem.Id);

        }

        private void OnViewKindToggled(object sender, EventArgs e)
        {

            if (selectedItem == null)
                return;

            using (DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, selectedItem.Id))
            {
                if (null == card)
                    return;

                card.ViewKind = (ListViewItem.Checked ? ViewKind.Plain : ViewKind.Translated);
                PersistenceExtensions.UpdateCardSafely(card, wallet);
            }

            RefreshItemView(selectedItem.Id);

        }


        /// <summary>
        /// Choosing Show or Hide explicitly also clears IsHiddenFieldsStateRemembered.
        /// OnHiddenFieldsStateRemembered sets that flag without touching HiddenFields.
        /// </summary>
        private void OnHiddenFieldsShown(object sender, EventArgs e)
        {

            if (selectedItem == null)
                return;

            using (DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, selectedItem.Id))
            {
                if (null == card)
                    return;

                card.HiddenFields = ShowHide.Show;
                card.IsHiddenFieldsStateRemembered = false;
                PersistenceExtensions.UpdateCardSafely(card, wallet);
            }

            RefreshItemView(selectedItem.Id);

        }

        private void OnHiddenFieldsHidden(object sender, EventArgs e)
        {

            if (selectedItem == null)
                return;

            using (DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, selectedItem.Id))
            {
                if (null == card)
                    return;

                card.HiddenFields = ShowHide.Hide;
                card.IsHiddenFieldsStateRemembered = false;
                PersistenceExtensions.UpdateCardSafely(card, wallet);
            }

            RefreshItemView(selectedItem.Id);

        }

        private void OnHiddenFieldsStateRemembered(object sender, EventArgs e)
        {

            if (selectedItem == null)
                return;

            using (DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, selectedItem.Id))
            {
                if (null == card)
                    return;

                card.IsHiddenFieldsStateRemembered = true;
                PersistenceExtensions.UpdateCardSafely(card, wallet);
            }

            RefreshItemView(selectedItem.Id);

        }

        //ensure that the selected icon is visible, since we now have a scrolling pane
        private void OnCheckedItemRevealed(object sender, EventArgs e)
        {
            // Only the first checked item is scrolled into view; the loop stops there.
            foreach (ButtonItem choice in CardIconGallery.SubItems)
            {
                if (choice.Checked)
                {
                    CardIconGallery.EnsureVisible(choice);
                    break;
                }
            }
        }

        private void OnBorderToggled(object sender, EventArgs e)
        {
            if (selectedItem == null)
                return;

            using (DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, selectedItem.Id))
            {
                if (null == card)
                    return;

                // If the checkbox already matches the stored value, the handler returns without
                // saving or redrawing.
                if (BorderItem.Checked == (card.Border == ShowHide.Show))
                    return;

                card.Border = BorderItem.Checked ? ShowHide.Show : ShowHide.Hide;
                PersistenceExtensions.UpdateCardSafely(card, wallet);
            }

            RefreshItemView(selectedItem.Id);

        }

        private void OnGradientToggled(object sender, EventArgs e)
        {
            if (selectedItem == null)
                return;

            using (DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, selectedItem.Id))
            {
                if (null == card)
                    return;

                if (GradientItem.Checked == (card.Gradient == ShowHide.Show))
                    return;

                card.Gradient = GradientItem.Checked ? ShowHide.Show : ShowHide.Hide;
                PersistenceExtensions.UpdateCardSafely(card, wallet);
            }

            RefreshItemView(selectedItem.Id);

        }

        private void OnCornerShapeRoundToggled(object sender, EventArgs e)
        {
            if (selectedItem == null)
                return;

            using (DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, selectedItem.Id))
            {
                if (null == card)
                    return;

                // The comparison treats 0 as Rounded and 1 as Edgy, matching the assignment below.
                // When they are equal the stored shape already agrees and nothing is written.
                if (((int)card.CornerShape) == (RoundedCornerItem.Checked ? 0 : 1))
                    return;

                card.CornerShape = RoundedCornerItem.Checked ? CornerShape.Rounded : CornerShape.Edgy;
                PersistenceExtensions.UpdateCardSafely(card, wallet);
            }
            RefreshItemView(selectedItem.Id);

        }

        private void OnCornerShapeSquareToggled(object sender, EventArgs e)
        {
            if (selectedItem == null)
                return;

            using (DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, selectedItem.Id))
            {
                if (null == card)
                    return;

                // Mirror of the rounded handler: a checked square item expects 1 (Edgy), and an
                // unchecked one expects 0.
                if (((int)card.CornerShape) == (SquareCornerItem.Checked ? 1 : 0))
                    return;

                card.CornerShape = SquareCornerItem.Checked ? CornerShape.Edgy : CornerShape.Rounded;
                PersistenceExtensions.UpdateCardSafely(card, wallet);
            }

            RefreshItemView(selectedItem.Id);

        }

        private void OnIconVisibilityToggled(object sender, EventArgs e)
        {
            if (selectedItem == null)
                return;

            using (DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, selectedItem.Id))
            {
                if (null == card)
                    return;

                if (IconItem.Checked == (card.Icon == ShowHide.Show))
                    return;

                card.Icon = IconItem.Checked ? ShowHide.Show : ShowHide.Hide;
                PersistenceExtensions.UpdateCardSafely(card, wallet);
            }

            RefreshItemView(selectedItem.Id);

        }

        /// <summary>
        /// LegacyAppearanceItem maps to Image and StandardAppearanceItem to Plain. If neither is
        /// checked the card is saved unchanged and the style button text is still refreshed.
        /// </summary>
        private void OnCardAppearanceChanged(object sender, EventArgs e)
        {
            if (selectedItem == null)
                return;

            using (DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, selectedItem.Id))
            {
                if (null == card)
                    return;

                if (LegacyAppearanceItem.Checked)
                {
                    if (card.CardAppearance == CardAppearanceType.Image)
                        return;

                    card.CardAppearance = CardAppearanceType.Image;
                }
                else if (StandardAppearanceItem.Checked)
                {
                    if (card.CardAppearance == CardAppearanceType.Plain)
                        return;

                    card.CardAppearance = CardAppearanceType.Plain;
                }
                PersistenceExtensions.UpdateCardSafely(card, wallet);

                // The style button text is refreshed while the card is still open, from the value
                // just stored.
                UpdateStyleButtonText(card.CardAppearance);
            }
            RefreshItemView(selectedItem.Id);

        }

        private void OnCardDownScalingChanged(object sender, EventArgs e)
        {
            if (selectedItem == null)
                return;

            using (DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, selectedItem.Id))
            {
                if (null == card)
                    return;

                // ScaleQuarterItem maps to ScaleThumbnails, ScaleHalfItem to ScaleZoom and
                // ScaleNoneItem to NoScaling. Each branch returns early when the card already has
                // that value.
                if (ScaleQuarterItem.Checked)
                {
                    if (card.CardDownScaling == CardDownScalingType.ScaleThumbnails)
                        return;

                    card.CardDownScaling = CardDownScalingType.ScaleThumbnails;
                }
                else if (ScaleHalfItem.Checked)
                {
                    if (card.CardDownScaling == CardDownScalingType.ScaleZoom)
                        return;

                    card.CardDownScaling = CardDownScalingType.ScaleZoom;
                }
                else if (ScaleNoneItem.Checked)
                {
                    if (card.CardDownScaling == CardDownScalingType.NoScaling)
                        return;

                    card.CardDownScaling = CardDownScalingType.NoScaling;
                }
                PersistenceExtensions.UpdateCardSafely(card, wallet);
            }

            RefreshItemView(selectedItem.Id);

        }

        private void OnImagePositionChanged(object sender, EventArgs e)
        {
            if (selectedItem == null)
                return;

            using (DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, selectedItem.Id))
            {
                if (null == card)
                    return;

                // The first checked position item wins, tested in this order. With none checked,
                // ImagePosition is left as it was but the card is still saved and redrawn.
                if (ImagePositionNoneItem.Checked)
                    card.ImagePosition = ImagePosition.None;
                else if (ImagePositionLeftItem.Checked)
                    card.ImagePosition = ImagePosition.Left;
                else if (ImagePositionBottomItem.Checked)
                    card.ImagePosition = ImagePosition.Bottom;
                else if (ImagePositionRightItem.Checked)
                    card.ImagePosition = ImagePosition.Right;
                else if (ImagePositionTopItem.Checked)
                    card.ImagePosition = ImagePosition.Top;
                else if (ImagePositionOverlayItem.Checked)
                    card.ImagePosition = ImagePosition.Overlay;

                PersistenceExtensions.UpdateCardSafely(card, wallet);
            }

            RefreshItemView(selectedItem.Id);

        }

        /// <summary>
        /// Calls LinkImageToCard, then recomputes the attachment items, since the link may have
        /// changed what the card holds.
        /// </summary>
        private void OnAttachmentMenuOpening(object sender, EventArgs e)
        {
            LinkImageToCard();
            UpdateAttachmentItemsEnabled();
        }

        /// <summary>
        /// The three attachment items are enabled only when an open wallet has a selected item
        /// whose primary slot holds a file. Any other case disables them.
        /// </summary>
        private void UpdateAttachmentItemsEnabled()
        {
            bool enable = false;
            if ((null != wallet) && wallet.IsOpen && (null != selectedItem))
            {
                Card card = new Card(wallet, selectedItem.Id);
                if ((null != card) && (card.GetAttachedFileType(FileAttachmentSlot.Primary) != FileAttachmentKind.None))
                {
                    enable = true;
                }
            }

            italicToggle.Enabled = enable;
            exportPrintButton.Enabled = enable;
            ScalingOptionsItem.Enabled = enable;
        }

        /// <summary>
        /// After ChooseCardPicture the attachment items are recomputed, since the primary slot may
        /// now hold a file.
        /// </summary>
        private void OnAttachmentItemsRefreshed(object sender, EventArgs e)
        {
            ChooseCardPicture();
            UpdateAttachmentItemsEnabled();
        }

        /// <summary>
        /// The primary attachment is removed and the card saved before the enabled states are
        /// recomputed, so they read the emptied slot.
        /// </summary>
        private void OnDeleteAttachmentClick(object sender, EventArgs e)
        {

            using (Card card = new Card(wallet, selectedItem.Id))
            {
                if (null == card)
                    return;

                card.DeleteAttachedFile(FileAttachmentSlot.Primary);
                PersistenceExtensions.UpdateCardSafely(card, wallet);
            }
            UpdateAttachmentItemsEnabled();

            RefreshItemView(selectedItem.Id);

        }

        private void OnAuxiliaryActionClick(object sender, EventArgs e)
        {
            AttachFileToCard();
        }

        private void OnExtractAttachmentClick2(object sender, EventArgs e)
        {
            extractAttachment();
        }

        private void OnCustomActionClick(object sender, EventArgs e)
        {
            RemoveCardAttachment();
        }
    }
}
