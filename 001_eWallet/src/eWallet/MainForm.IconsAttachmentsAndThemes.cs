using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DBWalletDotNet;
using static eWallet.CardIcons;
using Persistence;
using App.Storage;
using App.Ribbon;
using RegistrationCards;
using AboutDialogs;

namespace eWallet
{
    public partial class MainForm : RibbonForm, IMessageFilter
    {
        //
        // Ribbon galleries
        //---------------------------------------------------------------------

        // This is shared by the card and category galleries
        // for setting the icon 
        //---------------------------------------------------------------------

        private void BuildIconGallery(bool isCard, GalleryContainer population, Command command, string sOptionGroup)
        {
            // Rebuilds population from scratch. It adds every standard icon sorted by its
            // description, then the custom icons in index order, then a single emoji button last
            // on Windows 10 or later. All buttons share sOptionGroup so a click leaves one
            // checked, and command receives the clicked button's image-list position in
            // CommandParameter.
            IconKind eIconKind;
            StandardIcon eStdIcon;
            string sCustomIconName = string.Empty;
            string sCurrentIconName;
            bool bItemCurrent;

            if (isCard)
            {
                // A card is read from selectedItem, while a category is read from
                // SelectedCategoryItem, so the caller must have the matching selection set for
                // isCard.
                Card card = new Card(wallet, selectedItem.Id);

                eIconKind = card.IconKind;
                eStdIcon = card.StandardIcon.Value;
                sCustomIconName = card.CustomIcon;
            }
            else
            {
                Category category = new Category(wallet, SelectedCategoryItem.Id);

                eIconKind = category.IconKind;
                eStdIcon = category.StandardIcon;
                sCustomIconName = category.CustomIcon;
            }

            // The normalized name goes into its own variable so that sCustomIconName stays raw for
            // the emoji test further down, which compares the stored name as it is.
            sCurrentIconName = string.Empty;
            if (!string.IsNullOrEmpty(sCustomIconName))
            {
                sCurrentIconName = sCustomIconName;
                CardIcons.NormalizeCustomIconName(ref sCurrentIconName);
            }

            // First clear out the existing buttons
            //-------------------------------------------------------------

            population.SubItems.Clear();
            // The container is emptied first so repeated calls do not pile up duplicate buttons.
            population.LayoutOrientation = eOrientation.Vertical;

            // Set up the standard icons
            //-------------------------------------------------------------

            bItemCurrent = false;

            // Runs from Folder through LastIcon inclusive, and the enum value cast to int is used
            // straight as the position in SmallCardIconImageList. The image list therefore has to
            // hold the standard icons at exactly those positions.
            for (StandardIcon iconIndex = StandardIcon.Folder;
                 iconIndex <= StandardIcon.LastIcon;
                 iconIndex++)
            {
                ButtonItem buttonItem = new ButtonItem();

                buttonItem.Image = SmallCardIconImageList.Images[(int)iconIndex];
                buttonItem.Text = WalletBase.GetStandardIconDescription(iconIndex);
                // Both Text and Name carry the localized description. The sort below compares
                // Text.
                buttonItem.Name = WalletBase.GetStandardIconDescription(iconIndex);
                buttonItem.CanCustomize = false;
                buttonItem.ButtonStyle = eButtonStyle.ImageAndText;
                buttonItem.AutoCollapseOnClick = true;
                // AutoCheckOnClick together with the shared OptionGroup makes a click check this
                // button and uncheck whichever other button in the group was checked.
                buttonItem.AutoCheckOnClick = true;
                buttonItem.OptionGroup = sOptionGroup;
                // bItemCurrent remembers that the item's standard icon was matched, so no custom
                // icon button is also checked later.
                if (eIconKind == IconKind.StandardIcon && iconIndex == eStdIcon)
                {
                    buttonItem.Checked = true;
                    bItemCurrent = true;
                }
                buttonItem.Command = command;
                // Standard buttons pass the StandardIcon enum value as the parameter, while custom
                // and emoji buttons below pass a plain int index.
                buttonItem.CommandParameter = iconIndex;

                // Insert in alpha order
                bool alreadyInserted = false;
                // This is an insertion sort by current-culture order. The new button goes in front
                // of the first existing button whose text sorts after it, so with "Bank" and "Key"
                // present, "Car" lands at Key's position, giving Bank, Car, Key. Only standard
                // buttons exist yet, so every sub-item is a ButtonItem. The break right after
                // Insert stops the collection from being enumerated after it has changed.
                foreach (ButtonItem otherButtonItem in population.SubItems)
                {
                    if (string.Compare(
                        buttonItem.Text,
                        otherButtonItem.Text,
                        StringComparison.CurrentCulture) < 0)
                    {
                        population.SubItems.Insert(
                            population.SubItems.IndexOf(otherButtonItem),
                            buttonItem);

                        alreadyInserted = true;
                        break;
                    }
                }

                // No existing button sorts after this one, so it is appended. This also covers the
                // very first button going into the empty container.
                if (!alreadyInserted)
                {
                    // Just add at the end
                    population.SubItems.Add(
                        buttonItem,
                        population.SubItems.Count);
                }
            }

            // Set up the custom icons
            //-------------------------------------------------------------

            if (CardIcons.CustomCardIcons != null)
            {
                // Custom slot i maps to image-list index LastIcon + 1 + i. For example, if
                // LastIcon were 20, slot 0 would be index 21 and slot 2 would be index 23.
                for (int iCustomIconIndex = 0;
                         iCustomIconIndex < CustomIconFileCount;
                         iCustomIconIndex++)
                {
                    int iIconIndex = (int)StandardIcon.LastIcon + 1 + iCustomIconIndex;

                    string sIconName = string.Empty;

                    // Linear search for the custom icon entry registered at this index. If no
                    // entry matches, sIconName stays empty and that slot gets no button, leaving a
                    // gap rather than an error.
                    foreach (CustomCardIconData iconData in CustomCardIcons)
                    {
                        if (iconData.Index == iIconIndex)
                        {
                            sIconName = iconData.IconName;
                            break;
                        }
                    }

                    if (!string.IsNullOrEmpty(sIconName))
                    {
                        ButtonItem buttonItem = new ButtonItem();

                        buttonItem.Image = SmallCardIconImageList.Images[iIconIndex];
                        // Emoji names are labelled "Emoji". Other names show the file name without
                        // folder or extension, so "Icons\Dog.png" shows as "Dog".
                        if (CardIcons.IsEmojiIconName(sIconName))
                        {
                            buttonItem.Text = "Emoji";
                        }
                        else
                        {
                            buttonItem.Text = Path.GetFileNameWithoutExtension(sIconName);
                        }
                        // Name keeps the full icon name, which is what the check below compares
                        // against the item's normalized custom icon name.
                        buttonItem.Name = sIconName;
                        buttonItem.CanCustomize = false;
                        buttonItem.ButtonStyle = eButtonStyle.ImageAndText;
                        buttonItem.AutoCollapseOnClick = true;
                        buttonItem.AutoCheckOnClick = true;
                        buttonItem.OptionGroup = sOptionGroup;
                        buttonItem.Command = command;
                        buttonItem.CommandParameter = iIconIndex;
                        // A custom button is pre-checked only when no standard icon was matched,
                        // the item uses a custom icon, and its normalized name equals this entry's
                        // name ignoring case. A "DOG.PNG" entry therefore matches a stored
                        // "dog.png".
                        if (bItemCurrent == false &&
                            eIconKind == IconKind.CustomIcon &&
                            !string.IsNullOrEmpty(sCurrentIconName) &&
                            string.Equals(
                                sCurrentIconName,
                                sIconName,
                                StringComparison.OrdinalIgnoreCase))
                        {
                            buttonItem.Checked = true;
                        }
                        // Custom buttons are appended in index order and are not merged into the
                        // alphabetical standard list.
                        population.SubItems.Add(buttonItem);
                    }
                }
            }

            // Set up the emoji
            //-------------------------------------------------------------

            if (Environment.OSVersion.Version.Major >= 10)
            {
                // Only reached when the OS major version is 10 or more. The same test in
                // UpdateEmojiItem relies on this button existing only then.
                ButtonItem buttonItem = new ButtonItem();

                // Defaults to the smiley emoji. If the item's raw custom icon name is itself an
                // emoji, that emoji is shown instead and the button starts checked.
                string emoji = CardIcons.SmileyFaceEmojiString;
                if (CardIcons.IsEmojiIconName(sCustomIconName))
                {
                    emoji = sCustomIconName;
                    buttonItem.Checked = true;
                }

                // The image index comes from the emoji string, and Name stores that string so the
                // command and UpdateEmojiItem can tell which emoji the button stands for.
                int iIconIndex = CardIcons.GetCustomIconIndex(emoji);
                buttonItem.Image = SmallCardIconImageList.Images[iIconIndex];
                buttonItem.Name = emoji;
                buttonItem.Text = "Emoji";
                buttonItem.CanCustomize = false;
                buttonItem.ButtonStyle = eButtonStyle.ImageAndText;
                buttonItem.AutoCollapseOnClick = true;
                buttonItem.AutoCheckOnClick = true;
                buttonItem.OptionGroup = sOptionGroup;
                buttonItem.Command = command;
                buttonItem.CommandParameter = iIconIndex;

                // Appended after everything else; UpdateEmojiItem finds this button by assuming it
                // is the last sub-item.
                population.SubItems.Add(buttonItem);
            }
        }

