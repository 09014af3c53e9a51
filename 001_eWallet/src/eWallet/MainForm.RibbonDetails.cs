/*
 * Fills the ribbon's card and category controls from the item selected in the wallet tree, writes
 * user choices back to the wallet, and decides which ribbon groups and tabs are shown. Loading
 * builds a Card or Category from the selected id, copies its values into text boxes, pickers and
 * check items, and disables any option that the wallet already sets for all cards. Category
 * handlers follow one pattern: build a Category from SelectedCategoryItem.Id, change one field,
 * call Update and then Commit, then reselect the tree item and refresh the title. The flags
 * IsUpdatingName and IsUpdatingCategoryName are raised around programmatic name writes, and
 * OnCategoryNameChanged reads and clears the category flag. Tab changes go through
 * SelectRibbonTabForDisplayMode, which updates group visibility before selecting the tab.
 */
using DBWalletDotNet;
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using App.Storage;

namespace eWallet
{
    public partial class MainForm : RibbonForm, IMessageFilter
    {
        #region SetupFunctions

        private void LoadCardDetails()
        {
            // The field is stored before the checks, so after this call it holds the current
            // selection even when that selection is null or a category.
            selectedItem = GetSelectedItemInfo();

            if ((selectedItem == null) || (!selectedItem.IsCard))
            {
                return;
            }

            // Raised only around the name assignment so the text write can be told apart from a
            // user edit; it is cleared again right after.
            IsUpdatingName = true;

            Card card = new Card(wallet, selectedItem.Id);

            NameTextBox.Text = card.Name;

            IsUpdatingName = false;

            // Called before the shortcut check, so shortcuts still get their bars set; for a
            // shortcut the appearance controls below are not refreshed and keep their previous
            // values.
            SetCardEditingEnabled(card.IsShortcut);

            if (card.IsShortcut)
            {
                return;
            }

            CardIconItem.Image = GetCardIconImage(selectedItem.Id, true, false);

            BuildIconGallery(true, CardIconGallery, CardIconCommand, "CardIconOptionGroup");

            IsSettingTextColor = true;

            // A card with no text color shows Black, and one with no background color shows White.
            TextColorPicker.SelectedColor = card.TextColor != null ? (Color)card.TextColor : Color.Black;

            IsSettingBackgroundColor = true;

            BackgroundColorPicker.SelectedColor = card.BackgroundColor != null ? (Color)card.BackgroundColor : Color.White;

            // Any ViewKind other than Grid counts as the list view.
            bool gridView = (card.ViewKind == ViewKind.Grid);

            ListViewItem.Checked = !gridView;

            GridViewItem.Checked = gridView;

            // A non-null wallet-level ViewKind applies to every card, so the per-card choice is
            // shown but cannot be changed.
            if (wallet.Cards.ViewKind != null)
            {
                ListViewItem.Enabled = false;

                GridViewItem.Enabled = false;
            }
            else
            {
                // Master-password-protected cards cannot switch view even when the wallet leaves
                // the choice to each card.
                ListViewItem.Enabled = (card.Kind != CardKind.MasterPasswordProtected);

                GridViewItem.Enabled = (card.Kind != CardKind.MasterPasswordProtected);
            }

            // Remembering the state wins over Show and Hide; only one of the three items is
            // checked here, and the others are not unchecked by this method.
            if (card.IsHiddenFieldsStateRemembered)
            {
                RememberFieldsStateItem.Checked = true;
            }
            else if (card.HiddenFields == ShowHide.Show)
            {
                ShowFieldsItem.Checked = true;
            }
            else
            {
                HideFieldsItem.Checked = true;
            }

            // Each per-card option that follows has the same rule: it is editable only when the
            // matching wallet-level value is null.
            HiddenFieldsItem.Enabled = (wallet.Cards.HiddenFields == null);

            BorderItem.Checked = card.Border == ShowHide.Show;

            BorderItem.Enabled = (wallet.Cards.Border == null);

            GradientItem.Checked = card.Gradient == ShowHide.Show;

            GradientItem.Enabled = (wallet.Cards.Gradient == null);

            if (card.CornerShape == CornerShape.Rounded)
            {
                RoundedCornerItem.Checked = true;
            }
            else
            {
                SquareCornerItem.Checked = true;
            }

            CornerShapeItem.Enabled = (wallet.Cards.CornerShape == null);

            IconItem.Checked = card.Icon == ShowHide.Show;

            IconItem.Enabled = (wallet.Cards.Icon == null);

            // Any position not listed, including an unknown value, checks the None item.
            switch (card.ImagePosition)
            {
                case ImagePosition.Left:

                    ImagePositionLeftItem.Checked = true;

                    break;

                case ImagePosition.Bottom:

                    ImagePositionBottomItem.Checked = true;

                    break;

                case ImagePosition.Overlay:

                    ImagePositionOverlayItem.Checked = true;

                    break;

                case ImagePosition.Right:

                    ImagePositionRightItem.Checked = true;

                    break;

                case ImagePosition.Top:

                    ImagePositionTopItem.Checked = true;

                    break;

                default:

                    ImagePositionNoneItem.Checked = true;

                    break;
            }

            UpdateAttachmentItemsEnabled();

            // Only Standard appearance offers down-scaling; every other appearance is shown as
            // Legacy and hides the scaling options.
            if (card.CardAppearance == CardAppearanceType.Standard)
            {
                StandardAppearanceItem.Checked = true;

                UpdateStyleButtonText(CardAppearanceType.Standard);

                ScalingOptionsItem.Visible = true;

                // An unrecognised scaling value falls back to None, the same as an explicit None.
                switch (card.CardDownScaling)
                {
                    case CardDownScalingType.Quarter:

                        ScaleQuarterItem.Checked = true;

                        break;

                    case CardDownScalingType.Half:

                        ScaleHalfItem.Checked = true;

                        break;

                    case CardDownScalingType.None:

                        ScaleNoneItem.Checked = true;

                        break;

                    default:

                        ScaleNoneItem.Checked = true;

                        break;
                }
            }
            else
            {
                LegacyAppearanceItem.Checked = true;

                UpdateStyleButtonText(CardAppearanceType.Legacy);

                ScalingOptionsItem.Visible = false;
            }

            UpdateAttachmentButtons(null);
        }

