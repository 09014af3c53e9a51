/*
 * Handles the ribbon's theme menus, the card editing panel and the quick access toolbar. Theme
 * handlers turn a button's Tag into a number and pass it to activation, which applies the scheme,
 * style, accent and panel colors. Popup handlers recheck menu items from what activation reports.
 * RefreshSelectedItem loads the selected card into the name box and icon controls, with
 * IsUpdatingName raised so ApplyCardNameChange ignores that edit. Card edits are saved through
 * UpdateCardSafely and redrawn with RefreshItemView. Hiding the toolbar sets its layout to "0",
 * which UpdateItemAvailability treats as a cue to skip its work.
 */
namespace eWallet
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using DBWalletDotNet;
    using DevComponents.DotNetBar;
    using eWallet.Properties;
    using App.Ribbon;
    using App.Storage;
    using Persistence;

    public partial class MainForm : RibbonForm, IMessageFilter
    {
        /// <summary>
        /// The Tag text is parsed as a 16-bit number and cast to the scheme kind, so a Tag of "2"
        /// picks the kind with value 2. Whether the style was Metro is read before applying. The
        /// title is redrawn only when it was Metro. The start button turns orange for Classic and
        /// blue for any other scheme.
        /// </summary>
        private void SetThemeModeFromItem( object sender, EventArgs e )
        {
            bool modern = StyleManager.IsMetro( StyleManager.Style );

            activation.CurrentWindowsScheme();

            RibbonThemeManager.WindowsSchemeKind scheme = (RibbonThemeManager.WindowsSchemeKind)Convert.ToInt16( ( (ButtonItem)sender ).Tag.ToString() );

            activation.ApplyWindowsScheme( scheme, -1 );

            if( modern )
                UpdateTitle( wallet );

            UpdateSubItemStyleColor();

            startButton.ColorTable = ( scheme == RibbonThemeManager.WindowsSchemeKind.Classic ) ? eButtonColor.Orange : eButtonColor.Blue;
        }

        /// <summary>
        /// An item is checked only when Metro is active and the ribbon image id equals its Tag
        /// number. Under Metro with id 4, only the item tagged "4" is checked. Under any other
        /// scheme all nine are cleared.
        /// </summary>
        private void UpdateMetroSchemeMenu( object sender, PopupOpenEventArgs e )
        {
            bool isMetro = ( activation.CurrentWindowsScheme() == RibbonThemeManager.WindowsSchemeKind.Metro );

            Int32 styleId = (Int32)activation.RibbonImage();

            metroSchemeItem1.Checked = isMetro && ( styleId == Convert.ToInt32( metroSchemeItem1.Tag.ToString() ) );
            metroSchemeItem2.Checked = isMetro && ( styleId == Convert.ToInt32( metroSchemeItem2.Tag.ToString() ) );
            metroSchemeItem3.Checked = isMetro && ( styleId == Convert.ToInt32( metroSchemeItem3.Tag.ToString() ) );
            metroSchemeItem4.Checked = isMetro && ( styleId == Convert.ToInt32( metroSchemeItem4.Tag.ToString() ) );
            metroSchemeItem5.Checked = isMetro && ( styleId == Convert.ToInt32( metroSchemeItem5.Tag.ToString() ) );
            metroSchemeItem6.Checked = isMetro && ( styleId == Convert.ToInt32( metroSchemeItem6.Tag.ToString() ) );
            metroSchemeItem7.Checked = isMetro && ( styleId == Convert.ToInt32( metroSchemeItem7.Tag.ToString() ) );
            metroSchemeItem8.Checked = isMetro && ( styleId == Convert.ToInt32( metroSchemeItem8.Tag.ToString() ) );
            metroSchemeItem9.Checked = isMetro && ( styleId == Convert.ToInt32( metroSchemeItem9.Tag.ToString() ) );
        }

        /// <summary>
        /// The Tag number becomes the Metro style id. The title is redrawn only when the previous
        /// style was not Metro. The start button is always set to blue.
        /// </summary>
        private void SetMetroScheme( object sender, EventArgs e )
        {
            bool modern = StyleManager.IsMetro( StyleManager.Style );

            Int32 styleId = Convert.ToInt32( ( (ButtonItem)sender ).Tag.ToString() );

            activation.ApplyWindowsScheme( RibbonThemeManager.WindowsSchemeKind.Metro, styleId );

            if( !modern )
                UpdateTitle( wallet );

            UpdateSubItemStyleColor();

            startButton.ColorTable = eButtonColor.Blue;
        }

        /// <summary>
        /// Same rule as the Metro menu, for the Office 2007 scheme: a button is checked only when
        /// that scheme is active and its Tag number equals the ribbon image id.
        /// </summary>
        private void UpdateOffice2007SchemeMenu( object sender, PopupOpenEventArgs e )
        {
            bool isOffice2007 = ( activation.CurrentWindowsScheme() == RibbonThemeManager.WindowsSchemeKind.Office2007 );

            Int32 styleId = (Int32)activation.RibbonImage();

            columnsRemoveButton.Checked = isOffice2007 && ( styleId == Convert.ToInt32( columnsRemoveButton.Tag.ToString() ) );
            columnsMoveUpButton.Checked = isOffice2007 && ( styleId == Convert.ToInt32( columnsMoveUpButton.Tag.ToString() ) );
            columnsMoveDownButton.Checked = isOffice2007 && ( styleId == Convert.ToInt32( columnsMoveDownButton.Tag.ToString() ) );
            columnsResetButton.Checked = isOffice2007 && ( styleId == Convert.ToInt32( columnsResetButton.Tag.ToString() ) );
            columnsSortButton.Checked = isOffice2007 && ( styleId == Convert.ToInt32( columnsSortButton.Tag.ToString() ) );
            columnsFilterButton.Checked = isOffice2007 && ( styleId == Convert.ToInt32( columnsFilterButton.Tag.ToString() ) );
            columnsExportButton.Checked = isOffice2007 && ( styleId == Convert.ToInt32( columnsExportButton.Tag.ToString() ) );
            columnsCopyButton.Checked = isOffice2007 && ( styleId == Convert.ToInt32( columnsCopyButton.Tag.ToString() ) );
            columnsPrintButton.Checked = isOffice2007 && ( styleId == Convert.ToInt32( columnsPrintButton.Tag.ToString() ) );
        }

        /// <summary>
        /// Unlike the other scheme setters, this one leaves the start button's color table
        /// unchanged.
        /// </summary>
        private void SetOffice2007Scheme( object sender, EventArgs e )
        {
            bool modern = StyleManager.IsMetro( StyleManager.Style );

            Int32 styleId = Convert.ToInt32( ( (ButtonItem)sender ).Tag.ToString() );

            activation.ApplyWindowsScheme( RibbonThemeManager.WindowsSchemeKind.Office2007, styleId );

            if( !modern )
                UpdateTitle( wallet );

            UpdateSubItemStyleColor();
        }

        /// <summary>
        /// Only accentOption3 depends on the scheme and is enabled under the Windows scheme alone.
        /// At most one option is checked, the one matching the reported accent kind.
        /// </summary>
        private void UpdateAccentMenu( object sender, PopupOpenEventArgs e )
        {
            accentOption3.Enabled = ( activation.CurrentWindowsScheme() == RibbonThemeManager.WindowsSchemeKind.Windows );
            accentOption0.Enabled = true;
            accentCustomPicker.Enabled = true;
            accentOption1.Enabled = true;

            RibbonThemeManager.WindowsColorKind accent = activation.WindowsColorScheme();

            accentOption0.Checked = ( accent == RibbonThemeManager.WindowsColorKind.Default );
            accentOption1.Checked = ( accent == RibbonThemeManager.WindowsColorKind.Light );
            accentOption2.Checked = ( accent == RibbonThemeManager.WindowsColorKind.Dark );
            accentOption3.Checked = ( accent == RibbonThemeManager.WindowsColorKind.WindowsAccent );
            accentCustomPicker.Checked = ( accent == RibbonThemeManager.WindowsColorKind.Custom );
        }

        /// <summary>
        /// Color.Empty is passed because only the custom picker supplies a color.
        /// </summary>
        private void SetAccentOption( object sender, EventArgs e )
        {
            RibbonThemeManager.WindowsColorKind accent = (RibbonThemeManager.WindowsColorKind)Convert.ToInt16( ( (ButtonItem)sender ).Tag.ToString() );

            activation.ApplyWindowsColorScheme( accent, Color.Empty );

            UpdateSubItemStyleColor();
        }

        /// <summary>
        /// An empty selection is ignored, which leaves the accent unchanged.
        /// </summary>
        private void SetCustomAccentColor( object sender, EventArgs e )
        {
            Color color = ( (ColorPickerDropDown)sender ).SelectedColor;
            if( color.IsEmpty ) return;
            activation.ApplyWindowsColorScheme( RibbonThemeManager.WindowsColorKind.Custom, color );
            UpdateSubItemStyleColor();
        }

        /// <summary>
        /// A preview only sets the accent color. RevertAccentColor calls RefreshRibbonStyle to
        /// redraw the ribbon through activation.
        /// </summary>
        private void PreviewAccentColor( object sender, ColorPreviewEventArgs e )
        {
            if( e.Color.IsEmpty ) return;
            activation.ApplyAccentColor( e.Color );
        }

        private void RevertAccentColor( object sender, EventArgs e )
        {
            activation.RefreshRibbonStyle();
        }

        private void UpdateBackgroundMenu( object sender, PopupOpenEventArgs e )
        {
            RibbonThemeManager.CardPanelColorKind background = activation.CardPanelColor();

            backgroundOption1.Checked = ( background == RibbonThemeManager.CardPanelColorKind.Light );
            backgroundOption2.Checked = ( background == RibbonThemeManager.CardPanelColorKind.Medium );
            backgroundOption3.Checked = ( background == RibbonThemeManager.CardPanelColorKind.Dark );
            backgroundOption0.Checked = ( background == RibbonThemeManager.CardPanelColorKind.Default );
            backgroundCustomPicker.Checked = ( background == RibbonThemeManager.CardPanelColorKind.Custom );
        }

        /// <summary>
        /// Unlike the accent setters, the background handlers do not call UpdateSubItemStyleColor.
        /// </summary>
        private void SetBackgroundOption( object sender, EventArgs e )
        {
            RibbonThemeManager.CardPanelColorKind background = (RibbonThemeManager.CardPanelColorKind)Convert.ToInt16( ( (ButtonItem)sender ).Tag.ToString() );

            activation.ApplyCardPanelColor( background, Color.Empty );
        }

        private void SetCustomBackgroundColor( object sender, EventArgs e )
        {
            Color color = ( (ColorPickerDropDown)sender ).SelectedColor;
            if( color.IsEmpty ) return;
            activation.ApplyCardPanelColor( RibbonThemeManager.CardPanelColorKind.Custom, color );
        }

        /// <summary>
        /// A preview only sets the panel back color. RevertBackgroundColor redraws the panel
        /// through RefreshPanelColor.
        /// </summary>
        private void PreviewBackgroundColor( object sender, ColorPreviewEventArgs e )
        {
            if( e.Color.IsEmpty ) return;
            activation.SetPanelBackColor( e.Color );
        }

        private void RevertBackgroundColor( object sender, EventArgs e )
        {
            activation.RefreshPanelColor();
        }

        /// <summary>
        /// Stores the selection in selectedItem, whose Id ChooseCardIcon and ApplyCardNameChange
        /// later use. When nothing is selected or the selection is not a card, the controls keep
        /// their earlier content.
        /// </summary>
        private void RefreshSelectedItem()
        {
            selectedItem = GetSelectedItemInfo();

            if( selectedItem == null || !selectedItem.IsCard ) return;

            // The flag makes ApplyCardNameChange skip the change caused by filling the box. It is
            // lowered afterwards in case no change event cleared it.
            IsUpdatingName = true;

            bool isShortcut;
            // The card is opened only to read its name and shortcut flag, and it is disposed
            // before any control work.
            using( Card obj = new Card( wallet, selectedItem.Id ) )
            {
                nameTextBox.Text = obj.Name;
                isShortcut = obj.IsShortcut;
            }
            IsUpdatingName = false;

            UpdateCardControlsEnabled( isShortcut );

            // For a shortcut, the icon, gallery and attachment buttons are not refreshed.
            // UpdateCardControlsEnabled disables those bars for shortcuts.
            if( isShortcut ) return;

            cardIconItem.Image = GetCardIconImage( selectedItem.Id, true, false );

            BuildIconGallery( true, accountIconGallery, deleteItemCommand, "PictureCardIconOptionGroup" );

            UpdateAttachmentButtons( null );
        }

        /// <summary>
        /// A read-only wallet disables the info, icon and notes bars. Otherwise the info bar and
        /// name box are enabled, and the icon and notes controls are enabled only for cards that
        /// are not shortcuts.
        /// </summary>
        private void UpdateCardControlsEnabled( bool isShortcut )
        {
            if( wallet.IsReadOnly )
            {
                cardInfoBar.Enabled = false;
                cardIconBar.Enabled = false;
                cardNotesBar.Enabled = false;
            }
            else
            {
                cardInfoBar.Enabled = true;
                nameTextBox.Enabled = true;
                cardIconItem.Enabled = !isShortcut;
                cardIconBar.Enabled = !isShortcut;
                cardNotesBar.Enabled = !isShortcut;
            }
        }

        private void SaveNotesIfVisible( object sender, EventArgs e )
        {
            if( notesPictureDisplay != null )
                if( !ribbonPanel.Visible ) notesPictureDisplay.SaveNotes();
        }

        private void ChooseCardIcon( object sender, EventArgs e )
        {
            // Any index outside the large icon list is ignored before the card is opened.
            int iconId = (int)( (ICommandSource)sender ).CommandParameter;

            if( iconId < 0 || iconId >= CardIcons.LargeCardIconImageList.Images.Count ) return;

            cardIconItem.Image = CardIcons.LargeCardIconImageList.Images[iconId];

            using( DBWalletDotNet.Card card = new DBWalletDotNet.Card( wallet, selectedItem.Id ) )
            {
                if( card == null ) return;

                // Indexes fall into three ranges. From 0 to 47 they are standard icons, from 48 to
                // 47 plus CustomIconFileCount they are custom files, and anything above is the
                // emoji entry. With 5 custom files, 50 picks a custom icon and 53 opens the emoji
                // picker.
                if( iconId > 47 + CardIcons.CustomIconFileCount )
                {
                    //
                    // Show emoji gallery that allows selecting an emoji icon
                    // and set it as card icon.
                    //
                    string currentEmoji = null;
                    // An existing emoji icon, taken without its prefix, preselects the picker.
                    if( CardIcons.IsEmojiIconName( card.CustomIcon ))
                    {
                        currentEmoji = card.CustomIcon.Substring( CardIcons.EmojiIconPrefix.Length );
                    }

                    using( EmojiPickerDialog emojiDlg = new EmojiPickerDialog( currentEmoji ) )
                    {
                        if( emojiDlg.ShowDialog() == DialogResult.OK )
                        {
                            card.CustomIcon = CardIcons.EmojiIconPrefix + emojiDlg.EmojiString;
                            PersistenceExtensions.UpdateCardSafely( card, wallet );

                            cardIconItem.Image = GetCardIconImage( selectedItem.Id, true, false );
                            UpdateEmojiItem( accountIconGallery, card.CustomIcon );
                            RefreshItemView( selectedItem.Id );
                        }
                        // The emoji path returns here whatever the dialog result. The shared save
                        // and refresh below therefore run only for standard and custom icons.
                        return;
                    }
                }
                else if( iconId > 47 )
                {
                    //
                    // Use one of the custom icons
                    //
                    string icon = sender.ToString();
                    CardIcons.NormalizeCustomIconName( ref icon );

                    card.CustomIcon = icon;
                }
                else
                {
                    //
                    // Set standard icon.
                    //
                    card.StandardIcon = (StandardIcon)iconId;
                }

                // Saves a standard or custom choice and syncs the gallery's emoji item with
                // CustomIcon. The view is refreshed after the card is disposed.
                PersistenceExtensions.UpdateCardSafely( card, wallet );
                UpdateEmojiItem( accountIconGallery, card.CustomIcon );
            }

            RefreshItemView( selectedItem.Id );
        }

        /// <summary>
        /// Scrolls the gallery to the first checked button, so the current icon is in view.
        /// </summary>
        private void EnsureCheckedIconVisible( object sender, EventArgs e )
        {
            //
            // Ensure that selected item is visible
            //
            foreach( ButtonItem button in accountIconGallery.SubItems )
            {
                if( !button.Checked ) continue;
                accountIconGallery.EnsureVisible( button );
                break;
            }
        }

        private void HandleSelectionChanged( object sender, EventArgs e )
        {
            RefreshSelectedItem();
        }

        /// <summary>
        /// Skips one change made by code, then empty text, so clearing the box never renames the
        /// card. It also skips a name equal under the current culture, which avoids a needless
        /// write. Otherwise the card is saved first, then the title and the list item text are
        /// updated.
        /// </summary>
        private void ApplyCardNameChange( object sender )
        {
            if( IsUpdatingName ) { IsUpdatingName = false; return; }  // to ignore setting from code

            if( String.IsNullOrEmpty( nameTextBox.Text ) ) return;    // to allow empty text

            bool isFindMatch = false;
            CardKind? changedCardKind = null;

            using( DBWalletDotNet.Card card = new DBWalletDotNet.Card( wallet, selectedItem.Id ) )
            {
                if( card == null ) return;
                if( String.Equals( card.Name, nameTextBox.Text, StringComparison.CurrentCulture ) ) return;

                card.Name = nameTextBox.Text;

                PersistenceExtensions.UpdateCardSafely( card, wallet);
            }

            SetCardTitle( nameTextBox.Text, changedCardKind, isFindMatch );

            SetItemText( nameTextBox.Text, selectedItem.Id );
        }

        /// <summary>
        /// Each of these three handlers writes pending notes before its picture or attachment
        /// action.
        /// </summary>
        private void SaveNotesAndRunAction( object sender, EventArgs e )
        {
            notesPictureDisplay.SaveNotes();

            LinkImageToCard();
        }

        private void SaveNotesAndRunOperation( object sender, EventArgs e )
        {
            notesPictureDisplay.SaveNotes();

            ChooseCardPicture();
        }

        private void SaveNotesAndRunCommand( object sender, EventArgs e )
        {
            notesPictureDisplay.SaveNotes();
            AttachFileToCard();
        }

        private void OnExtractAttachmentClick3( object sender, EventArgs e )
        {
            extractAttachment();
        }

        private void OnAttachmentAction( object sender, EventArgs e )
        {
            RemoveCardAttachment();
        }

        /// <summary>
        /// Compares the toolbar layout, ignoring case, and its position with settings. It writes
        /// settings at most once, only when either one differs, and sets WindowsStyle to 3 along
        /// with the save.
        /// </summary>
        private void SaveQatSettings( object sender, EventArgs e )
        {
            bool changed = false;

            if( !String.Equals( ribbonControl.QatLayout, Properties.Settings.Default.QatLayout, StringComparison.OrdinalIgnoreCase ) )
            {
                Properties.Settings.Default.QatLayout = ribbonControl.QatLayout;
                changed = true;
            }

            if( ribbonControl.QatPositionedBelowRibbon != Properties.Settings.Default.QatBelowRibbon )
            {
                Properties.Settings.Default.QatBelowRibbon = ribbonControl.QatPositionedBelowRibbon;
                changed = true;
            }

            if( changed )
            {
                Properties.Settings.Default.WindowsStyle = 3;
                PersistenceExtensions.SaveSettingsSafely( Properties.Settings.Default );
            }
        }

        /// <summary>
        /// Shows or hides quick access toolbar when used by the user.
        /// </summary>
        private void SetQatVisible( bool show )
        {
            if( show )
            {
                qatCustomizeItem.Visible = true;

                //
                // Reset QAT layout to the one user prefers
                //
                if( !String.IsNullOrEmpty( lastCardName ) )
                {
                    ribbonControl.QatLayout = lastCardName;
                    lastCardName = String.Empty;
                }
            }
            else
            {
                // The current layout is kept in lastCardName so showing the toolbar can restore
                // it. Showing with nothing stored keeps the present layout.
                lastCardName = ribbonControl.QatLayout;
                qatCustomizeItem.Visible = false;

                //
                // User wants to hide QAT, so QAT layout is emptied.
                //
                ribbonControl.QatLayout = "0";
            }
        }

        //
        // Ribbon handling
        //

        private void UpdateItemAvailability()
        {
            // "0" is the layout SetQatVisible sets when the toolbar is hidden, and then
            // availability is not updated.
            if( ribbonControl.QatLayout == "0" ) return;

            if( wallet == null || !wallet.IsOpen )
            {
                exportButton.Enabled = false;
                importButton.Enabled = false;
                backupButton.Enabled = false;
                editCardItem.Enabled = false;
                lockButton.Enabled = false;
                copyItem.Enabled = false;
                deleteItem.Enabled = false;
                backupItem.Enabled = false;
                fitButton.Enabled = false;
                cardPropertiesItem.Enabled = false;
                return;
            }

            exportButton.Enabled = true;
            backupItem.Enabled = true;

            // selectedIsCard ends up true only for a shortcut card, which disables the fit and
            // edit commands.
            bool selectedIsCard = false;

            var selectedItem = GetSelectedItemInfo();
            if( selectedItem != null && selectedItem.IsCard )
            {
                using( var card = new Card( wallet, selectedItem.Id ) )
                    selectedIsCard = card.IsShortcut;
            }

            fitButton.Enabled = ( selectedItem != null && selectedItem.IsCard && !selectedIsCard );
            cardPropertiesItem.Enabled = ( selectedItem != null && selectedItem.IsCard );

            if( wallet.IsReadOnly )
            {
                importButton.Enabled = false;
                backupButton.Enabled = false;
                editCardItem.Enabled = false;
                deleteItem.Enabled = false;
                lockButton.Enabled = false;
                copyItem.Enabled = false;
            }
            else
            {
                // In a writable wallet, import and delete need a selection that is not the wallet,
                // and backup needs one that is not a card. Copy needs a card, and edit needs a
                // card that is not a shortcut.
                importButton.Enabled = ( selectedItem != null && !selectedItem.IsWallet );
                backupButton.Enabled = ( selectedItem != null && !selectedItem.IsCard );
                editCardItem.Enabled = ( selectedItem != null && selectedItem.IsCard && !selectedIsCard );
                deleteItem.Enabled = ( selectedItem != null && !selectedItem.IsWallet );
                copyItem.Enabled = ( selectedItem != null && selectedItem.IsCard );

                // In a normal wallet, lockButton is enabled only for a selected category while the
                // clipboard holds anything. In the templates wallet it is enabled whenever the
                // clipboard holds a card, whatever is selected.
                if( !Templates.IsTemplateWallet( wallet.Path ) )
                {
                    if( selectedItem != null && selectedItem.IsCategory && DBWalletDotNet.Clipboard.Contains() != DBWalletDotNet.Clipboard.ContainsKind.None )
                    {
                        lockButton.Enabled = true;
                    }
                    else
                    {
                        lockButton.Enabled = false;
                    }
                }
                else
                {
                    lockButton.Enabled = ( DBWalletDotNet.Clipboard.Contains() == DBWalletDotNet.Clipboard.ContainsKind.Card );
                }
            }
        }

        /// <summary>
        /// Saves only the toolbar position, with the same WindowsStyle value, when it differs from
        /// settings.
        /// </summary>
        private void SaveQatPosition()
        {
            if( ribbonControl.QatPositionedBelowRibbon != Properties.Settings.Default.QatBelowRibbon )
            {
                Properties.Settings.Default.WindowsStyle = 3;
                Properties.Settings.Default.QatBelowRibbon = ribbonControl.QatPositionedBelowRibbon;
                PersistenceExtensions.SaveSettingsSafely( Properties.Settings.Default );
            }
        }

        private void RefreshMenuCommands( object sender, PopupOpenEventArgs e )
        {
            ClearRecentWalletItems();
        }

        private void OnNewWalletClick( object sender, EventArgs e )
        {
            CreateNewWallet();
        }

        private void OnImportClick( object sender, EventArgs e )
        {
            ShowOpenWalletDialog();
        }

        private void OnExitClick( object sender, EventArgs e )
        {
            Close();
        }

        private void OnHelpClick( object sender, EventArgs e )
        {
            Process.Start( Path.Combine( AppFolders.ProgramFolder(), HelpFileName ) );
        }

        /// <summary>
        /// After the dialog, the tooltip setting is applied to the ribbon and, when they exist, to
        /// the card view and field editor. A selected card is redrawn only if the form asks to
        /// refresh its view kind, flex or standard, and the Advanced tab is not showing.
        /// </summary>
        private void OnOptionsClick( object sender, EventArgs e )
        {
            using( OptionsForm optionsForm = new OptionsForm( wallet ) )
            {
                optionsForm.ShowDialog();

                bool enableTooltips = !Properties.Settings.Default.DisableTooltips;
                superTooltip.Enabled = enableTooltips;

                if( cardView != null )
                    cardView.EnableTooltips = enableTooltips;

                if( editFields != null )
                    editFields.EnableTooltips = enableTooltips;

                WalletItemInfo item = GetSelectedItemInfo();
                if( item != null && item.IsCard && ribbonControl.SelectedRibbonTabItem != AdvancedTab )
                {
                    bool isFlexView = IsFlexViewCard( item.Id );

                    if( isFlexView && optionsForm.RefreshFlexViewCard )
                        RefreshItemView( item.Id );
                    else if( !isFlexView && optionsForm.RefreshStandardCard )
                        RefreshItemView( item.Id );
                }
            }
        }

        private void OnCloseWalletClick3( object sender, EventArgs e )
        {
            closeWallet( false );
        }
    }
}