        /// <summary>
        /// Retargets the emoji button of a gallery already built by BuildIconGallery. It shows
        /// sCommonName when that is an emoji and the smiley otherwise, and it leaves the checked
        /// state alone.
        /// </summary>
        void UpdateEmojiItem(GalleryContainer population, string sCommonName)
        {
            // Below Windows 10 BuildIconGallery adds no emoji button, so there is nothing to
            // update.
            if (Environment.OSVersion.Version.Major < 10)
            {
                return;
            }

            // Looks only at the last sub-item and acts only if its text is "Emoji", so a gallery
            // whose final button is something else is left unchanged.
            int emojiButtonIndex = population.SubItems.Count - 1;
            if (population.SubItems[emojiButtonIndex].Text == "Emoji")
            {
                var buttonItem = (ButtonItem)population.SubItems[emojiButtonIndex];

                string emoji = CardIcons.SmileyFaceEmojiString;

                if (CardIcons.IsEmojiIconName(sCommonName))
                {
                    emoji = sCommonName;
                }

                // Image, Name and CommandParameter are updated together, so a later click sends
                // the index of the emoji now shown.
                int iIconIndex = CardIcons.GetCustomIconIndex(emoji);
                buttonItem.Image = SmallCardIconImageList.Images[iIconIndex];
                buttonItem.Name = emoji;
                buttonItem.CommandParameter = iIconIndex;
            }
            return;
        }