        private void SetCardEditingEnabled(bool isCardShortcut)
        {
            // A read-only wallet disables whole bars; otherwise the name stays editable for
            // shortcuts and every other control is on only for real cards.
            if (wallet.IsReadOnly)
            {
                CardDetailsBar.Enabled = false;

                AppearanceBar.Enabled = false;

                CardBar.Enabled = false;

                CardOptionsBar.Enabled = false;

                DesignBar.Enabled = false;
            }
            else
            {
                NameTextBox.Enabled = true;

                CardIconItem.Enabled = (!isCardShortcut);

                TextColorPicker.Enabled = (!isCardShortcut);

                AppearanceBar.Enabled = (!isCardShortcut);

                CardBar.Enabled = (!isCardShortcut);

                CardOptionsBar.Enabled = (!isCardShortcut);

                DesignBar.Enabled = (!isCardShortcut);
            }
        }

        private void UpdateStyleButtonText(CardAppearanceType cardAppearance)
        {
            // The style name is put into the resource label's format string; any value other than
            // Standard is labelled Legacy.
            if (cardAppearance == CardAppearanceType.Standard)
            {
                StyleButton.Text = string.Format(Properties.Resources.StyleButtonLabel, Properties.Resources.StyleStandard);
            }
            else
            {
                StyleButton.Text = string.Format(Properties.Resources.StyleButtonLabel, Properties.Resources.StyleLegacy);
            }
        }

        private void OnSelectedItemChanged(object sender, EventArgs e)
        {
            // LoadCategoryDetails returns early when the selection is not a category, so this
            // handler does nothing further for cards.
            LoadCategoryDetails();
        }

