/*
 * Fills up to nine ribbon buttons with recently used wallet paths and opens the wallet stored in a
 * button's Tag when it is clicked. It also backs up the open wallet by copying its file, and it
 * chooses which of five card display panels shows the selected card. doSetWalletDisplay resolves
 * the card id into currentCardId through SelectCard, sets the panel title and attachment icon, and
 * then calls one Show* method. Each Show* method calls SetDisplayMode first, which removes the
 * card from every panel created so far, then creates its own panel on first use and shows the card
 * in it. The shared state is wallet, walletFilePath, currentCardId, editNotesRequested and the
 * panel fields, which stay null until needed.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using DevComponents.DotNetBar;

using DBWalletDotNet;
using eWallet.Properties;
using NAIboCWO2UxrObq9ugb;
using RecentWalletsData;
using App.Views;
using DpiHelper = NAIboCWO2UxrObq9ugb.Utilities;
using Clipboard = System.Windows.Forms.Clipboard;

namespace eWallet
{
    public partial class MainForm : DevComponents.DotNetBar.RibbonForm, System.Windows.Forms.IMessageFilter
    {
        /// <summary>
        /// Rebuilds the recent-wallet buttons in two passes. First all nine buttons are blanked and
        /// disabled. Then the stored list refills them in order, so a list shorter than nine leaves
        /// the remaining buttons disabled. Entries past the ninth are counted but shown nowhere.
        /// Clicks are later ignored when Text or Tag is empty, so the blanking here is what turns
        /// off unused buttons.
        /// </summary>
        private void ClearRecentWalletItems()
        {
            // Clear out the existing list of docs...
            boldButton.Text = String.Empty;
            boldButton.Tag = String.Empty;
            boldButton.Enabled = false;
            italicButton.Text = String.Empty;
            italicButton.Tag = String.Empty;
            italicButton.Enabled = false;
            underlineButton.Text = String.Empty;
            underlineButton.Tag = String.Empty;
            underlineButton.Enabled = false;

            fontButton.Text = String.Empty;
            fontButton.Tag = String.Empty;
            fontButton.Enabled = false;
            miscButton2.Text = String.Empty;
            miscButton2.Tag = String.Empty;
            miscButton2.Enabled = false;
            miscButton3.Text = String.Empty;
            miscButton3.Tag = String.Empty;
            miscButton3.Enabled = false;

            miscButton4.Text = String.Empty;
            miscButton4.Tag = String.Empty;
            miscButton4.Enabled = false;
            miscButton5.Text = String.Empty;
            miscButton5.Tag = String.Empty;
            miscButton5.Enabled = false;
            miscButton6.Text = String.Empty;
            miscButton6.Tag = String.Empty;
            miscButton6.Enabled = false;


            // A null collection leaves every button disabled. The menu state update below still
            // runs.
            StringCollection coll = RecentWalletsStore.GetRecentWallets();
            if (coll != null)
            {
                // Numbering is 1-based so it matches the label text. For example, the third path
                // "D:\Wallets\home.dat" gives the third button the text "&3. home.dat" and the Tag
                // "D:\Wallets\home.dat".
                int count = 1;
                foreach (string val in coll)
                {
                    if (count == 1)
                    {
                        // The '&' before the number makes that digit the keyboard mnemonic. Only
                        // the file name is shown, and it goes through EscapeAmpersands. The full
                        // path is kept in Tag for onRecentDocMenuItem.
                        boldButton.Text = String.Format(CultureInfo.CurrentCulture, "&{0}. {1}", count.ToString(CultureInfo.CurrentCulture), DpiHelper.EscapeAmpersands(Path.GetFileName(val)));
                        boldButton.Tag = val;
                        boldButton.Enabled = true;
                    }
                    else if (count == 2)
                    {
                        italicButton.Text = String.Format(CultureInfo.CurrentCulture, "&{0}. {1}", count.ToString(CultureInfo.CurrentCulture), DpiHelper.EscapeAmpersands(Path.GetFileName(val)));
                        italicButton.Tag = val;
                        italicButton.Enabled = true;
                    }
                    else if (count == 3)
                    {
                        underlineButton.Text = String.Format(CultureInfo.CurrentCulture, "&{0}. {1}", count.ToString(CultureInfo.CurrentCulture), DpiHelper.EscapeAmpersands(Path.GetFileName(val)));
                        underlineButton.Tag = val;
                        underlineButton.Enabled = true;
                    }
                    else if (count == 4)
                    {
                        fontButton.Text = String.Format(CultureInfo.CurrentCulture, "&{0}. {1}", count.ToString(CultureInfo.CurrentCulture), DpiHelper.EscapeAmpersands(Path.GetFileName(val)));
                        fontButton.Tag = val;
                        fontButton.Enabled = true;
                    }
                    else if (count == 5)
                    {
                        miscButton2.Text = String.Format(CultureInfo.CurrentCulture, "&{0}. {1}", count.ToString(CultureInfo.CurrentCulture), DpiHelper.EscapeAmpersands(Path.GetFileName(val)));
                        miscButton2.Tag = val;
                        miscButton2.Enabled = true;
                    }
                    else if (count == 6)
                    {
                        miscButton3.Text = String.Format(CultureInfo.CurrentCulture, "&{0}. {1}", count.ToString(CultureInfo.CurrentCulture), DpiHelper.EscapeAmpersands(Path.GetFileName(val)));
                        miscButton3.Tag = val;
                        miscButton3.Enabled = true;
                    }
                    else if (count == 7)
                    {
                        miscButton4.Text = String.Format(CultureInfo.CurrentCulture, "&{0}. {1}", count.ToString(CultureInfo.CurrentCulture), DpiHelper.EscapeAmpersands(Path.GetFileName(val)));
                        miscButton4.Tag = val;
                        miscButton4.Enabled = true;
                    }
                    else if (count == 8)
                    {
                        miscButton5.Text = String.Format(CultureInfo.CurrentCulture, "&{0}. {1}", count.ToString(CultureInfo.CurrentCulture), DpiHelper.EscapeAmpersands(Path.GetFileName(val)));
                        miscButton5.Tag = val;
                        miscButton5.Enabled = true;
                    }
                    else if (count == 9)
                    {
                        miscButton6.Text = String.Format(CultureInfo.CurrentCulture, "&{0}. {1}", count.ToString(CultureInfo.CurrentCulture), DpiHelper.EscapeAmpersands(Path.GetFileName(val)));
                        miscButton6.Tag = val;
                        miscButton6.Enabled = true;
                    }

                    count++;
                }
            }

            // Called here so the wallet-dependent items are refreshed every time the recent list
            // is rebuilt.
            UpdateWalletMenuState();
        }

        /// <summary>
        /// The export, backup and copy items are enabled only while a wallet object exists and
        /// reports IsOpen. With no wallet, or a closed one, all three are disabled.
        /// </summary>
        private void UpdateWalletMenuState()
        {
            bool enabled = false;
            if (wallet != null && wallet.IsOpen)
            {
                enabled = true;
            }

            exportButton.Enabled = enabled;
            backupItem.Enabled = enabled;
            copyButton.Enabled = enabled;
        }

        /// <summary>
        /// Each of the nine handlers passes its fixed button to onRecentDocMenuItem. The button's
        /// position in the recent list decides which path is opened.
        /// </summary>
        private void OnRecentWallet1Click(object sender, EventArgs e)
        {
            onRecentDocMenuItem(boldButton);
        }

        private void OnRecentWallet2Click(object sender, EventArgs e)
        {
            onRecentDocMenuItem(italicButton);
        }

        private void OnRecentWallet3Click(object sender, EventArgs e)
        {
            onRecentDocMenuItem(underlineButton);
        }

        private void OnRecentWallet4Click(object sender, EventArgs e)
        {
            onRecentDocMenuItem(fontButton);
        }

        private void OnRecentWallet5Click(object sender, EventArgs e)
        {
            onRecentDocMenuItem(miscButton2);
        }

        private void OnRecentWallet6Click(object sender, EventArgs e)
        {
            onRecentDocMenuItem(miscButton3);
        }

        private void OnRecentWallet7Click(object sender, EventArgs e)
        {
            onRecentDocMenuItem(miscButton4);
        }

        private void OnRecentWallet8Click(object sender, EventArgs e)
        {
            onRecentDocMenuItem(miscButton5);
        }

        private void OnRecentWallet9Click(object sender, EventArgs e)
        {
            onRecentDocMenuItem(miscButton6);
        }

        /// <summary>
        /// Does nothing unless a wallet is open, because walletFilePath is the copy source.
        /// </summary>
        private void OnBackupWalletClick(object sender, EventArgs e)
        {
            if (wallet == null || !wallet.IsOpen)
            {
                return;
            }

            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                bool targetAccepted = false;
                // Loops until the user either cancels, which returns without copying, or picks a
                // target whose path string differs from the open wallet's path, ignoring case.
                // Title, folder, default name and filter are set again on each pass, so a rejected
                // choice resets the suggested file name.
                while (!targetAccepted)
                {
                    dialog.Title = Resources.BackupWalletTitle;
                    dialog.InitialDirectory = Path.GetDirectoryName(walletFilePath);
                    dialog.FileName = Resources.DefaultWalletBackupName;
                    dialog.Filter = Resources.SelectWalletFilter;
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    if (!String.Equals(dialog.FileName, walletFilePath, StringComparison.OrdinalIgnoreCase))
                    {
                        targetAccepted = true;
                    }
                    else
                    {
                        MessageBoxEx.Show(Resources.UnableToBackupOverOriginalWalletMessage, Resources.UnableToBackupOverOriginalWalletCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                try
                {
                    // The last argument true allows an existing backup file to be overwritten.
                    // Only IO and access errors are caught and shown. Any other exception leaves
                    // this handler.
                    File.Copy(walletFilePath, dialog.FileName, true);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    MessageBoxEx.Show(ex.Message, Resources.BackupWalletTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void OnLockWalletClick(object sender, EventArgs e)
        {
            ExportWallet();
        }

        /// <summary>
        /// Opens a wallet from a recent-list button. A null item, an empty caption or an empty Tag
        /// marks a slot blanked by ClearRecentWalletItems, and the click is ignored.
        /// </summary>
        private void onRecentDocMenuItem(ButtonItem item)
        {
            if (item == null)
            {
                return;
            }

            if (String.IsNullOrEmpty(item.Text))
            {
                return;
            }

            string file = item.Tag.ToString();
            if (String.IsNullOrEmpty(file))
            {
                return;
            }

            // The existence check comes before closeWallet. A missing file therefore only raises a
            // warning and leaves the current wallet open.
            if (!File.Exists(file))
            {
                MessageBoxEx.Show(string.Format(CultureInfo.CurrentCulture, Resources.RecentWalletNotFound, file), Resources.RecentWalletNotFoundCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The current wallet is closed before the new one is opened with the three-argument
            // OpenWallet overload.
            closeWallet(false);
            OpenWallet(file, false, false);
        }

        #region Recent Document Popup Menu Events

        /// <summary>
        /// When the backup item's popup expands, it is placed at the top-left of styleGallery's
        /// display rectangle. The next handler does the same for the export button.
        /// </summary>
        private void OnOpenMenuExpanded(object sender, EventArgs e)
        {
            if (backupItem.Expanded)
            {
                backupItem.PopupLocation = styleGallery.DisplayRectangle.Location;
            }
        }

        private void OnRecentMenuExpanded(object sender, EventArgs e)
        {
            if (exportButton.Expanded)
            {
                exportButton.PopupLocation = styleGallery.DisplayRectangle.Location;
            }
        }

        private void OnSecondaryMenuClick(object sender, EventArgs e)
        {
            PrintSelection();
        }

        private void OnTertiaryMenuClick(object sender, EventArgs e)
        {
            PrintPreview();
        }
        #endregion

        /// <summary>
        /// Returns false without changing anything when cardId is 0, the value ClearCardDisplay
        /// uses for no card. Otherwise it returns true after showing the card. Each call sets the
        /// title, the attachment indicator, the view panel and the title icon.
        /// </summary>
        private bool doSetWalletDisplay(long cardId, bool forceNewEditView)
        {
            if (cardId == 0)
            {
                return false;
            }

            SelectCard(cardId);

            // Built from currentCardId, not cardId, because SelectCard may have replaced a
            // shortcut id with its source card's id.
            DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, currentCardId);

            // The title is hidden only for cards shown in the flex view. For example, a FlexCard
            // opened with forceNewEditView true goes to the cloud card view, so hideTitle is
            // false. The same card opened without forceNewEditView passes IsFlexViewCard, so
            // hideTitle is true.
            bool hideTitle = !(card.Kind == DBWalletDotNet.CardKind.FlexCard && forceNewEditView) && IsFlexViewCard(card.Id);
            SetCardTitle(card.Name, card.Kind, hideTitle);
            string attachment = String.Empty;
            // The path is read only when a primary attachment exists. Otherwise the tooltip text
            // stays empty and the indicator is hidden.
            if (card.GetAttachedFileType(DBWalletDotNet.FileAttachmentSlot.Primary) != DBWalletDotNet.FileAttachmentKind.None)
            {
                attachment = card.GetAttachedPath(DBWalletDotNet.FileAttachmentSlot.Primary);
            }
            SetAttachmentIndicator(card.GetAttachedFileType(DBWalletDotNet.FileAttachmentSlot.Primary) != DBWalletDotNet.FileAttachmentKind.None, attachment);

            DBWalletDotNet.CardKind kindValue = card.Kind.Value;

            Image icon = null;

            // Chooses the panel. CustomPicture cards use the picture view. FlexCards use the cloud
            // card view when forced and the flex view otherwise. Other cards use the flex view
            // when IsFlexViewCard says so, and the card view in every other case. The icon comes
            // from whichever panel was used, if that panel exists.
            if (kindValue == DBWalletDotNet.CardKind.CustomPicture)
            {
                ShowPictureCardView(forceNewEditView);

                if (notesPictureDisplay != null)
                {
                    icon = notesPictureDisplay.GetCardIcon(true);
                }
            }
            else if (kindValue == DBWalletDotNet.CardKind.FlexCard)
            {
                if (forceNewEditView)
                {
                    ShowCloudCardView();

                    if (activeView != null)
                    {
                        icon = activeView.GetCardIcon(true);
                    }
                }
                else
                {
                    ShowFlexView();

                    if (flexView != null)
                    {
                        icon = flexView.GetCardIcon(true);
                    }
                }
            }
            else if (IsFlexViewCard(currentCardId))
            {
                ShowFlexView();

                if (flexView != null)
                {
                    icon = flexView.GetCardIcon(true);
                }
            }
            else
            {
                ShowCardView(false);

                if (cardView != null)
                {
                    icon = cardView.GetCardIcon(true);
                }
            }

            if (icon != null)
            {
                // The icon is drawn 5 pixels from the left edge of a 21×16 bitmap, which becomes
                // the panel title background. The previous background image is disposed only after
                // it has been replaced, so the panel never holds a disposed image.
                Bitmap bitmap = new Bitmap(21, 16);
                Graphics gobj = Graphics.FromImage(bitmap);
                gobj.DrawImage(icon, 5, 0);
                gobj.Dispose();
                Image oldImage = expandablePanel.TitleStyle.BackgroundImage;
                expandablePanel.TitleStyle.BackgroundImage = bitmap;
                if (oldImage != null)
                {
                    oldImage.Dispose();
                }
            }

            return true;
        }

        /// <summary>
        /// Resets the card display to the default state.
        /// </summary>
        private void ClearCardDisplay()
        {
            // A null kind keeps SetCardTitle from applying the edit-fields format or hiding the
            // title.
            SetCardTitle(string.Empty, null, false);

            expandablePanel.TitleStyle.BackgroundImage = null;

            if (flexView != null)
            {
                flexView.RemoveCard();
            }

            if (notesPictureDisplay != null)
            {
                notesPictureDisplay.RemoveCard();
            }

            if (cardView != null)
            {
                cardView.RemoveCard();
            }

            if (editFields != null)
            {
                editFields.RemoveCard();
            }

            if (activeView != null)
            {
                activeView.RemoveCard();
            }

            // Resetting to 0 makes doSetWalletDisplay treat the panel as having no card until a
            // new id is selected.
            currentCardId = 0;
        }

        /// <summary>
        /// Sets currentCardId to the given id when the wallet contains it. An unknown id leaves
        /// currentCardId unchanged. A shortcut card is replaced by its source card, but only when
        /// the source still exists in the wallet, so an orphaned shortcut stays selected as itself.
        /// Only one level of shortcut is followed.
        /// </summary>
        private void SelectCard(long cardId)
        {
            if (wallet.Cards.Contains(cardId) == false)
            {
                return;
            }

            currentCardId = cardId;
            DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, cardId);

            if (card.IsShortcut)
            {
                long originalCardId = card.ShortcutSourceCardId;

                if (wallet.Cards.Contains(originalCardId))
                {
                    currentCardId = originalCardId;
                }
            }
        }

        /// <summary>
        /// Set the label at the top of the panel that holds the card display.
        /// </summary>
        private void SetCardTitle(string cardName, DBWalletDotNet.CardKind? cardKind, bool hideTitle)
        {
            // Painting is suspended until the end of the method, while the title text, the title
            // height and the logo position change.
            expandablePanel.SuspendPaint = true;

            string title;

            // On the Advanced, Design and Reports tabs, a named card with a known kind is shown
            // through the EditFields format string with its kind description. Everywhere else only
            // the name is shown.
            if ((ribbonControl.SelectedRibbonTabItem == AdvancedTab ||
                 ribbonControl.SelectedRibbonTabItem == DesignTab ||
                 ribbonControl.SelectedRibbonTabItem == ReportsTab) &&
                !string.IsNullOrEmpty(cardName))
            {
                title = cardKind == null ? cardName : String.Format(CultureInfo.CurrentCulture, Resources.EditFields, cardName, DBWalletDotNet.Card.GetDescriptionForCardKind(cardKind.Value));
            }
            else
            {
                title = cardName;
            }

            // An empty title is replaced with a single space.
            if (String.IsNullOrEmpty(title))
            {
                title = " ";
            }

            expandablePanel.TitleText = title;

            // The default height is 26 scaled for the DPI. It drops to 0 only when hideTitle is
            // set, the kind is known, the card is not a CustomPicture, and the selected tab is
            // neither Advanced nor Reports.
            int titleHeight = DpiHelper.ScaleHeightByDpi(26);
            if (cardKind != null && cardKind.Value != DBWalletDotNet.CardKind.CustomPicture && ribbonControl.SelectedRibbonTabItem != AdvancedTab && ribbonControl.SelectedRibbonTabItem != ReportsTab)
            {
                if (hideTitle)
                {
                    titleHeight = 0;
                }
            }
            expandablePanel.TitleHeight = titleHeight;

            if (logoPicture.Visible)
            {
                // Centers the 16-pixel logo vertically in the title. For example, a height of 26
                // gives Y = 5. A hidden title of height 0 gives Y = -8.
                logoPicture.Location = new Point(logoPicture.Location.X, (expandablePanel.TitleHeight - 16) / 2);
            }

            expandablePanel.SuspendPaint = false;
        }

        /// <summary>
        /// Uses the current TitleHeight to place the logo, so it must run after SetCardTitle, as
        /// doSetWalletDisplay does. The logo and tooltip are shown only when an attachment exists,
        /// and the tooltip body is then set to the attachment path.
        /// </summary>
        private void SetAttachmentIndicator(bool fHasAttachment, string path)
        {
            logoPicture.Location = new Point(logoPicture.Location.X, (expandablePanel.TitleHeight - 16) / 2);

            logoPicture.Visible = fHasAttachment;
            searchTooltip.Enabled = fHasAttachment;

            if (fHasAttachment)
            {
                SuperTooltipInfo tooltipInfo = searchTooltip.GetSuperTooltip(logoPicture);
                tooltipInfo.BodyText = path;

                searchTooltip.SetSuperTooltip(logoPicture, tooltipInfo);
            }
        }

        /// <summary>
        /// Creates the flex panel once. The third constructor argument is picked by whether the
        /// open wallet is a template wallet, so the choice is fixed by the wallet open at first
        /// creation.
        /// </summary>
        private bool ShowFlexView()
        {
            SetDisplayMode(ViewMode.FlexView);

            if (flexView == null)
            {
                flexView = new FlexViewDisplay(expandablePanel,
                                                itemContextMenu,
                                                DBWalletDotNet.Templates.IsTemplateWallet(wallet.Path) ? listClearButton : detailsCopyButton);
            }
            flexView.ShowCard(wallet, currentCardId, false, false);

            return true;
        }

        /// <summary>
        /// With forcedShow true, only the display mode is set. Every panel has its card removed and
        /// nothing is shown, so the card panel is left empty.
        /// </summary>
        private bool ShowCardView(bool forcedShow = false)
        {
            SetDisplayMode(ViewMode.CardView);

            if (!forcedShow)
            {
                if (cardView == null)
                {
                    cardView = new CardViewDisplay(expandablePanel,
                                                    itemContextMenu,
                                                    DBWalletDotNet.Templates.IsTemplateWallet(wallet.Path) ? listClearButton : detailsCopyButton,
                                                    recordsBoldButton);
                }
                cardView.ShowCard(wallet, currentCardId, false, false);
            }

            return true;
        }

        private bool ShowPictureCardView(bool forceNewEditView)
        {
            SetDisplayMode(ViewMode.PictureView);

            if (notesPictureDisplay == null)
            {
                notesPictureDisplay = new PictureCardDisplay(expandablePanel,
                                                             detailsContextMenu,
                                                             DBWalletDotNet.Templates.IsTemplateWallet(wallet.Path) ? listClearButton : detailsCopyButton,
                                                             recordsBoldButton);
            }
            // The pending edit-notes request is handed to the panel and then cleared, so it
            // applies to this one showing only. The edit-fields view below does the same.
            notesPictureDisplay.editNotesArea = editNotesRequested;
            editNotesRequested = false;
            notesPictureDisplay.ShowCard(wallet, currentCardId, forceNewEditView, isClosing);

            return true;
        }

        private bool ShowEditFieldsView()
        {
            SetDisplayMode(ViewMode.EditFields);

            if (editFields == null)
            {
                // The title event is subscribed only when the panel is created, so reusing the
                // panel never adds a second handler.
                editFields = new EditFieldsDisplay(expandablePanel);
                editFields.OnSetCardPanelTitle += SetCardPanelTitle;
            }
            editFields.editNotesArea = editNotesRequested;
            editNotesRequested = false;
            // Errors from ShowCard are shown to the user and passed to IgnoreException. The method
            // still returns true, and the panel stays in edit-fields mode.
            try
            {
                editFields.ShowCard(wallet, currentCardId, false, isClosing);
            }
            catch (Exception ex)
            {
                MessageBoxEx.DefaultStartPosition = FormStartPosition.CenterParent;
                MessageBoxEx.Show(ex.Message, "Unable to Edit Card", MessageBoxButtons.OK, MessageBoxIcon.Error);
                App.Licensing.Program.IgnoreException(ex);
            }

            return true;

        }

        private bool ShowCloudCardView()
        {
            SetDisplayMode(ViewMode.CloudCardView);

            if (activeView == null)
            {
                activeView = new NoteCardPanel(expandablePanel);
                activeView.OnSetCardPanelTitle += SetCardPanelTitle;
            }

            // This view is always shown with the third argument true, unlike the card and flex
            // views, which pass false.
            activeView.ShowCard(wallet, currentCardId, true, isClosing);

            return true;
        }

        /// <summary>
        /// Records the new mode and removes the card from every panel created so far, so only the
        /// panel shown next holds the card. Panels that are still null are skipped.
        /// </summary>
        private void SetDisplayMode(ViewMode mode)
        {
            currentDisplayMode = mode;

            if (flexView != null)
            {
                flexView.RemoveCard();
            }

            if (notesPictureDisplay != null)
            {
                notesPictureDisplay.RemoveCard();
            }

            if (cardView != null)
            {
                cardView.RemoveCard();
            }

            if (editFields != null)
            {
                editFields.RemoveCard();
            }

            if (activeView != null)
            {
                activeView.RemoveCard();
            }
        }

        /// <summary>
        /// Reads the wallet item from the selected tree node's Tag and returns if the Tag is null.
        /// A shortcut is sent to EditShortcutSource with the shortcut's own id. Any other card goes
        /// to editCard.
        /// </summary>
        public void editSelectedCard()
        {
            WalletItemInfo walletItemInfo = (WalletItemInfo)cardTree2.SelectedNode.Tag;
            if (walletItemInfo == null)
            {
                return;
            }

            DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, walletItemInfo.Id);
            if (card.IsShortcut)
            {
                EditShortcutSource(walletItemInfo.Id);
            }
            else
            {
                editCard();
            }
        }

        /// <summary>
        /// Determine if the card specified is to be shown in the flex view.
        /// </summary>
        private bool IsFlexViewCard(long cardId)
        {
            // Decides by precedence. A FlexCard is always true. Otherwise a wallet-level view
            // kind, when set, decides for every card except CloudLogin cards. Those cards, and all
            // cards when the wallet has no view kind, use their own ViewKind. For example, in a
            // wallet set to Cloud, a CloudLogin card whose own kind is not Cloud returns false.
            DBWalletDotNet.Card card = new DBWalletDotNet.Card(wallet, cardId);

            if (card.Kind == DBWalletDotNet.CardKind.FlexCard)
            {
                return true;
            }

            if (wallet.Cards.ViewKind.HasValue && card.Kind != DBWalletDotNet.CardKind.CloudLogin)
            {
                return wallet.Cards.ViewKind == DBWalletDotNet.ViewKind.Cloud;
            }

            return card.ViewKind == DBWalletDotNet.ViewKind.Cloud;
        }
        #region Attachment Button Events
        private void OnExtractAttachmentClick(object sender, EventArgs e)
        {
            extractAttachment();
        }
        #endregion

        private void OnCopyTagClick(object sender, EventArgs e)
        {
            // The sender is the menu button that was clicked, and its Tag holds the text to copy.
            // A null Tag copies nothing.
            ButtonItem pButtonItem = (ButtonItem)sender;

            if (pButtonItem.Tag == null)
            {
                return;
            }
            else
            {
                var strVal = (string)pButtonItem.Tag;

                try
                {
                    // Copies the text so it stays on the clipboard after exit, retrying up to 10
                    // times 100 ms apart. If the clipboard still cannot be opened,
                    // ExternalException is thrown and swallowed, so the copy fails without a
                    // message.
                    Clipboard.SetDataObject(strVal, true, 10, 100);
                }
                catch (ExternalException)
                {
                    // Clipboard is being hogged by someone else (ie.g. Remote Desktop. It really can't be copied... 
                }
            }
        }

        private void OnEditSelectedCardClick(object sender, EventArgs e)
        {
            editSelectedCard();
        }

        #region Copy and Paste
        private void OnCopySelectedTextClick(object sender, EventArgs e)
        {
            // A selection that is empty or only whitespace is not copied.
            if (string.IsNullOrWhiteSpace(notesTextBox.SelectedText))
            {
                return;
            }

            try
            {
                Clipboard.SetDataObject(notesTextBox.SelectedText, true, 10, 100);
            }
            catch (ExternalException)
            {
                // Clipboard is being hogged by someone else (ie.g. Remote Desktop. It really can't be copied... 
            }
        }
        private void OnSelectAllClick(object sender, EventArgs e)
        {
            notesTextBox.SelectAll();
        }
        private void OnToolbarActionClick(object sender, EventArgs e)
        {
            CutCard();
        }

        private void OnSecondaryToolbarActionClick(object sender, EventArgs e)
        {
            CopyCard();
        }
        private void OnCopyPathClick(object sender, System.EventArgs e)
        {
            // The Tag is copied as it stands, and there is no null check here.
            var strVal = (string)((ButtonItem)sender).Tag;

            try
            {
                Clipboard.SetDataObject(strVal, true, 10, 100);
            }
            catch (ExternalException)
            {
                // Clipboard is being hogged by someone else (ie.g. Remote Desktop. It really can't be copied... 
            }
        }
        #endregion

        #region _btnEdit Event
        private void OnRefreshClick2(object sender, EventArgs e)
        {
            DeleteCard();
        }

        private void _btnEdit_Click(object sender, EventArgs e)
        {
            editCard();
        }
        #endregion
        #region Open Wallet
        /// <summary>
        /// Attempts to open a wallet.   Displays UI indicating success/failure...
        /// </summary>
        /// <param name="isDefaultWallet">Open the wallet file named in the settings?</param>
        /// <param name="filePath">Path to the wallet file.</param>
        /// <returns>True if successful, false otherwise.</returns>
        private bool OpenWallet(bool isDefaultWallet, string filePath)
        {
            // A default-wallet request ignores the filePath argument and uses the configured
            // DatabaseFile.
            bool success;

            if (isDefaultWallet)
            {
                filePath = Settings.Default.DatabaseFile;
            }
            else if (!string.IsNullOrEmpty(filePath))
            {
                try
                {
                    // Searches the directory using the file name as the pattern and takes the
                    // first match in place of the given path. A missing match leaves filePath
                    // unchanged.
                    string[] availableFiles = Directory.GetFiles(Path.GetDirectoryName(filePath), Path.GetFileName(filePath));

                    if (availableFiles.Length > 0)
                    {
                        filePath = availableFiles[0];
                    }
                }
                catch (ArgumentException ex)
                {
                    MessageBoxEx.Show(string.Format(Resources.CannotOpenWallet, ex.Message), Resources.CannotOpenWalletCaption);
                    return false;
                }
                catch (DirectoryNotFoundException)
                {
                    // The existence check below reports the missing wallet.
                }

                // The extension comparison is exact and case-sensitive. For example, "D:\w\a.cwlt"
                // shows the information dialog and returns false, while ".CWLT" would continue.
                // Default-wallet paths skip this check.
                if (File.Exists(filePath) && Path.GetExtension(filePath) == ".cwlt")
                {
                    CloudWalletInfoForm form = new CloudWalletInfoForm();
                    form.ShowDialog();
                    return false;
                }
            }
            success = false;

            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
            {
                // The three-argument overload is called only for a non-empty path that exists.
                success = OpenWallet(filePath, false, false);
            }

            // Any failure calls SetDisplayMode with DisplayMode.OpenWallet and returns false. The
            // not-found warning appears only when a path was given and is missing. A file that
            // exists but fails to open gets no message here.
            if (!success || wallet == null || !wallet.IsOpen)
            {
                SetDisplayMode(DisplayMode.OpenWallet, 0);

                if (!string.IsNullOrEmpty(filePath) && !File.Exists(filePath))
                {
                    MessageBoxEx.Show(string.Format(CultureInfo.CurrentCulture, Resources.RecentWalletNotFound, filePath), Resources.RecentWalletNotFoundCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return false;
            }

            return true;
        }
        #endregion
    }
}