        //
        // Get card icons
        //---------------------------------------------------------------------
        private Image GetCardIconImage(
            long cardId,
            bool canBeShortcut,
            bool smallIcon)
        {
            // Returns null when no index could be resolved. An index past the end of the chosen
            // image list leaves the base image null rather than throwing at this point.
            int iIconIndex = GetIconIndex(cardId, canBeShortcut);
            if (iIconIndex < 0)
            {
                return null;
            }

            // Image list has the standard icons plus
            // custom ones.  Custom ones follow the standard
            // ones and are all contiguous
            //-----------------------------------------------------

            Image cardIconImage = null;
            // The small and large lists are indexed alike, so only the list and its bounds check
            // differ.
            if (smallIcon)
            {
                if (iIconIndex < SmallCardIconImageList.Images.Count)
                {
                    cardIconImage = SmallCardIconImageList.Images[iIconIndex];
                }
            }
            else
            {
                if (iIconIndex < LargeCardIconImageList.Images.Count)
                {
                    cardIconImage = LargeCardIconImageList.Images[iIconIndex];
                }
            }

            // If card is shortcut, we need to superimpose the shortcut arrow
            //----------------------------------------------------------------

            if (!canBeShortcut ||
                (canBeShortcut && !new Card(wallet, cardId).IsShortcut))
            {
                // Categories (canBeShortcut false) and ordinary cards get the list image as it is.
                // Short-circuiting means the Card is loaded only when canBeShortcut is true.
                return cardIconImage;
            }

            // The overlay size follows the icon size: 16 pixels for small icons and 32 for large
            // ones.
            Image imageShortcutOverlay = smallIcon ?
              Properties.Resources.ShortcutOverlay16 :
              Properties.Resources.ShortcutOverlay32;

            // With no overlay resource available the plain icon is returned, so a shortcut simply
            // looks like its source card.
            if (imageShortcutOverlay == null)
            {
                return cardIconImage;
            }

            Bitmap superimpose;

            if (smallIcon)
            {
                // A new bitmap is made on each call, so the image-list entry itself is never drawn
                // on and each caller gets its own composite.
                superimpose = new Bitmap(16, 16);
            }
            else
            {
                superimpose = new Bitmap(32, 32);
            }

            using (Graphics imageGraphics = Graphics.FromImage(superimpose))
            {
                // The icon is drawn first and the overlay second, both at the origin, so the arrow
                // appears on top of the icon.
                imageGraphics.DrawImage(cardIconImage, 0, 0);
                imageGraphics.DrawImage(imageShortcutOverlay, 0, 0);
            }
            return superimpose;
        }