        private void OnCategoryNameChanged(object newValue)
        {
            // The first change after LoadCategoryDetails writes the text is swallowed and the flag
            // is cleared, so only later user edits are saved.
            if (IsUpdatingCategoryName)
            {
                IsUpdatingCategoryName = false;

                return;
            }

            // An empty name is not saved; the category keeps its stored name.
            if (string.IsNullOrEmpty(CategoryNameTextBox.Text))
            {
                return;
            }

            // The category may have been deleted since it was selected; in that case the edit is
            // dropped.
            if (!wallet.Categories.Contains(SelectedCategoryItem.Id))
            {
                return;
            }

            Category tempCategory = new Category(wallet, SelectedCategoryItem.Id);

            // A result of 0 is treated as no category having that name. Example: renaming category
            // 5 to the name of category 8 returns 8, so the error is shown and the text reverts;
            // renaming it to its own name returns 5 and is saved.
            long nameExists = wallet.Categories.IdFromName(CategoryNameTextBox.Text);

            if ((nameExists != 0) && (nameExists != SelectedCategoryItem.Id))
            {
                MessageBoxEx.Show(Properties.Resources.CategoryNameExistsError,
                                Properties.Resources.CategoryNameExistsCaption,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);

                // The stored name is read from tempCategory, which was loaded before any change,
                // so this restores the last saved name.
                CategoryNameTextBox.Text = tempCategory.Name;

                return;
            }

            tempCategory.Name = CategoryNameTextBox.Text;

            wallet.Categories.Update(tempCategory);

            wallet.Commit();

            // Reselecting the tree item makes the tree show the new name.
            SelectTreeItem(SelectedCategoryItem.Id);

            SetTitleAndIcon(CategoryNameTextBox.Text, null, null);
        }

        private void LoadCategoryDetails()
        {
            // Runs before the selection check, so the bar's enabled state is refreshed even when a
            // card or nothing is selected.
            UpdateCategoryBarState();

            SelectedCategoryItem = GetSelectedItemInfo();

            if ((SelectedCategoryItem == null) || (!SelectedCategoryItem.IsCategory))
            {
                return;
            }

            // Set before the text write so OnCategoryNameChanged ignores the change that this
            // write raises.
            IsUpdatingCategoryName = true;

            Category category = new Category(wallet, SelectedCategoryItem.Id);

            CategoryNameTextBox.Text = category.Name;

            CategoryIconItem.Image = GetCardIconImage(SelectedCategoryItem.Id, false, false);

            BuildIconGallery(false, CategoryIconGallery, CategoryIconCommand, "CategoryIconOptionGroup");

            // The default-card icon is the standard icon for the category's default card kind,
            // taken from the large image list.
            DefaultCardIconItem.Image = CardIcons.LargeCardIconImageList.Images[(int)Card.GetStandardIconForCardKind(category.DefaultCardKind)];

            RebuildDefaultCardTypeItems();
        }

        private void OnCategoryIconSelected(object sender, EventArgs e)
        {
            // The gallery button's CommandParameter is an index into the large icon list.
            int value = (int)(sender as ICommandSource).CommandParameter;

            // Negative indices and indices above the image count are ignored.
            if (value < 0 || value > CardIcons.LargeCardIconImageList.Images.Count)
            {
                return;
            }

            // The preview is updated before the category is checked to exist.
            CategoryIconItem.Image = CardIcons.LargeCardIconImageList.Images[value];

            if (!wallet.Categories.Contains(SelectedCategoryItem.Id))
            {
                return;
            }

            Category tempCategory = new Category(wallet, SelectedCategoryItem.Id);

            // Indices 0 to 47 are standard icons, the next CustomIconFileCount indices are custom
            // files, and anything above opens the emoji picker. Example: with 3 custom files, 48
            // to 50 are custom and 51 opens the picker.
            if (value > 47 + CardIcons.CustomIconFileCount)
            {
                // Emoji unicode sequences are added starting after CustomIconFileCount.

                string emoji = null;

                // When the category already uses an emoji, the picker opens with it selected,
                // found by removing the emoji prefix.
                if (CardIcons.IsEmojiIconName(tempCategory.CustomIcon))
                {
                    emoji = tempCategory.CustomIcon.Substring(CardIcons.EmojiIconPrefix.Length);
                }

                using (EmojiPickerDialog f = new EmojiPickerDialog(emoji))
                {
                    // If the dialog is cancelled nothing is saved.
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        tempCategory.CustomIcon = CardIcons.EmojiIconPrefix + f.EmojiString;

                        wallet.Categories.Update(tempCategory);

                        wallet.Commit();

                        SelectTreeItem(SelectedCategoryItem.Id);

                        UpdateEmojiItem(CategoryIconGallery, tempCategory.CustomIcon);

                        CategoryIconItem.Image = GetCardIconImage(SelectedCategoryItem.Id, false, false);
                    }
                }

                // Returns so the shared save code below does not run a second time; this branch
                // has already done its own update and commit.
                return;
            }
            else if (value > 47)
            {
                // Custom images are added starting after the standard icons.

                String name = sender.ToString();

                CardIcons.NormalizeCustomIconName(ref name);

                tempCategory.CustomIcon = name;
            }
            else
            {
                tempCategory.StandardIcon = (StandardIcon)value;
            }

            wallet.Categories.Update(tempCategory);

            wallet.Commit();

            SelectTreeItem(SelectedCategoryItem.Id);

            // Called on every path, so the emoji gallery item matches the category's custom icon
            // even after a standard icon is chosen.
            UpdateEmojiItem(CategoryIconGallery, tempCategory.CustomIcon);

            SetTitleAndIcon(null, CategoryIconItem.Image, null);
        }

        private void OnDefaultCardTemplateSelected(object sender, EventArgs e)
        {
            // The parameter is the TemplateListItem set on each gallery button by
            // RebuildDefaultCardTypeItems.
            TemplateListItem template = (TemplateListItem)(sender as ICommandSource).CommandParameter;

            DefaultCardIconItem.Image = CardIcons.LargeCardIconImageList.Images[(int)Card.GetStandardIconForCardKind(template.CardKind)];

            if (!wallet.Categories.Contains(SelectedCategoryItem.Id))
            {
                return;
            }

            Category tempCategory = new Category(wallet, SelectedCategoryItem.Id);

            // The card kind and the template name are stored together, so the default type shows
            // the kind's icon and names the template.
            tempCategory.DefaultCardKind = template.CardKind;

            tempCategory.DefaultCardTemplate = template.Name;

            wallet.Categories.Update(tempCategory);

            wallet.Commit();

            SetTitleAndIcon(null, null, tempCategory.DefaultCardTemplate);

            // When the category view is open it is redrawn to show the new default.
            if (displayMode == DisplayMode.Category)
            {
                ShowCategoryInfo(SelectedCategoryItem.Id);
            }
        }

        private void EnsureCheckedCardIconVisible(object sender, EventArgs e)
        {
            // Scrolls to the first checked item; when nothing is checked the gallery is left where
            // it is.
            foreach (ButtonItem item in CategoryIconGallery.SubItems)
            {
                if (item.Checked)
                {
                    CategoryIconGallery.EnsureVisible(item);

                    return;
                }
            }
        }

        private void EnsureCheckedDefaultCardTypeVisible(object sender, EventArgs e)
        {
            foreach (ButtonItem item in DefaultCardTypeGallery.SubItems)
            {
                if (item.Checked)
                {
                    DefaultCardTypeGallery.EnsureVisible(item);

                    return;
                }
            }
        }

        /// <summary>
        /// Read-only wallets lock the whole category bar.
        /// </summary>
        private void UpdateCategoryBarState()
        {
            CategoryBar.Enabled = !wallet.IsReadOnly;
        }