        //
        // Internal routine to find the correct index for an 
        // icon or card or category
        //---------------------------------------------------------------------
        private int GetIconIndex(
            long cardId,
            bool canBeShortcut)
        {
            // Resolves an id to an image-list index. With canBeShortcut true the id is read as a
            // card, and a shortcut is followed to its source card when the wallet still holds that
            // card. A shortcut whose source is gone keeps its own icon. With canBeShortcut false
            // the id is read as a category.
            IconKind eIconKind;
            StandardIcon eStdIcon;
            string sCustomIconName;
            Card cCard = null;

            if (canBeShortcut)
            {
                cCard = new Card(
                    wallet,
                    cardId);

                if (cCard.IsShortcut)
                {
                    long iShortcutSourceCardId = cCard.ShortcutSourceCardId;
                    // Only an existing source replaces cCard, so later reads never use a card that
                    // is not in the wallet.
                    if (wallet.Cards.Contains(
                        iShortcutSourceCardId))
                    {
                        cCard = new Card(
                            wallet,
                            iShortcutSourceCardId);
                    }
                }

                eIconKind = cCard.IconKind;
                eStdIcon = cCard.StandardIcon.Value;
                sCustomIconName = cCard.CustomIcon;
            }
            else
            {
                Category category = new Category(
                    wallet,
                    cardId);

                eIconKind = category.IconKind;
                eStdIcon = category.StandardIcon;
                sCustomIconName = category.CustomIcon;
            }

            // Regard an out of range standard icon as the default
            //---------------------------------------------------------

            if (eIconKind == IconKind.StandardIcon &&
                eStdIcon > StandardIcon.LastIcon)
            {
                eStdIcon = canBeShortcut ?
                  StandardIcon.ShortcutCard :
                  StandardIcon.Folder;
            }

            int iIconIndex = -1;

            // Standard icons use their enum value as the index. Custom icons are looked up by
            // name, and when the lookup gives a negative result the same object's stored standard
            // icon is used instead.
            if (eIconKind == IconKind.StandardIcon)
            {
                iIconIndex = (int)eStdIcon;
            }
            else
            {
                iIconIndex = GetCustomIconIndex(sCustomIconName);
                if (iIconIndex < 0)
                {
                    if (canBeShortcut)
                    {
                        // cCard may be the shortcut's source card here, so the fallback uses the
                        // source's standard icon, matching the custom-icon lookup above.
                        iIconIndex = (int)cCard.StandardIcon.Value;
                    }
                    else
                    {
                        // The category is loaded again to read its standard icon for the fallback.
                        iIconIndex = (int)new Category(wallet, cardId).StandardIcon;
                    }
                }
            }

            return iIconIndex;
        }

        //
        // Show Attach File form
        //---------------------------------------------------------------------