        private void RebuildDefaultCardTypeItems()
        {
            // Cleared first, so any early return below leaves the gallery empty rather than
            // showing stale items.
            DefaultCardTypeGallery.SubItems.Clear();

            DefaultCardTypeGallery.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;

            // The template wallet may ask for a password or to recreate the template through the
            // two callbacks passed in; it is disposed when the block ends.
            using (Templates templates = new Templates(AppFolders.GetTemplatesPath(true), PromptPassword, ConfirmRecreateTemplate))
            {
                ReadOnlyCollection<TemplateListItem> templateList;

                // A template wallet with no cards, a refused password, or a newer file format ends
                // the rebuild with an empty gallery instead of an error.
                try
                {
                    templateList = templates.GetListItems();
                }
                catch (NoCardsInTemplateWalletException)
                {
                    return;
                }
                catch (TemplatePasswordNotProvidedException)
                {
                    return;
                }
                catch (WalletFutureVersionException)
                {
                    return;
                }

                // Stays empty when the category no longer exists, so no item is checked.
                string selectedTemplateName = string.Empty;

                if (wallet.Categories.Contains(SelectedCategoryItem.Id))
                {
                    Category selectedCategory = new Category(wallet, SelectedCategoryItem.Id);

                    selectedTemplateName = selectedCategory.DefaultCardTemplate;
                }

                // Add menu items.

                foreach (TemplateListItem template in templateList)
                {
                    // Master-password-protected templates are never offered as a category default.
                    if (template.CardKind != CardKind.MasterPasswordProtected)
                    {
                        ButtonItem i = new ButtonItem();

                        i.OptionGroup = "DefaultCardTypeOptionGroup";

                        i.AutoCollapseOnClick = true;

                        i.AutoCheckOnClick = true;

                        i.Text = template.Name;

                        // Tag holds the template id, and CommandParameter holds the whole template
                        // for OnDefaultCardTemplateSelected.
                        i.Tag = template.Id;

                        i.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;

                        // Set the icon to match the type.

                        i.Image = CardIcons.SmallCardIconImageList.Images[(int)template.StandardIcon];

                        i.ImagePosition = DevComponents.DotNetBar.eImagePosition.Left;

                        i.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;

                        i.CanCustomize = false;

                        i.Command = TemplateCommand;

                        i.CommandParameter = template;

                        // A match uses the current culture, case included.
                        if ((!string.IsNullOrEmpty(selectedTemplateName)) && (string.Equals(selectedTemplateName, template.Name, StringComparison.CurrentCulture)))
                        {
                            i.Checked = true;
                        }

                        // Keeps the gallery sorted by inserting each item before the first
                        // existing item whose name sorts after it. Example: with Bank and Email
                        // present, Credit goes before Email; a name equal to an existing one goes
                        // after it.
                        bool included = false;

                        foreach (ButtonItem item in DefaultCardTypeGallery.SubItems)
                        {
                            if (string.Compare(template.Name, item.Text, StringComparison.CurrentCulture) < 0)
                            {
                                DefaultCardTypeGallery.SubItems.Insert(DefaultCardTypeGallery.SubItems.IndexOf(item), i);

                                included = true;

                                break;
                            }
                        }

                        if (!included)
                        {
                            // No later name was found, so the item goes at the end.
                            DefaultCardTypeGallery.SubItems.Add(i, DefaultCardTypeGallery.SubItems.Count);
                        }
                    }
                }
            }
        }

        private void UpdateRibbonGroupVisibility(StartupPage.CardAction value)
        {
            // The card group serves both the Cards and Advanced actions.
            CardGroup.Visible = ((value == StartupPage.CardAction.Cards) || (value == StartupPage.CardAction.Advanced));

            CategoryGroup.Visible = (value == StartupPage.CardAction.Categories);

            DesignGroup.Visible = (value == StartupPage.CardAction.Design);

            ReportsGroup.Visible = (value == StartupPage.CardAction.Reports);

            WalletItemInfo i = GetSelectedItemInfo();

            // For a shortcut card the Advanced tab is hidden whatever the action is.
            if (i != null && i.IsCard && new Card(wallet, i.Id).IsShortcut)
            {
                AdvancedTab.Visible = false;
            }
            else
            {
                AdvancedTab.Visible = ((value == StartupPage.CardAction.Cards) || (value == StartupPage.CardAction.Advanced));
            }

            // If the tab now selected belongs to a hidden group, switching to Home avoids showing
            // a tab with no visible group; only the first such group is handled.
            if (ribbonControl.Expanded)
            {
                if (CardGroup.IsTabFromGroupSelected && !CardGroup.Visible)
                {
                    HomeTab.RaiseClick();

                    return;
                }

                if (CategoryGroup.IsTabFromGroupSelected && !CategoryGroup.Visible)
                {
                    HomeTab.RaiseClick();

                    return;
                }

                if (DesignGroup.IsTabFromGroupSelected && !DesignGroup.Visible)
                {
                    HomeTab.RaiseClick();

                    return;
                }

                if (AdvancedGroup.IsTabFromGroupSelected && !AdvancedGroup.Visible)
                {
                    HomeTab.RaiseClick();

                    return;
                }

                if (ReportsGroup.IsTabFromGroupSelected && !ReportsGroup.Visible)
                {
                    HomeTab.RaiseClick();
                }
            }
        }

        private void SelectRibbonTabForDisplayMode(StartupPage.CardAction newValue)
        {
            // Tools and unknown actions leave group visibility unchanged.
            if ((newValue == StartupPage.CardAction.Cards) || (newValue == StartupPage.CardAction.Categories) || (newValue == StartupPage.CardAction.Advanced) || (newValue == StartupPage.CardAction.Design) || (newValue == StartupPage.CardAction.Reports))
            {
                UpdateRibbonGroupVisibility(newValue);
            }

            // Each action selects its own tab and returns; anything not matched falls through to
            // Home.
            if (newValue == StartupPage.CardAction.Cards)
            {
                ribbonControl.SelectedRibbonTabItem = CardsTab;

                return;
            }

            if (newValue == StartupPage.CardAction.Design)
            {
                ribbonControl.SelectedRibbonTabItem = DesignTab;

                return;
            }

            if (newValue == StartupPage.CardAction.Reports)
            {
                ribbonControl.SelectedRibbonTabItem = ReportsTab;

                return;
            }

            if (newValue == StartupPage.CardAction.Categories)
            {
                ribbonControl.SelectedRibbonTabItem = CategoriesTab;

                return;
            }

            if (newValue == StartupPage.CardAction.Advanced)
            {
                ribbonControl.SelectedRibbonTabItem = AdvancedTab;

                return;
            }

            if (newValue == StartupPage.CardAction.Tools)
            {
                ribbonControl.SelectedRibbonTabItem = ToolsTab;

                return;
            }

            // Default is the home tab.

            ribbonControl.SelectedRibbonTabItem = HomeTab;
        }

        private void RaiseSelectedTabClick()
        {
            // A collapsed ribbon gets no click, so the tab is not opened.
            if (!ribbonControl.Expanded)
            {
                return;
            }

            RibbonTabItem selectedTabItem = ribbonControl.SelectedRibbonTabItem;

            // Re-raises the click on the current tab; a tab not listed here is left alone.
            if (selectedTabItem == HomeTab)
            {
                HomeTab.RaiseClick();
            }
            else if (selectedTabItem == ToolsTab)
            {
                ToolsTab.RaiseClick();
            }
            else if (selectedTabItem == CategoriesTab)
            {
                CategoriesTab.RaiseClick();
            }
            else if (selectedTabItem == CardsTab)
            {
                CardsTab.RaiseClick();
            }
            else if (selectedTabItem == DesignTab)
            {
                DesignTab.RaiseClick();
            }
            else if (selectedTabItem == ReportsTab)
            {
                ReportsTab.RaiseClick();
            }
            else if (selectedTabItem == AdvancedTab)
            {
                AdvancedTab.RaiseClick();
            }
        }

        public void EnableRibbonButtons()
        {
            // Home refreshes the wallet menu and Tools refreshes the toolbar; item availability is
            // updated for every tab.
            if (ribbonControl.SelectedRibbonTabItem == HomeTab)
            {
                UpdateWalletMenuEnabledState();
            }
            else if (ribbonControl.SelectedRibbonTabItem == ToolsTab)
            {
                UpdateToolbarEnabledState();
            }

            UpdateItemAvailability();
        }

        #endregion
    }
}