        void AttachFileToCard()
        {
            // Embeds a chosen file into the card's primary slot. It then updates the inline view
            // or the attachment indicator and the ribbon buttons.
            Card card = new Card(
                wallet,
                selectedItem.Id);

            // Can only attach one file.  Once we have an
            // attachment, we can only delete it and then
            // assign a new one

            if (card.GetAttachedFileType(
                FileAttachmentSlot.Primary)
                != FileAttachmentKind.NoAttachment)
            {
                // Any existing primary attachment, embedded or linked, blocks a new one; the user
                // has to remove it first.
                MessageBoxEx.Show(
                    Properties.Resources.OneAttachmentAllowedError,
                    Properties.Resources.OneAttachmentAllowedCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                return;
            }

            string sFilename = string.Empty;

            // The dialog opens in the user's Personal (Documents) folder, and only one file can be
            // chosen.
            using (OpenFileDialog ofdOpen = new OpenFileDialog())
            {
                ofdOpen.Title = Properties.Resources.SelectAttachmentCaption;
                ofdOpen.InitialDirectory =
                    Environment.GetFolderPath(
                        Environment.SpecialFolder.Personal);
                ofdOpen.Filter = Properties.Resources.SelectAttachmentFilter;

                ofdOpen.Multiselect = false;

                if (ofdOpen.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                try
                {
                    // Only the file name part is kept, for display in the view after a successful
                    // save.
                    sFilename = Path.GetFileName(ofdOpen.FileName);
                    card.SetAttachedFile(
                        ofdOpen.FileName,
                        FileAttachmentSlot.Primary,
                        FileAttachmentKind.EmbeddedFile);

                    // Update and then Commit persist the change. Each out-of-space or too-large
                    // exception shows its own message and returns before the refresh, so the view
                    // and buttons are not changed for a failed attach.
                    wallet.Cards.Update(card);
                    wallet.Commit();
                }
                // If card cannot be updated due to space
                //----------------------------------------------
                catch (CardOutOfSpaceException)
                {
                    MessageBoxEx.Show(
                        Properties.Resources.CardOutOfSpaceWhileUpdating,
                        Properties.Resources.CardNotUpdatedCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }
                catch (CardsSectionOutOfSpaceException)
                {
                    MessageBoxEx.Show(
                        Properties.Resources.CardDataOutOfSpaceWhileUpdating,
                        Properties.Resources.CardNotUpdatedCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }
                catch (WalletOutOfSpaceException)
                {
                    MessageBoxEx.Show(
                        Properties.Resources.WalletOutOfSpaceWhileUpdating,
                        Properties.Resources.CardNotUpdatedCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }
                catch (FileTooBigToEmbedException)
                {
                    MessageBoxEx.Show(
                        Properties.Resources.AttachmentTooLargeToInsert,
                        Properties.Resources.AttachmentTooLargeToInsertCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    return;
                }
                // Reloads the item view so it reflects the saved card.
                RefreshItemView(selectedItem.Id);
            }
            // Card view mode shows the name through the flex view when one exists. Other modes use
            // the attachment indicator instead.
            if (currentDisplayMode == ViewMode.Card)
            {
                if (flexView != null)
                {
                    flexView.SetAttachment(sFilename);
                }
            }
            else
            {
                SetAttachmentIndicator(
                    true,
                    sFilename);
            }

            // Update the attachment buttons
            UpdateAttachmentButtons(FileAttachmentKind.EmbeddedFile);
        }

        /// <summary>
        /// Links an image by path into the secondary slot rather than embedding it. The Card is
        /// disposed when the using block ends.
        /// </summary>
        void LinkImageToCard()
        {
            using (Card card = new Card(
                wallet,
                selectedItem.Id))
            {
                // The dialog opens with the card's current secondary path so an existing link can
                // be kept or changed.
                using (LinkToImageDialog linkDialog = new LinkToImageDialog(card.GetAttachedPath(FileAttachmentSlot.Secondary)))
                {
                    if (linkDialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    // A cancelled dialog or an empty selection returns before any change is made
                    // to the card.
                    string newLink = linkDialog.SelectedFile;
                    if (string.IsNullOrEmpty(newLink))
                    {
                        return;
                    }
                    card.SetAttachedFile(newLink, FileAttachmentSlot.Secondary, FileAttachmentKind.LinkedFile);

                    // Saving goes through UpdateCardSafely here rather than the Update and Commit
                    // pair with its own catch blocks used for embedding.
                    PersistenceExtensions.UpdateCardSafely(card, wallet);

                    RefreshItemView(selectedItem.Id);
                    return;
                }
            }
        }

        /// <summary>
        /// Embeds a picture into the card's secondary slot, offering the current secondary path as
        /// the starting file name.
        /// </summary>
        void ChooseCardPicture()
        {
            using (OpenFileDialog ofdOpen = new OpenFileDialog())
            {
                ofdOpen.Title = Properties.Resources.SelectPictureCaption;
                // The starting folder comes from AppFolders rather than the Documents folder used
                // for attachments.
                ofdOpen.InitialDirectory = AppFolders.SelectCurrentDocumentFolder(true);
                ofdOpen.Filter = Properties.Resources.SelectPictureFilter;

                ofdOpen.Multiselect = false;

                Card card = new Card(
                    wallet,
                    selectedItem.Id);

                ofdOpen.FileName = card.GetAttachedPath(FileAttachmentSlot.Secondary);

                if (ofdOpen.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // The check tests whether the extension ends with the letters, ignoring case.
                // ".JPG", ".bmp" and ".png" pass, while ".jpeg", ".gif" or a missing extension (an
                // empty string) fail and show an information message.
                String ext = Path.GetExtension(ofdOpen.FileName);
                if (!ext.EndsWith("jpg", StringComparison.OrdinalIgnoreCase)
                    && !ext.EndsWith("bmp", StringComparison.OrdinalIgnoreCase)
                    && !ext.EndsWith("png", StringComparison.OrdinalIgnoreCase))
                {
                    MessageBoxEx.Show(
                eWallet.Properties.Resources.ImageSupport,
                eWallet.Properties.Resources.ImageSupportCaption,
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);

                    return;
                }

                // Same save-and-catch pattern as AttachFileToCard but with picture-specific
                // messages. No attachment buttons are touched because they track only the primary
                // slot.
                try
                {
                    card.SetAttachedFile(
                        ofdOpen.FileName,
                        FileAttachmentSlot.Secondary,
                        FileAttachmentKind.EmbeddedFile);

                    wallet.Cards.Update(card);
                    wallet.Commit();
                }
                // If card cannot be updated due to space
                //----------------------------------------------
                catch (CardOutOfSpaceException)
                {
                    MessageBoxEx.Show(
                        Properties.Resources.CardOutOfSpaceWhileUpdating,
                        Properties.Resources.CardNotUpdatedCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }
                catch (CardsSectionOutOfSpaceException)
                {
                    MessageBoxEx.Show(
                        Properties.Resources.CardDataOutOfSpaceWhileUpdating,
                        Properties.Resources.CardNotUpdatedCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }
                catch (WalletOutOfSpaceException)
                {
                    MessageBoxEx.Show(
                        Properties.Resources.WalletOutOfSpaceWhileUpdating,
                        Properties.Resources.CardNotUpdatedCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }
                catch (FileTooBigToEmbedException)
                {
                    MessageBoxEx.Show(
                        Properties.Resources.ImageTooLargeToInsert,
                        Properties.Resources.ImageTooLargeToInsertCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    return;
                }
                RefreshItemView(selectedItem.Id);
            }
        }
        //
        // Extract attachment
        //---------------------------------------------------------------------

        public void extractAttachment()
        {
            // Writes the embedded primary attachment's bytes to a file the user picks.
            Card card = new Card(
                            wallet,
                            selectedItem.Id);

            FileAttachmentKind eKind = card.GetAttachedFileType(
                FileAttachmentSlot.Primary);

            // No attachment or a linked file means there are no bytes to extract; any other kind
            // carries on.
            if (eKind == FileAttachmentKind.NoAttachment || eKind == FileAttachmentKind.LinkedFile)
            {
                // Nothing to extract
                return;
            }

            // The stored attachment path is offered as the default file name in the save dialog.
            string sOriginalFilename = card.GetAttachedPath(FileAttachmentSlot.Primary);

            using (SaveFileDialog sfdOpen = new SaveFileDialog())
            {
                sfdOpen.Title = Properties.Resources.ExtractAttachmentCaption;
                sfdOpen.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                sfdOpen.FileName = sOriginalFilename;
                sfdOpen.Filter = Properties.Resources.SelectAttachmentFilter;

                if (sfdOpen.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                String FilePath = sfdOpen.FileName;

                // Guards against an OK result with an empty name before any file is created.
                if (string.IsNullOrEmpty(FilePath))
                {
                    return;
                }

                // Write out the attached file
                //-------------------------------------------------

                byte[] rgbData = card.GetEmbeddedFileData(FileAttachmentSlot.Primary);

                // File.Create creates the file or truncates an existing one, so the output holds
                // exactly the attachment's bytes.
                using (var fs = File.Create(FilePath))
                {
                    if (fs != null)
                    {
                        fs.Write(rgbData, 0, rgbData.Length);
                    }
                }
            }
        }


        //
        // Remove attachment
        //---------------------------------------------------------------------

        void RemoveCardAttachment()
        {
            // Deletes the primary attachment after a Yes from the user, saves the card, and clears
            // the attachment display and buttons.
            Card card = new Card(
                wallet,
                selectedItem.Id);

            // Without a primary attachment the method returns silently, without asking the user.
            if (card.GetAttachedFileType(FileAttachmentSlot.Primary)
                == FileAttachmentKind.NoAttachment)
            {
                return;
            }

            if (MessageBoxEx.Show(
                Properties.Resources.ConfirmRemoveAttachmentMessage,
                Properties.Resources.ConfirmRemoveAttachmentCaption,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            card.DeleteAttachedFile(FileAttachmentSlot.Primary);

            // The card is saved before the view is cleared, so the display follows the persisted
            // state.
            PersistenceExtensions.UpdateCardSafely(card, wallet);

            if (currentDisplayMode == ViewMode.Card)
            {
                if (flexView != null)
                {
                    flexView.SetAttachment(string.Empty);
                }
            }
            else
            {
                SetAttachmentIndicator(
                    false,
                    string.Empty);
            }

            // The kind is passed in explicitly as NoAttachment instead of being read back from the
            // card.
            UpdateAttachmentButtons(FileAttachmentKind.NoAttachment);
        }

        //
        // Update Attachment related buttons
        //---------------------------------------------------------------------

        void UpdateAttachmentButtons(FileAttachmentKind? attachmentKind)
        {
            //
            // Enable remove/extract attachment only if editing a card which has
            // an attachment
            //------------------------------------------------------------------

            bool bIsWalletOpen = false;
            // Nothing changes unless a wallet exists and is open; with no wallet or a closed
            // wallet the buttons keep their current state.
            if (wallet != null)
            {
                bIsWalletOpen = wallet.IsOpen;
            }

            if (!bIsWalletOpen)
            {
                return;
            }

            string attachmentName = string.Empty;

            // The card is read only when the selected item is a card in the wallet. If it is not
            // and no kind was passed, attachmentKind stays null and the buttons below are
            // disabled.
            if (selectedItem != null && wallet.Cards.Contains(selectedItem.Id))
            {
                Card card = new Card(wallet, selectedItem.Id);

                // The kind may be passed in when the card
                // object is not yet up to date
                //-----------------------------------------------

                if (attachmentKind == null && selectedItem != null)
                {
                    // A kind passed in by the caller wins over the stored value; the card is
                    // consulted only when null was passed.
                    attachmentKind = card.GetAttachedFileType(FileAttachmentSlot.Primary);
                }

                attachmentName =
                    Path.GetFileName(
                        card.GetAttachedPath(FileAttachmentSlot.Primary));
            }

            // Each tab has its own pair of buttons. The first is enabled for any attachment, and
            // the second only for an embedded file, so a linked file enables just the first.
            if (ribbonControl.SelectedRibbonTabItem == CardsTab)
            {
                // The explicit null test matters because a nullable comparison of null with
                // NoAttachment would otherwise count as "not equal" and enable the button.
                aboutButton.Enabled =
                     attachmentKind == null ? false : attachmentKind != FileAttachmentKind.NoAttachment;

                updateButton.Enabled =
                  attachmentKind == null ? false : attachmentKind == FileAttachmentKind.EmbeddedFile;
            }
            else if (ribbonControl.SelectedRibbonTabItem == DesignTab)
            {
                feedbackButton.Enabled =
                     attachmentKind == null ? false : attachmentKind != FileAttachmentKind.NoAttachment;

                tutorialButton.Enabled =
                    attachmentKind == null ? false : attachmentKind == FileAttachmentKind.EmbeddedFile;
            }
            else if (ribbonControl.SelectedRibbonTabItem == ReportsTab)
            {
                accountImportButton.Enabled =
                     attachmentKind == null ? false : attachmentKind != FileAttachmentKind.NoAttachment;

                accountExportButton.Enabled =
                    attachmentKind == null ? false : attachmentKind == FileAttachmentKind.EmbeddedFile;
            }
        }

        void OnEditItemsUpdating(object sender, EventArgs e)
        {
            // Does nothing without an open wallet. Otherwise it picks the view from the selected
            // ribbon tab, and tabs not named here change nothing.
            if (wallet == null || !wallet.IsOpen)
            {
                return;
            }

            if (ribbonControl.SelectedRibbonTabItem == ToolsTab || ribbonControl.SelectedRibbonTabItem == HomeTab)
            {
                // On the Tools and Home tabs the view follows the kind of item selected. A null
                // item info leaves the view as it is.
                WalletItemInfo itemInfo = GetSelectedItemInfo();

				if (itemInfo == null)
				{
                    return;
				}

                if (itemInfo.IsCard)
                {
                    // The card view uses currentCardId rather than itemInfo.Id, unlike the
                    // category branch.
                    SetDisplayMode(DisplayMode.Card, currentCardId);
                }
                else if (itemInfo.IsCategory)
                {
                    SetDisplayMode(DisplayMode.Category, itemInfo.Id);
                }
                else if (itemInfo.IsWallet)
                {
                    SetDisplayMode(DisplayMode.Wallet, 0);
                }
            }

            else if (
                ribbonControl.SelectedRibbonTabItem == DesignTab ||
                ribbonControl.SelectedRibbonTabItem == CardsTab)
            {
                // The Design and Cards tabs always switch to card view for currentCardId, whatever
                // item is selected.
                SetDisplayMode(DisplayMode.Card, currentCardId);
            }
            else if (ribbonControl.SelectedRibbonTabItem == ReportsTab)
            {
                ShowCloudCardView();
            }
            else if (ribbonControl.SelectedRibbonTabItem == AdvancedTab)
            {
                ShowEditFieldsView();
            }
        }

        void SaveRibbonState(object sender, EventArgs e)
        {
            // Skipped while activation reports a refresh, so appearance changes made during a
            // refresh are not written to the settings.
            if (!activation.IsRefreshing())
                {
                // Save Ribbon Style and expanded state so that when we open next
                // time, we can persist the appearance ribbon the user was using

                Properties.Settings.Default.WindowsStyle = 3;
                // The expanded state is saved alongside a fixed WindowsStyle value and written out
                // through SaveSettingsSafely.
                Properties.Settings.Default.RibbonExpanded = ribbonControl.Expanded;

                PersistenceExtensions.SaveSettingsSafely(Properties.Settings.Default);
                }
            }

        void OnCloseWalletClick(object sender, EventArgs e)
        {
            // Closes the current wallet, then either opens the pending importPath wallet or resets
            // the ribbon to its no-wallet state.
            closeWallet(false);

            // Make sure the toggle button is not visible
            //----------------------------------------------------

            hiddenToggleButton.Visible = false;

            if (!string.IsNullOrEmpty(importPath))
            {
                // A non-empty importPath makes closing lead straight into opening that wallet,
                // skipping the ribbon reset in the other branch.
                OpenWallet(importPath, false, false);
            }
            else
            {
                RaiseSelectedTabClick();
                UpdateRibbonGroupVisibility(StartupPage.CardAction.None);
                SetQatVisible(true);
            }
        }

        private void OnHelpClick2(object sender, EventArgs e)
        {
            // Shows the help center modally and disposes it when it closes.
            using (HelpCenterForm helpForm = new HelpCenterForm())
            {
                helpForm.ShowDialog();
            }
        }

        void OnLicenseClick(object sender, EventArgs e)
        {
            // Shows the about dialog modally and acts only when the trial state it reports differs
            // from the one passed in.
            using (AboutForm informationDialog = new AboutForm(trialState, this.wallet))
            {
                informationDialog.ShowDialog();
                if (this.trialState != informationDialog.GetTrialState())
                {
                    this.trialState = informationDialog.GetTrialState();
                    // The icons are refreshed for the new state before any registration-card
                    // prompt appears.
                    ShowHideIconsForNoRegistration();

                    //
                    // If user has just registered and wallet is open without a regn card, display dialog so they can add one
                    //--------------------------------------------------------------------------------------------------------------

                    if (TrialUtilities.JustRegistered && wallet.IsOpen && !RegistrationCardFactory.HasRegistration(this.wallet))
                    {
                        // No need for this reminder again
                        //-------------------------------

                        TrialUtilities.JustRegistered = false;

                        // The JustRegistered flag was cleared just before this, so the prompt
                        // appears once. If the dialog returns Yes and created a card, that card is
                        // revealed.
                        using (AddRegCardDialog dialog = new AddRegCardDialog(wallet))
                        {
                            if (dialog.ShowDialog() == DialogResult.Yes && dialog.RegCardCreated)
                            {
                                // Card has been created on the fly, so
                                // make sure we display it

                                RevealCard(dialog.RegCardId);
                            }
                            return;
                        }
                    }
                }
            }
        }

        void OnThemeMenuOpening(object sender, PopupOpenEventArgs e)
        {
            RibbonThemeManager.WindowsStyleKind eStyle;
            // The quick access toolbar position is saved first, then the style button matching the
            // current style is checked.
            SaveQatPosition();
            eStyle = activation.WindowsStyle();
            recordsDeleteButton.Checked =
                eStyle == RibbonThemeManager.WindowsStyleKind.Blend;
            recordsEditButton.Checked =
                eStyle == RibbonThemeManager.WindowsStyleKind.Glass7and8;
            recordsExportButton.Checked =
                eStyle == RibbonThemeManager.WindowsStyleKind.Onyx;
            // That menu entry is both enabled and checked only while MostRecentlyUsed is the
            // current style.
            recordsImportButton.Enabled = eStyle == RibbonThemeManager.WindowsStyleKind.MostRecentlyUsed;
            recordsImportButton.Checked = eStyle == RibbonThemeManager.WindowsStyleKind.MostRecentlyUsed;
        }

        void OnThemeItemClick(object sender, EventArgs e)
        {
            // The clicked button's Tag must hold the style's numeric value as text. It is parsed
            // as Int16 and cast, so a non-numeric Tag makes the parse throw.
            RibbonThemeManager.WindowsStyleKind eStyle = (RibbonThemeManager.WindowsStyleKind)System.Convert.ToInt16(((ButtonItem)sender).Tag.ToString());

            activation.ApplyWindowsStyle(eStyle);

            // The title is updated after the style is applied, so it reflects the new style.
            UpdateTitle(wallet);
        }

        void OnDensityMenuOpening(object sender, PopupOpenEventArgs e)
        {
            // Checks the one button that matches the current scheme. The scheme values compared
            // are all distinct, so at most one button ends up checked.
            RibbonThemeManager.WindowsSchemeKind eScheme = activation.WindowsScheme();

            recordsSortButton.Checked =
                eScheme == RibbonThemeManager.WindowsSchemeKind.Compact;
            recordsFilterButton.Checked =
                eScheme == RibbonThemeManager.WindowsSchemeKind.Normal;
            recordsNoteButton.Checked =
                eScheme == RibbonThemeManager.WindowsSchemeKind.Automatic;
            recordsAttachButton.Checked =
                eScheme == RibbonThemeManager.WindowsSchemeKind.Comfortable;
            recordsSelectAllButton.Checked =
                eScheme == RibbonThemeManager.WindowsSchemeKind.Spacious;
            columnsAddButton.Checked =
                eScheme == RibbonThemeManager.WindowsSchemeKind.Touch;
        }
    }
}
