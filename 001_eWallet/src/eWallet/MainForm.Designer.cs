/*
 * The designer part of the main window: builds the controls that MainForm's code uses and lays
 * them out as a ribbon window. At the top the ribbon with the application menu (new, open, close,
 * save a copy, print, the nine recent wallets, options, exit), the quick-access toolbar, the tabs
 * Home, Edit, Card, Category, Picture Card, Note Card and Edit Fields (the last five in tab groups
 * shown for what is selected) and the Style and Help menus; at the bottom the status bar (sync
 * status, reset-card reminder, trial days, registration); on the left the navigation pane with the
 * search box, the wallet tree, the template list, the search results and the recently viewed cards;
 * on the right the wallet information, the category information, the open-wallet page and the card
 * panel. Each handler of MainForm is hooked to the control whose job it does.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

using App.Ribbon;

namespace eWallet
{
    public partial class MainForm
    {
        /// <summary>
        /// Re-checks the trial while the window stays open (see OnTrialRefreshTick).
        /// </summary>
        private System.Windows.Forms.Timer trialRefreshTimer;

        /// <summary>
        /// The card list of the template wallet.
        /// </summary>
        private ListViewExFixHideSelection B7Ouck9uy1
        {
            get { return itemsListView; }
        }

        /// <summary>
        /// The card list of the template wallet, as its renderer is set.
        /// </summary>
        private ListViewExFixHideSelection mainListView
        {
            get { return itemsListView; }
        }

        /// <summary>
        /// The tab group of the Card tab.
        /// </summary>
        private RibbonTabItemGroup CardGroup
        {
            get { return CardsGroup; }
        }

        /// <summary>
        /// "Hide hidden fields", third of the hidden-field choices.
        /// </summary>
        private ButtonItem HideFieldsItem
        {
            get { return CollapseFieldsItem; }
        }

        /// <summary>
        /// The Web address field type.
        /// </summary>
        private ButtonItem fieldType7Button
        {
            get { return dashboardExportButton; }
        }

        /// <summary>
        /// The eighth Office 2007 colour scheme item.
        /// </summary>
        private ButtonItem columnsCopyButton
        {
            get { return columnsImportButton; }
        }

        /// <summary>
        /// The font of the wallet name and page number at the foot of each printed page.
        /// </summary>
        private Font m_italicPageNumberFont
        {
            get { return italicFont; }
        }

        /// <summary>
        /// The "New Wallet" button of the open-wallet page.
        /// </summary>
        private ButtonX nMjuigg4ec
        {
            get { return detailsOkButton; }
        }

        /// <summary>
        /// The days left in the trial, in the status bar.
        /// </summary>
        private LabelItem _statusBarTrialMessage
        {
            get { return toolbarStatusItem; }
        }

        /// <summary>
        /// The registration link in the status bar.
        /// </summary>
        private LabelItem ncau4db33l
        {
            get { return toolbarInfoItem; }
        }

        /// <summary>
        /// The "Browse..." button of the open-wallet page, clicked when the welcome wizard chose
        /// an existing local wallet.
        /// </summary>
        private ButtonX _btnTagsDialog
        {
            get { return detailsBrowseButton; }
        }

        /// <summary>
        /// "New Category" on the Edit tab (a category can't be added under a card).
        /// </summary>
        private ButtonItem m_bciDeleteCategoryOrCard
        {
            get { return zoomButton; }
        }

        /// <summary>
        /// The Security Manager button, hidden for the template wallet.
        /// </summary>
        private ButtonItem m_bciSecuritySync
        {
            get { return settingsButton; }
        }

        /// <summary>
        /// Sets the name and text of an item and hooks its click.
        /// </summary>
        private static void InitItem(BaseItem item, string name, string text, EventHandler click)
        {
            item.Name = name;
            item.Text = text;
            if (click != null)
            {
                item.Click += click;
            }
        }

        /// <summary>
        /// Makes the buttons one choice of an option group: a click checks the button and unchecks the others.
        /// </summary>
        private static void InitOptionGroup(string group, EventHandler click, params ButtonItem[] items)
        {
            foreach (ButtonItem item in items)
            {
                item.OptionGroup = group;
                item.AutoCheckOnClick = true;
                if (click != null)
                {
                    item.Click += click;
                }
            }
        }

        /// <summary>
        /// Sets the name and title of a ribbon bar and fills it.
        /// </summary>
        private static void InitBar(RibbonBar bar, string name, string text, params BaseItem[] items)
        {
            bar.Name = name;
            bar.Text = text;
            bar.Dock = DockStyle.Left;
            bar.Items.AddRange(items);

            // Up to three rows of items.
            int rows = Math.Min(3, items.Length);
            bar.Width = Math.Max(90, bar.GetPreferredSize(Size.Empty).Width * 6 / (5 * rows) + 16);
        }

        /// <summary>
        /// Puts the bars on a tab's panel, first bar at the left.
        /// </summary>
        private static void InitPanel(RibbonPanel panel, string name, params RibbonBar[] bars)
        {
            panel.Name = name;
            panel.SuspendLayout();
            for (int i = bars.Length - 1; i >= 0; i--)
            {
                panel.Controls.Add(bars[i]);
            }
            panel.ResumeLayout(false);
        }

        /// <summary>
        /// Names a tab and gives it its panel and tab group.
        /// </summary>
        private static void InitTab(RibbonTabItem tab, string name, string text, RibbonPanel panel, RibbonTabItemGroup group, EventHandler click)
        {
            InitItem(tab, name, text, click);
            tab.Panel = panel;
            tab.Group = group;
        }

        /// <summary>
        /// Builds the window's controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            // Fonts of the printed pages, and the private fonts the constructor loads.
            this.boldFont = new Font("Arial", 11f, FontStyle.Bold);
            this.regularFont = new Font("Arial", 10f, FontStyle.Regular);
            this.italicFont = new Font("Arial", 9f, FontStyle.Italic);
            this.FontCollection = new PrivateFontCollection();

            this.ribbonControl = new RibbonControl();
            this.startButton = new Office2007StartButton();
            this.qatCustomizeItem = new QatCustomizeItem();
            this.ribbonPanelMain = new RibbonPanel();
            this.ribbonPanelSecondary = new RibbonPanel();
            this.ribbonPanelAux = new RibbonPanel();
            this.viewPanel = new RibbonPanel();
            this.ribbonPanel = new RibbonPanel();
            this.ribbonPanelAccounts = new RibbonPanel();
            this.ribbonPanelHome = new RibbonPanel();
            this.HomeTab = new RibbonTabItem();
            this.ToolsTab = new RibbonTabItem();
            this.CardsTab = new RibbonTabItem();
            this.CategoriesTab = new RibbonTabItem();
            this.DesignTab = new RibbonTabItem();
            this.ReportsTab = new RibbonTabItem();
            this.AdvancedTab = new RibbonTabItem();
            this.CardsGroup = new RibbonTabItemGroup();
            this.CategoryGroup = new RibbonTabItemGroup();
            this.DesignGroup = new RibbonTabItemGroup();
            this.ReportsGroup = new RibbonTabItemGroup();
            this.AdvancedGroup = new RibbonTabItemGroup();

            this.ribbonBarFile = new RibbonBar();
            this.ribbonBarMisc = new RibbonBar();
            this.ribbonBarSearch = new RibbonBar();
            this.ribbonBar = new RibbonBar();
            this.ribbonBarTools = new RibbonBar();
            this.ribbonBarView = new RibbonBar();
            this.CardDetailsBar = new RibbonBar();
            this.AppearanceBar = new RibbonBar();
            this.CardBar = new RibbonBar();
            this.DesignBar = new RibbonBar();
            this.CardOptionsBar = new RibbonBar();
            this.CategoryBar = new RibbonBar();
            this.cardInfoBar = new RibbonBar();
            this.cardIconBar = new RibbonBar();
            this.cardNotesBar = new RibbonBar();
            this.ribbonBarAccounts = new RibbonBar();
            this.ribbonBarAccountsTools = new RibbonBar();
            this.ribbonBarAccountsView = new RibbonBar();
            this.ribbonBarDashboard = new RibbonBar();
            this.ribbonBarDetails = new RibbonBar();

            // Application menu.
            this.toolbarNewButton = new ButtonItem();
            this.toolbarOpenButton = new ButtonItem();
            this.copyButton = new ButtonItem();
            this.backupItem = new ButtonItem();
            this.toolbarSaveButton = new ButtonItem();
            this.toolbarUndoButton = new ButtonItem();
            this.exportButton = new ButtonItem();
            this.printSettingsButton = new ButtonItem();
            this.printPreviewButton = new ButtonItem();
            this.styleGallery = new GalleryContainer();
            this.boldButton = new ButtonItem();
            this.italicButton = new ButtonItem();
            this.underlineButton = new ButtonItem();
            this.fontButton = new ButtonItem();
            this.miscButton2 = new ButtonItem();
            this.miscButton3 = new ButtonItem();
            this.miscButton4 = new ButtonItem();
            this.miscButton5 = new ButtonItem();
            this.miscButton6 = new ButtonItem();
            this.pageSetupButton = new ButtonItem();
            this.miscButton1 = new ButtonItem();

            // Style and Help menus.
            this.recordsFontButton = new ButtonItem();
            this.recordsAlignButton = new ButtonItem();
            this.recordsDeleteButton = new ButtonItem();
            this.recordsEditButton = new ButtonItem();
            this.recordsExportButton = new ButtonItem();
            this.recordsImportButton = new ButtonItem();
            this.recordsItalicButton = new ButtonItem();
            this.recordsSortButton = new ButtonItem();
            this.recordsFilterButton = new ButtonItem();
            this.recordsNoteButton = new ButtonItem();
            this.recordsAttachButton = new ButtonItem();
            this.recordsSelectAllButton = new ButtonItem();
            this.columnsAddButton = new ButtonItem();
            this.recordsUnderlineButton = new ButtonItem();
            this.metroSchemeItem1 = new ButtonItem();
            this.metroSchemeItem2 = new ButtonItem();
            this.metroSchemeItem3 = new ButtonItem();
            this.metroSchemeItem4 = new ButtonItem();
            this.metroSchemeItem5 = new ButtonItem();
            this.metroSchemeItem6 = new ButtonItem();
            this.metroSchemeItem7 = new ButtonItem();
            this.metroSchemeItem8 = new ButtonItem();
            this.metroSchemeItem9 = new ButtonItem();
            this.recordsNextButton = new ButtonItem();
            this.columnsRemoveButton = new ButtonItem();
            this.columnsMoveUpButton = new ButtonItem();
            this.columnsMoveDownButton = new ButtonItem();
            this.columnsResetButton = new ButtonItem();
            this.columnsSortButton = new ButtonItem();
            this.columnsFilterButton = new ButtonItem();
            this.columnsExportButton = new ButtonItem();
            this.columnsImportButton = new ButtonItem();
            this.columnsPrintButton = new ButtonItem();
            this.recordsPrintButton = new ButtonItem();
            this.accentOption0 = new ButtonItem();
            this.accentOption1 = new ButtonItem();
            this.accentOption2 = new ButtonItem();
            this.accentOption3 = new ButtonItem();
            this.accentCustomPicker = new ColorPickerDropDown();
            this.recordsAddButton = new ButtonItem();
            this.backgroundOption0 = new ButtonItem();
            this.backgroundOption1 = new ButtonItem();
            this.backgroundOption2 = new ButtonItem();
            this.backgroundOption3 = new ButtonItem();
            this.backgroundCustomPicker = new ColorPickerDropDown();
            this.supportButton = new ButtonItem();
            this.helpButton = new ButtonItem();
            this.contextHelpButton = new ButtonItem();
            this.contextPropertiesButton = new ButtonItem();

            // Home and Edit tabs.
            this.detailsSaveButton = new ButtonItem();
            this.settingsButton = new ButtonItem();
            this.recordsRefreshButton = new ButtonItem();
            this.backupButton = new ButtonItem();
            this.recordsPrevButton = new ButtonItem();
            this.editCardItem = new ButtonItem();
            this.recordsLinkButton = new ButtonItem();
            this.importButton = new ButtonItem();
            this.cutButton = new ButtonItem();
            this.contextRedoButton = new ButtonItem();
            this.pasteButton = new ButtonItem();
            this.searchButton = new ButtonItem();
            this.treeExpandButton = new ButtonItem();
            this.treeCollapseButton = new ButtonItem();
            this.listPrintButton = new ButtonItem();
            this.hiddenToggleButton = new ButtonItem();
            this.lockButton = new ButtonItem();
            this.cardPropertiesItem = new ButtonItem();
            this.copyItem = new ButtonItem();
            this.tableButton = new ButtonItem();
            this.zoomButton = new ButtonItem();
            this.fitButton = new ButtonItem();
            this.pictureButton = new ButtonItem();
            this.deleteItem = new ButtonItem();

            // Card tab.
            this.NameTextBox = new TextBoxItem();
            this.CardIconItem = new ButtonItem();
            this.CardIconGallery = new GalleryContainer();
            this.listRefreshButton = new ButtonItem();
            this.TextColorPicker = new ColorPickerDropDown();
            this.BackgroundColorPicker = new ColorPickerDropDown();
            this.listImportButton = new ButtonItem();
            this.updateButton = new ButtonItem();
            this.aboutButton = new ButtonItem();
            this.listExportButton = new ButtonItem();
            this.listFilterButton = new ButtonItem();
            this.exportPrintButton = new ButtonItem();
            this.italicToggle = new ButtonItem();
            this.ImagePositionNoneItem = new ButtonItem();
            this.ImagePositionLeftItem = new ButtonItem();
            this.ImagePositionTopItem = new ButtonItem();
            this.ImagePositionRightItem = new ButtonItem();
            this.ImagePositionBottomItem = new ButtonItem();
            this.ImagePositionOverlayItem = new ButtonItem();
            this.ScalingOptionsItem = new ButtonItem();
            this.ScaleNoneItem = new ButtonItem();
            this.ScaleHalfItem = new ButtonItem();
            this.ScaleQuarterItem = new ButtonItem();
            this.StyleButton = new ButtonItem();
            this.LegacyAppearanceItem = new ButtonItem();
            this.StandardAppearanceItem = new ButtonItem();
            this.ListViewItem = new ButtonItem();
            this.GridViewItem = new ButtonItem();
            this.HiddenFieldsItem = new ButtonItem();
            this.ShowFieldsItem = new ButtonItem();
            this.CollapseFieldsItem = new ButtonItem();
            this.RememberFieldsStateItem = new ButtonItem();
            this.CornerShapeItem = new ButtonItem();
            this.RoundedCornerItem = new ButtonItem();
            this.SquareCornerItem = new ButtonItem();
            this.BorderItem = new CheckBoxItem();
            this.GradientItem = new CheckBoxItem();
            this.IconItem = new CheckBoxItem();

            // Category tab.
            this.CategoryNameTextBox = new TextBoxItem();
            this.CategoryIconItem = new ButtonItem();
            this.CategoryIconGallery = new GalleryContainer();
            this.DefaultCardIconItem = new ButtonItem();
            this.DefaultCardTypeGallery = new GalleryContainer();

            // Picture Card tab.
            this.nameTextBox = new TextBoxItem();
            this.cardIconItem = new ButtonItem();
            this.accountIconGallery = new GalleryContainer();
            this.contextArchiveButton = new ButtonItem();
            this.contextFavoriteButton = new ButtonItem();
            this.contextSaveAsButton = new ButtonItem();
            this.tutorialButton = new ButtonItem();
            this.feedbackButton = new ButtonItem();

            // Note Card tab.
            this.accountSearchBox = new TextBoxItem();
            this.accountAddButton = new ButtonItem();
            this.accountColorGallery = new GalleryContainer();
            this.accountMergeButton = new ButtonItem();
            this.accountSplitButton = new ButtonItem();
            this.accountDeleteButton = new ButtonItem();
            this.accountEditButton = new ButtonItem();
            this.accountExportButton = new ButtonItem();
            this.accountImportButton = new ButtonItem();

            // Edit Fields tab.
            this.dashboardSearchBox = new TextBoxItem();
            this.dashboardAddButton = new ButtonItem();
            this.dashboardRefreshButton = new ButtonItem();
            this.dashboardEditButton = new ButtonItem();
            this.dashboardDeleteButton = new ButtonItem();
            this.dashboardExportButton = new ButtonItem();
            this.dashboardPrintButton = new ButtonItem();
            this.dashboardFilterButton = new ButtonItem();
            this.dashboardSortButton = new ButtonItem();
            this.dashboardGroupButton = new ButtonItem();
            this.dashboardMoveButton = new ButtonItem();
            this.dashboardCopyButton = new ButtonItem();
            this.dashboardSelectAllButton = new ButtonItem();
            this.detailsEditButton = new ButtonItem();
            this.detailsPasteButton = new ButtonItem();

            // Context menus.
            this.itemContextMenu = new ContextMenuBar();
            this.cardMenuItem = new ButtonItem();
            this.contextEditButton = new ButtonItem();
            this.contextNewButton = new ButtonItem();
            this.contextSortButton = new ButtonItem();
            this.contextSettingsButton = new ButtonItem();
            this.contextCopyButton = new ButtonItem();
            this.contextSaveButton = new ButtonItem();
            this.contextViewButton = new ButtonItem();
            this.contextShareButton = new ButtonItem();
            this.contextOpenButton = new ButtonItem();
            this.contextDuplicateButton = new ButtonItem();
            this.contextDeleteButton = new ButtonItem();
            this.contextMenuButton = new ButtonItem();
            this.listEditButton = new ButtonItem();
            this.listSortButton = new ButtonItem();
            this.listMoveUpButton = new ButtonItem();
            this.listMoveDownButton = new ButtonItem();
            this.listRemoveButton = new ButtonItem();
            this.detailsCopyButton = new ButtonItem();
            this.contextTagButton = new ButtonItem();
            this.contextAttachButton = new ButtonItem();
            this.listClearButton = new ButtonItem();
            this.contextLinkButton = new ButtonItem();
            this.recordsBoldButton = new ButtonItem();
            this.contextNoteButton = new ButtonItem();
            this.contextSelectAllButton = new ButtonItem();
            this.detailsContextMenu = new ContextMenuBar();
            this.contextMenuBar = new ContextMenuBar();
            this.searchContextCopyButton = new ButtonItem();
            this.searchContextPasteButton = new ButtonItem();

            // Status bar.
            this.navigationBar = new Bar();
            this.detailsStatusItem = new LabelItem();
            this.detailsInfoItem = new LabelItem();
            this.toolbarStatusItem = new LabelItem();
            this.toolbarInfoItem = new LabelItem();

            // Navigation pane.
            this.navigationPane = new NavigationPane();
            this.navigationPanePanel = new NavigationPanePanel();
            this.navigationButton = new ButtonItem();
            this.secondaryNavPanel = new NavigationPanePanel();
            this.navRefreshButton = new ButtonItem();
            this.navigationSplitter = new ExpandableSplitter();
            this.searchTextBox = new TextBoxX();
            this.mainTabControl = new SuperTabControl();
            this.emptyTab = new SuperTabItem();
            this.sideTabPanel = new SuperTabControlPanel();
            this.advancedTabItem = new SuperTabItem();
            this.mainTabPanel = new SuperTabControlPanel();
            this.mainTabControl2 = new SuperTabControl();
            this.cardsTab = new SuperTabItem();
            this.generalTabPanel = new SuperTabControlPanel();
            this.notificationsTabItem = new SuperTabItem();
            this.notificationsTabPanel = new SuperTabControlPanel();
            this.cardTree2 = new DevComponents.AdvTree.AdvTree();
            this.cardTree = new DevComponents.AdvTree.AdvTree();
            this.cardTree3 = new DevComponents.AdvTree.AdvTree();
            this.itemsListView = new ListViewExFixHideSelection();

            // Right side.
            this.statusPanel = new PanelEx();
            this.statusLabelX = new LabelX();
            this.itemsGrid = new NoSelectionDataGridViewX();
            this.categoryPanel = new PanelEx();
            this.categoryTitleLabel = new LabelX();
            this.footerIconPicture = new PictureBox();
            this.categoryInfoGrid = new NoSelectionDataGridViewX();
            this.detailsPanel = new PanelEx();
            this.detailGridLabel = new LabelX();
            this.detailGrid = new DevComponents.DotNetBar.SuperGrid.SuperGridControl();
            this.nameColumn = new DevComponents.DotNetBar.SuperGrid.GridColumn();
            this.valueColumn = new DevComponents.DotNetBar.SuperGrid.GridColumn();
            this.detailsCancelButton = new ButtonX();
            this.detailsOkButton = new ButtonX();
            this.detailsBrowseButton = new ButtonX();
            this.detailsLabel = new LabelX();
            this.expandablePanel = new ExpandablePanel();
            this.logoPicture = new PictureBox();
            this.settingsPanel = new PanelEx();
            this.gridPanel = new PanelEx();
            this.recordsGrid = new DataGridViewX();
            this.settingsBodyPanel = new PanelEx();
            this.notesTextBox = new RichTextBoxEx();
            this.superTooltip = new SuperTooltip();
            this.searchTooltip = new SuperTooltip();
            this.trialRefreshTimer = new System.Windows.Forms.Timer(this.components);

            this.ribbonControl.SuspendLayout();
            this.navigationPane.SuspendLayout();
            this.navigationPanePanel.SuspendLayout();
            this.statusPanel.SuspendLayout();
            this.categoryPanel.SuspendLayout();
            this.detailsPanel.SuspendLayout();
            this.SuspendLayout();

            //
            // Application menu: new, open, close, save a copy, print, recent wallets, options, exit.
            //
            InitItem(this.startButton, "startButton", "File", null);
            this.startButton.PopupOpen += new PopupOpenEventHandler(this.RefreshMenuCommands);
            InitItem(this.toolbarNewButton, "appButtonNew", "&New Wallet...", new EventHandler(this.OnNewWalletClick));
            InitItem(this.toolbarOpenButton, "appButtonOpen", "&Open Wallet...", new EventHandler(this.OnImportClick));
            InitItem(this.copyButton, "appButtonClose", "&Close Wallet", new EventHandler(this.OnCloseWalletClick3));
            InitItem(this.backupItem, "appButtonSaveCopy", "Save a &Copy", null);
            this.backupItem.ExpandChange += new EventHandler(this.OnOpenMenuExpanded);
            InitItem(this.toolbarSaveButton, "appButtonBackup", "&Back Up Wallet...", new EventHandler(this.OnBackupWalletClick));
            InitItem(this.toolbarUndoButton, "appButtonExport", "&Export to Text File...", new EventHandler(this.OnLockWalletClick));
            this.backupItem.SubItems.AddRange(new BaseItem[] { this.toolbarSaveButton, this.toolbarUndoButton });
            InitItem(this.exportButton, "appButtonPrint", "&Print", null);
            this.exportButton.ExpandChange += new EventHandler(this.OnRecentMenuExpanded);
            InitItem(this.printSettingsButton, "appButtonPrintCards", "&Print...", new EventHandler(this.OnSecondaryMenuClick));
            InitItem(this.printPreviewButton, "appButtonPrintPreview", "Print Pre&view", new EventHandler(this.OnTertiaryMenuClick));
            this.exportButton.SubItems.AddRange(new BaseItem[] { this.printSettingsButton, this.printPreviewButton });
            InitItem(this.styleGallery, "recentWalletsGallery", "Recent Wallets", null);
            this.styleGallery.BeginGroup = true;
            InitItem(this.boldButton, "recentWallet1", string.Empty, new EventHandler(this.OnRecentWallet1Click));
            InitItem(this.italicButton, "recentWallet2", string.Empty, new EventHandler(this.OnRecentWallet2Click));
            InitItem(this.underlineButton, "recentWallet3", string.Empty, new EventHandler(this.OnRecentWallet3Click));
            InitItem(this.fontButton, "recentWallet4", string.Empty, new EventHandler(this.OnRecentWallet4Click));
            InitItem(this.miscButton2, "recentWallet5", string.Empty, new EventHandler(this.OnRecentWallet5Click));
            InitItem(this.miscButton3, "recentWallet6", string.Empty, new EventHandler(this.OnRecentWallet6Click));
            InitItem(this.miscButton4, "recentWallet7", string.Empty, new EventHandler(this.OnRecentWallet7Click));
            InitItem(this.miscButton5, "recentWallet8", string.Empty, new EventHandler(this.OnRecentWallet8Click));
            InitItem(this.miscButton6, "recentWallet9", string.Empty, new EventHandler(this.OnRecentWallet9Click));
            this.styleGallery.SubItems.AddRange(new BaseItem[] {
                this.boldButton, this.italicButton, this.underlineButton, this.fontButton, this.miscButton2,
                this.miscButton3, this.miscButton4, this.miscButton5, this.miscButton6 });
            InitItem(this.pageSetupButton, "appButtonOptions", "O&ptions...", new EventHandler(this.OnOptionsClick));
            this.pageSetupButton.BeginGroup = true;
            InitItem(this.miscButton1, "appButtonExit", "E&xit", new EventHandler(this.OnExitClick));
            this.startButton.SubItems.AddRange(new BaseItem[] {
                this.toolbarNewButton, this.toolbarOpenButton, this.copyButton, this.backupItem, this.exportButton,
                this.styleGallery, this.pageSetupButton, this.miscButton1 });

            //
            // Quick-access toolbar.
            //
            InitItem(this.qatCustomizeItem, "qatCustomizeItem", "Customize", new EventHandler(this.SaveQatSettings));

            //
            // Style menu: ribbon style, density, Metro and Office 2007 colours with ribbon images,
            // accent colour, card panel colour. Tags hold the value each item applies.
            //
            InitItem(this.recordsFontButton, "buttonStyle", "Style", null);
            InitItem(this.recordsAlignButton, "buttonRibbonStyle", "Ribbon Style", null);
            this.recordsAlignButton.PopupOpen += new PopupOpenEventHandler(this.OnThemeMenuOpening);
            InitItem(this.recordsDeleteButton, "buttonStyleBlend", "Blend", new EventHandler(this.OnThemeItemClick));
            this.recordsDeleteButton.Tag = (int)RibbonThemeManager.WindowsStyleKind.Blend;
            InitItem(this.recordsEditButton, "buttonStyleGlass", "Glass", new EventHandler(this.OnThemeItemClick));
            this.recordsEditButton.Tag = (int)RibbonThemeManager.WindowsStyleKind.Glass7and8;
            InitItem(this.recordsExportButton, "buttonStyleOnyx", "Onyx", new EventHandler(this.OnThemeItemClick));
            this.recordsExportButton.Tag = (int)RibbonThemeManager.WindowsStyleKind.Onyx;
            InitItem(this.recordsImportButton, "buttonStyleRecent", "Most Recently Used", new EventHandler(this.OnThemeItemClick));
            this.recordsImportButton.Tag = (int)RibbonThemeManager.WindowsStyleKind.MostRecentlyUsed;
            this.recordsAlignButton.SubItems.AddRange(new BaseItem[] {
                this.recordsDeleteButton, this.recordsEditButton, this.recordsExportButton, this.recordsImportButton });

            InitItem(this.recordsItalicButton, "buttonDensity", "Density", null);
            this.recordsItalicButton.PopupOpen += new PopupOpenEventHandler(this.OnDensityMenuOpening);
            InitItem(this.recordsSortButton, "buttonDensityCompact", "Compact", new EventHandler(this.SetThemeModeFromItem));
            this.recordsSortButton.Tag = (int)RibbonThemeManager.WindowsSchemeKind.Compact;
            InitItem(this.recordsFilterButton, "buttonDensityNormal", "Normal", new EventHandler(this.SetThemeModeFromItem));
            this.recordsFilterButton.Tag = (int)RibbonThemeManager.WindowsSchemeKind.Normal;
            InitItem(this.recordsNoteButton, "buttonDensityAutomatic", "Automatic", new EventHandler(this.SetThemeModeFromItem));
            this.recordsNoteButton.Tag = (int)RibbonThemeManager.WindowsSchemeKind.Automatic;
            InitItem(this.recordsAttachButton, "buttonDensityComfortable", "Comfortable", new EventHandler(this.SetThemeModeFromItem));
            this.recordsAttachButton.Tag = (int)RibbonThemeManager.WindowsSchemeKind.Comfortable;
            InitItem(this.recordsSelectAllButton, "buttonDensitySpacious", "Spacious", new EventHandler(this.SetThemeModeFromItem));
            this.recordsSelectAllButton.Tag = (int)RibbonThemeManager.WindowsSchemeKind.Spacious;
            InitItem(this.columnsAddButton, "buttonDensityTouch", "Touch", new EventHandler(this.SetThemeModeFromItem));
            this.columnsAddButton.Tag = (int)RibbonThemeManager.WindowsSchemeKind.Touch;
            this.recordsItalicButton.SubItems.AddRange(new BaseItem[] {
                this.recordsSortButton, this.recordsFilterButton, this.recordsNoteButton, this.recordsAttachButton,
                this.recordsSelectAllButton, this.columnsAddButton });

            string[] ribbonImageTexts = new string[] {
                "No Image", "Calligraphy 1", "Calligraphy 2", "Circle and Stripes", "Circuit", "Geometry", "Spring", "Straws", "Tree Rings" };
            ButtonItem[] metroItems = new ButtonItem[] {
                this.metroSchemeItem1, this.metroSchemeItem2, this.metroSchemeItem3, this.metroSchemeItem4, this.metroSchemeItem5,
                this.metroSchemeItem6, this.metroSchemeItem7, this.metroSchemeItem8, this.metroSchemeItem9 };
            ButtonItem[] office2007Items = new ButtonItem[] {
                this.columnsRemoveButton, this.columnsMoveUpButton, this.columnsMoveDownButton, this.columnsResetButton, this.columnsSortButton,
                this.columnsFilterButton, this.columnsExportButton, this.columnsImportButton, this.columnsPrintButton };
            for (int i = 0; i < ribbonImageTexts.Length; i++)
            {
                InitItem(metroItems[i], "buttonMetroScheme" + i, ribbonImageTexts[i], new EventHandler(this.SetMetroScheme));
                metroItems[i].Tag = i - 1;
                InitItem(office2007Items[i], "buttonOffice2007Scheme" + i, ribbonImageTexts[i], new EventHandler(this.SetOffice2007Scheme));
                office2007Items[i].Tag = i - 1;
            }
            InitItem(this.recordsUnderlineButton, "buttonMetroColors", "Metro Colours", null);
            this.recordsUnderlineButton.PopupOpen += new PopupOpenEventHandler(this.UpdateMetroSchemeMenu);
            this.recordsUnderlineButton.SubItems.AddRange(metroItems);
            InitItem(this.recordsNextButton, "buttonOffice2007Colors", "Office 2007 Colours", null);
            this.recordsNextButton.PopupOpen += new PopupOpenEventHandler(this.UpdateOffice2007SchemeMenu);
            this.recordsNextButton.SubItems.AddRange(office2007Items);

            InitItem(this.recordsPrintButton, "buttonAccentColor", "Accent Colour", null);
            this.recordsPrintButton.PopupOpen += new PopupOpenEventHandler(this.UpdateAccentMenu);
            InitItem(this.accentOption0, "buttonAccentDefault", "Default", new EventHandler(this.SetAccentOption));
            this.accentOption0.Tag = (int)RibbonThemeManager.WindowsColorKind.Default;
            InitItem(this.accentOption1, "buttonAccentLight", "Light", new EventHandler(this.SetAccentOption));
            this.accentOption1.Tag = (int)RibbonThemeManager.WindowsColorKind.Light;
            InitItem(this.accentOption2, "buttonAccentDark", "Dark", new EventHandler(this.SetAccentOption));
            this.accentOption2.Tag = (int)RibbonThemeManager.WindowsColorKind.Dark;
            InitItem(this.accentOption3, "buttonAccentWindows", "Windows Accent Colour", new EventHandler(this.SetAccentOption));
            this.accentOption3.Tag = (int)RibbonThemeManager.WindowsColorKind.WindowsAccent;
            InitItem(this.accentCustomPicker, "buttonAccentCustom", "Custom...", null);
            this.accentCustomPicker.SelectedColorChanged += new EventHandler(this.SetCustomAccentColor);
            this.accentCustomPicker.ColorPreview += new ColorPreviewEventHandler(this.PreviewAccentColor);
            this.accentCustomPicker.PopupClose += new EventHandler(this.RevertAccentColor);
            this.recordsPrintButton.SubItems.AddRange(new BaseItem[] {
                this.accentOption0, this.accentOption1, this.accentOption2, this.accentOption3, this.accentCustomPicker });

            InitItem(this.recordsAddButton, "buttonPanelColor", "Card Panel Colour", null);
            this.recordsAddButton.PopupOpen += new PopupOpenEventHandler(this.UpdateBackgroundMenu);
            InitItem(this.backgroundOption0, "buttonPanelDefault", "Default", new EventHandler(this.SetBackgroundOption));
            this.backgroundOption0.Tag = (int)RibbonThemeManager.CardPanelColorKind.Default;
            InitItem(this.backgroundOption1, "buttonPanelLight", "Light", new EventHandler(this.SetBackgroundOption));
            this.backgroundOption1.Tag = (int)RibbonThemeManager.CardPanelColorKind.Light;
            InitItem(this.backgroundOption2, "buttonPanelMedium", "Medium", new EventHandler(this.SetBackgroundOption));
            this.backgroundOption2.Tag = (int)RibbonThemeManager.CardPanelColorKind.Medium;
            InitItem(this.backgroundOption3, "buttonPanelDark", "Dark", new EventHandler(this.SetBackgroundOption));
            this.backgroundOption3.Tag = (int)RibbonThemeManager.CardPanelColorKind.Dark;
            InitItem(this.backgroundCustomPicker, "buttonPanelCustom", "Custom...", null);
            this.backgroundCustomPicker.SelectedColorChanged += new EventHandler(this.SetCustomBackgroundColor);
            this.backgroundCustomPicker.ColorPreview += new ColorPreviewEventHandler(this.PreviewBackgroundColor);
            this.backgroundCustomPicker.PopupClose += new EventHandler(this.RevertBackgroundColor);
            this.recordsAddButton.SubItems.AddRange(new BaseItem[] {
                this.backgroundOption0, this.backgroundOption1, this.backgroundOption2, this.backgroundOption3, this.backgroundCustomPicker });

            this.recordsFontButton.SubItems.AddRange(new BaseItem[] {
                this.recordsAlignButton, this.recordsItalicButton, this.recordsUnderlineButton, this.recordsNextButton,
                this.recordsPrintButton, this.recordsAddButton });

            InitItem(this.supportButton, "buttonHelp", "Help", null);
            InitItem(this.helpButton, "buttonHelpTopics", "Help Topics", new EventHandler(this.OnHelpClick));
            InitItem(this.contextHelpButton, "buttonHelpCenter", "Help Center", new EventHandler(this.OnHelpClick2));
            InitItem(this.contextPropertiesButton, "buttonAbout", "About eWallet...", new EventHandler(this.OnLicenseClick));
            this.supportButton.SubItems.AddRange(new BaseItem[] { this.helpButton, this.contextHelpButton, this.contextPropertiesButton });

            //
            // Home tab: lock, security manager, templates; categories and cards; sync; the template
            // wallet's bar.
            //
            InitItem(this.detailsSaveButton, "buttonHomeLockWallet", "Lock Wallet", new EventHandler(this.OnCloseWalletClick2));
            InitItem(this.settingsButton, "securityManagerButton", "Security Manager", new EventHandler(this.OnSecurityManagerClick));
            InitItem(this.recordsRefreshButton, "buttonHomeTemplates", "Card Templates", new EventHandler(this.OnReopenWalletClick));
            InitBar(this.ribbonBarFile, "ribbonBarFile", "Wallet", this.detailsSaveButton, this.settingsButton, this.recordsRefreshButton);

            InitItem(this.backupButton, "buttonHomeNewCategory", "New Category", new EventHandler(this.OnRibbonTabClick));
            InitItem(this.recordsPrevButton, "buttonHomeNewCard", "New Card", new EventHandler(this.OnSyncButtonClick));
            InitItem(this.editCardItem, "buttonHomeEditCard", "Edit Card", new EventHandler(this._btnEdit_Click));
            InitItem(this.recordsLinkButton, "buttonHomeEditNotes", "Edit Notes", new EventHandler(this.btnCardNotes_Click));
            InitItem(this.importButton, "buttonDelete", "Delete", new EventHandler(this.OnWalletItemDoubleClick));
            InitItem(this.cutButton, "buttonHomeCut", "Cut", new EventHandler(this.OnToolbarActionClick));
            InitItem(this.contextRedoButton, "buttonHomeCopy", "Copy", new EventHandler(this.OnSecondaryToolbarActionClick));
            InitItem(this.pasteButton, "buttonHomePaste", "Paste", new EventHandler(this.OnPrimaryActionClick));
            this.cutButton.BeginGroup = true;
            InitBar(this.ribbonBarMisc, "ribbonBarMisc", "Cards", this.backupButton, this.recordsPrevButton, this.editCardItem,
                this.recordsLinkButton, this.importButton, this.cutButton, this.contextRedoButton, this.pasteButton);

            InitItem(this.searchButton, "buttonSyncNow", "Sync Now", new EventHandler(this.OnSyncNowClick));
            InitItem(this.treeExpandButton, "buttonSyncManager", "Sync Manager", new EventHandler(this.OnSyncManagerClick));
            InitItem(this.treeCollapseButton, "buttonSyncLog", "Sync Log", new EventHandler(this.OnOpenSyncLogClick));
            InitBar(this.ribbonBarSearch, "ribbonBarSearch", "Sync", this.searchButton, this.treeExpandButton, this.treeCollapseButton);

            InitItem(this.listPrintButton, "buttonNewTemplate", "New Template", new EventHandler(this.OnPanelSyncClick));
            InitItem(this.hiddenToggleButton, "buttonCloseTemplates", "Close Templates", new EventHandler(this.OnCloseWalletClick));
            InitBar(this.ribbonBar, "ribbonBarTemplates", "Card Templates", this.listPrintButton, this.hiddenToggleButton);
            this.ribbonBar.Visible = false;
            InitPanel(this.ribbonPanelMain, "ribbonPanelMain", this.ribbonBarFile, this.ribbonBarMisc, this.ribbonBarSearch, this.ribbonBar);

            //
            // Edit tab: clipboard and organizing.
            //
            InitItem(this.lockButton, "buttonPaste", "Paste", new EventHandler(this.OnPrimaryActionClick));
            InitItem(this.cardPropertiesItem, "buttonCut", "Cut", new EventHandler(this.OnRevertAndRefreshClick));
            InitItem(this.copyItem, "buttonCopy", "Copy", new EventHandler(this.OnSecondaryRefreshClick));
            InitBar(this.ribbonBarTools, "ribbonBarTools", "Clipboard", this.lockButton, this.cardPropertiesItem, this.copyItem);

            InitItem(this.tableButton, "buttonToolsNewCard", "New Card", new EventHandler(this.OnPanelSyncClick));
            InitItem(this.zoomButton, "buttonToolsNewCategory", "New Category", new EventHandler(this.OnRibbonTabClick));
            InitItem(this.fitButton, "buttonCreateShortcut", "Create Shortcut", new EventHandler(this.OnFillFieldsClick));
            InitItem(this.pictureButton, "buttonSaveAsTemplate", "Save as Template", new EventHandler(this.OnPanelRefreshClick));
            InitItem(this.deleteItem, "buttonToolsDelete", "Delete", new EventHandler(this.OnWalletItemDoubleClick));
            InitBar(this.ribbonBarView, "ribbonBarView", "Organize", this.tableButton, this.zoomButton, this.fitButton,
                this.pictureButton, this.deleteItem);
            InitPanel(this.ribbonPanelSecondary, "ribbonPanelSecondary", this.ribbonBarTools, this.ribbonBarView);

            //
            // Card tab: name, icon, colours, attachment, picture and layout, options.
            //
            InitItem(this.NameTextBox, "textBoxCardName", string.Empty, null);
            this.NameTextBox.TextChanged += (sender, e) => this.OnCardNameChanged(sender);
            InitItem(this.CardIconItem, "buttonCardIcon", "Icon", null);
            this.CardIconItem.PopupOpen += new PopupOpenEventHandler(this.OnCheckedItemRevealed);
            InitItem(this.CardIconGallery, "galleryCardIcon", string.Empty, null);
            this.CardIconItem.SubItems.Add(this.CardIconGallery);
            InitItem(this.listRefreshButton, "buttonCardDelete", "Delete Card", new EventHandler(this.OnRefreshClick2));
            InitBar(this.CardDetailsBar, "CardDetailsBar", "Card", this.NameTextBox, this.CardIconItem, this.listRefreshButton);

            InitItem(this.TextColorPicker, "buttonTextColor", "Text Colour", null);
            this.TextColorPicker.SelectedColorChanged += new EventHandler(this.OnTextColorChanged);
            InitItem(this.BackgroundColorPicker, "buttonBackgroundColor", "Background", null);
            this.BackgroundColorPicker.SelectedColorChanged += new EventHandler(this.OnBackgroundColorChanged);
            InitBar(this.AppearanceBar, "AppearanceBar", "Colours", this.TextColorPicker, this.BackgroundColorPicker);

            InitItem(this.listImportButton, "buttonCardAttach", "Attach File", new EventHandler(this.OnAuxiliaryActionClick));
            InitItem(this.updateButton, "buttonCardExtract", "Extract", new EventHandler(this.OnExtractAttachmentClick2));
            InitItem(this.aboutButton, "buttonCardRemoveAttachment", "Remove", new EventHandler(this.OnCustomActionClick));
            InitBar(this.CardBar, "CardBar", "Attachment", this.listImportButton, this.updateButton, this.aboutButton);

            InitItem(this.listExportButton, "buttonCardEmbedPicture", "Embed Picture", new EventHandler(this.OnAttachmentItemsRefreshed));
            InitItem(this.listFilterButton, "buttonCardLinkPicture", "Link Picture", new EventHandler(this.OnAttachmentMenuOpening));
            InitItem(this.exportPrintButton, "buttonCardRemovePicture", "Remove Picture", new EventHandler(this.OnDeleteAttachmentClick));
            InitItem(this.italicToggle, "buttonImagePosition", "Picture Position", null);
            InitItem(this.ImagePositionNoneItem, "buttonImagePositionNone", "None", null);
            InitItem(this.ImagePositionLeftItem, "buttonImagePositionLeft", "Left", null);
            InitItem(this.ImagePositionTopItem, "buttonImagePositionTop", "Top", null);
            InitItem(this.ImagePositionRightItem, "buttonImagePositionRight", "Right", null);
            InitItem(this.ImagePositionBottomItem, "buttonImagePositionBottom", "Bottom", null);
            InitItem(this.ImagePositionOverlayItem, "buttonImagePositionOverlay", "Overlay", null);
            InitOptionGroup("ImagePosition", new EventHandler(this.OnImagePositionChanged), this.ImagePositionNoneItem, this.ImagePositionLeftItem,
                this.ImagePositionTopItem, this.ImagePositionRightItem, this.ImagePositionBottomItem, this.ImagePositionOverlayItem);
            this.italicToggle.SubItems.AddRange(new BaseItem[] {
                this.ImagePositionNoneItem, this.ImagePositionLeftItem, this.ImagePositionTopItem, this.ImagePositionRightItem,
                this.ImagePositionBottomItem, this.ImagePositionOverlayItem });
            InitItem(this.ScalingOptionsItem, "buttonScaling", "Scaling", null);
            InitItem(this.ScaleNoneItem, "buttonScaleNone", "No Scaling", null);
            InitItem(this.ScaleHalfItem, "buttonScaleZoom", "Zoom", null);
            InitItem(this.ScaleQuarterItem, "buttonScaleThumbnails", "Thumbnails", null);
            InitOptionGroup("Scaling", new EventHandler(this.OnCardDownScalingChanged), this.ScaleNoneItem, this.ScaleHalfItem, this.ScaleQuarterItem);
            this.ScalingOptionsItem.SubItems.AddRange(new BaseItem[] { this.ScaleNoneItem, this.ScaleHalfItem, this.ScaleQuarterItem });
            InitItem(this.StyleButton, "buttonCardStyle", "Style", null);
            InitItem(this.LegacyAppearanceItem, "buttonStyleLegacy", "Legacy", null);
            InitItem(this.StandardAppearanceItem, "buttonStyleStandard", "Standard", null);
            InitOptionGroup("Appearance", new EventHandler(this.OnCardAppearanceChanged), this.LegacyAppearanceItem, this.StandardAppearanceItem);
            this.StyleButton.SubItems.AddRange(new BaseItem[] { this.LegacyAppearanceItem, this.StandardAppearanceItem });
            InitBar(this.DesignBar, "DesignBar", "Picture", this.listExportButton, this.listFilterButton, this.exportPrintButton,
                this.italicToggle, this.ScalingOptionsItem, this.StyleButton);

            InitItem(this.ListViewItem, "buttonViewList", "List", null);
            InitItem(this.GridViewItem, "buttonViewGrid", "Grid", null);
            InitOptionGroup("ViewKind", null, this.ListViewItem, this.GridViewItem);
            this.ListViewItem.Click += new EventHandler(this.OnViewKindChecked);
            this.GridViewItem.Click += new EventHandler(this.OnViewKindToggled);
            InitItem(this.HiddenFieldsItem, "buttonHiddenFields", "Hidden Fields", null);
            InitItem(this.ShowFieldsItem, "buttonShowHiddenFields", "Show", null);
            InitItem(this.CollapseFieldsItem, "buttonHideHiddenFields", "Hide", null);
            InitItem(this.RememberFieldsStateItem, "buttonRememberHiddenFields", "Remember Last State", null);
            InitOptionGroup("HiddenFields", null, this.ShowFieldsItem, this.CollapseFieldsItem, this.RememberFieldsStateItem);
            this.ShowFieldsItem.Click += new EventHandler(this.OnHiddenFieldsShown);
            this.CollapseFieldsItem.Click += new EventHandler(this.OnHiddenFieldsHidden);
            this.RememberFieldsStateItem.Click += new EventHandler(this.OnHiddenFieldsStateRemembered);
            this.HiddenFieldsItem.SubItems.AddRange(new BaseItem[] { this.ShowFieldsItem, this.CollapseFieldsItem, this.RememberFieldsStateItem });
            InitItem(this.CornerShapeItem, "buttonCorners", "Corners", null);
            InitItem(this.RoundedCornerItem, "buttonCornersRounded", "Rounded", null);
            InitItem(this.SquareCornerItem, "buttonCornersSquare", "Square", null);
            InitOptionGroup("Corners", null, this.RoundedCornerItem, this.SquareCornerItem);
            this.RoundedCornerItem.Click += new EventHandler(this.OnCornerShapeRoundToggled);
            this.SquareCornerItem.Click += new EventHandler(this.OnCornerShapeSquareToggled);
            this.CornerShapeItem.SubItems.AddRange(new BaseItem[] { this.RoundedCornerItem, this.SquareCornerItem });
            InitItem(this.BorderItem, "checkBoxBorder", "Border", null);
            this.BorderItem.CheckedChanged += new EventHandler(this.OnBorderToggled);
            InitItem(this.GradientItem, "checkBoxGradient", "Gradient", null);
            this.GradientItem.CheckedChanged += new EventHandler(this.OnGradientToggled);
            InitItem(this.IconItem, "checkBoxIcon", "Icon", null);
            this.IconItem.CheckedChanged += new EventHandler(this.OnIconVisibilityToggled);
            InitBar(this.CardOptionsBar, "CardOptionsBar", "Options", this.ListViewItem, this.GridViewItem, this.HiddenFieldsItem,
                this.CornerShapeItem, this.BorderItem, this.GradientItem, this.IconItem);
            InitPanel(this.ribbonPanelAux, "ribbonPanelAux", this.CardDetailsBar, this.AppearanceBar, this.CardBar, this.DesignBar, this.CardOptionsBar);

            //
            // Category tab: name, icon and default card type.
            //
            InitItem(this.CategoryNameTextBox, "textBoxCategoryName", string.Empty, null);
            this.CategoryNameTextBox.TextChanged += (sender, e) => this.OnCategoryNameChanged(sender);
            InitItem(this.CategoryIconItem, "buttonCategoryIcon", "Icon", null);
            this.CategoryIconItem.PopupOpen += new PopupOpenEventHandler(this.EnsureCheckedCardIconVisible);
            InitItem(this.CategoryIconGallery, "galleryCategoryIcon", string.Empty, null);
            this.CategoryIconItem.SubItems.Add(this.CategoryIconGallery);
            InitItem(this.DefaultCardIconItem, "buttonDefaultCardType", "Default Card Type", null);
            this.DefaultCardIconItem.PopupOpen += new PopupOpenEventHandler(this.EnsureCheckedDefaultCardTypeVisible);
            InitItem(this.DefaultCardTypeGallery, "galleryDefaultCardType", string.Empty, null);
            this.DefaultCardIconItem.SubItems.Add(this.DefaultCardTypeGallery);
            InitBar(this.CategoryBar, "CategoryBar", "Category", this.CategoryNameTextBox, this.CategoryIconItem, this.DefaultCardIconItem);
            InitPanel(this.viewPanel, "viewPanel", this.CategoryBar);

            //
            // Picture Card tab: name, icon, picture and attachment.
            //
            InitItem(this.nameTextBox, "textBoxPictureCardName", string.Empty, null);
            this.nameTextBox.TextChanged += (sender, e) => this.ApplyCardNameChange(sender);
            InitBar(this.cardInfoBar, "cardInfoBar", "Card", this.nameTextBox);
            InitItem(this.cardIconItem, "buttonPictureCardIcon", "Icon", null);
            this.cardIconItem.PopupOpen += new PopupOpenEventHandler(this.EnsureCheckedIconVisible);
            InitItem(this.accountIconGallery, "galleryPictureCardIcon", string.Empty, null);
            this.cardIconItem.SubItems.Add(this.accountIconGallery);
            InitBar(this.cardIconBar, "cardIconBar", "Icon", this.cardIconItem);
            InitItem(this.contextArchiveButton, "buttonPictureEmbed", "Embed Picture", new EventHandler(this.SaveNotesAndRunOperation));
            InitItem(this.contextFavoriteButton, "buttonPictureLink", "Link Picture", new EventHandler(this.SaveNotesAndRunAction));
            InitItem(this.contextSaveAsButton, "buttonPictureAttach", "Attach File", new EventHandler(this.SaveNotesAndRunCommand));
            InitItem(this.tutorialButton, "buttonPictureExtract", "Extract", new EventHandler(this.OnExtractAttachmentClick3));
            InitItem(this.feedbackButton, "buttonPictureRemove", "Remove", new EventHandler(this.OnAttachmentAction));
            InitBar(this.cardNotesBar, "cardNotesBar", "Picture and Attachment", this.contextArchiveButton, this.contextFavoriteButton,
                this.contextSaveAsButton, this.tutorialButton, this.feedbackButton);
            InitPanel(this.ribbonPanel, "ribbonPanel", this.cardInfoBar, this.cardIconBar, this.cardNotesBar);
            this.ribbonPanel.VisibleChanged += new EventHandler(this.SaveNotesIfVisible);

            //
            // Note Card tab: name, icon, font size, password and attachment.
            //
            InitItem(this.accountSearchBox, "textBoxNoteCardName", string.Empty, null);
            this.accountSearchBox.TextChanged += (sender, e) => this.OnCardNameChanged2(sender);
            InitItem(this.accountAddButton, "buttonNoteCardIcon", "Icon", null);
            this.accountAddButton.PopupOpen += new PopupOpenEventHandler(this.OnIconMenuOpening);
            InitItem(this.accountColorGallery, "galleryNoteCardIcon", string.Empty, null);
            this.accountAddButton.SubItems.Add(this.accountColorGallery);
            InitBar(this.ribbonBarAccounts, "ribbonBarAccounts", "Card", this.accountSearchBox, this.accountAddButton);
            InitItem(this.accountMergeButton, "buttonNoteFontSmall", "Small Font", new EventHandler(this.OnSmallNoteFontClick));
            InitItem(this.accountSplitButton, "buttonNoteFontLarge", "Large Font", new EventHandler(this.ApplyCardFontSizeClick));
            InitOptionGroup("NoteFont", null, this.accountMergeButton, this.accountSplitButton);
            InitBar(this.ribbonBarAccountsTools, "ribbonBarAccountsTools", "Font", this.accountMergeButton, this.accountSplitButton);
            InitItem(this.accountDeleteButton, "buttonNoteGeneratePassword", "Generate Password", new EventHandler(this.OnGeneratePasswordForNotesClick));
            InitItem(this.accountEditButton, "buttonNoteAttach", "Attach File", new EventHandler(this.OnNotesSaveClick));
            InitItem(this.accountExportButton, "buttonNoteExtract", "Extract", new EventHandler(this.OnExtractAttachmentClick4));
            InitItem(this.accountImportButton, "buttonNoteRemove", "Remove", new EventHandler(this.OnOpenAttachmentClick));
            InitBar(this.ribbonBarAccountsView, "ribbonBarAccountsView", "Notes", this.accountDeleteButton, this.accountEditButton,
                this.accountExportButton, this.accountImportButton);
            InitPanel(this.ribbonPanelAccounts, "ribbonPanelAccounts", this.ribbonBarAccounts, this.ribbonBarAccountsTools, this.ribbonBarAccountsView);
            this.ribbonPanelAccounts.VisibleChanged += new EventHandler(this.OnNoteEditorLeave);

            //
            // Edit Fields tab: label and type of the selected field, generated password, done.
            //
            InitItem(this.dashboardSearchBox, "textBoxFieldLabel", string.Empty, null);
            this.dashboardSearchBox.TextChanged += (sender, e) => this.OnFieldLabelChanged(sender);
            InitItem(this.dashboardAddButton, "buttonResetFieldLabel", "Reset Label", new EventHandler(this.OnResetFieldLabelClick));
            InitItem(this.dashboardRefreshButton, "buttonFieldType", "Field Type", null);
            InitItem(this.dashboardCopyButton, "buttonFieldTypeText", "Text", new EventHandler(this.OnSetFieldType0Click));
            InitItem(this.dashboardSortButton, "buttonFieldTypePhone", "Phone Number", new EventHandler(this.OnSetFieldType1Click));
            InitItem(this.dashboardSelectAllButton, "buttonFieldTypeEmail", "E-mail Address", new EventHandler(this.OnSetFieldType2Click));
            InitItem(this.dashboardFilterButton, "buttonFieldTypeAddress", "Address", new EventHandler(this.OnSetFieldType3Click));
            InitItem(this.dashboardMoveButton, "buttonFieldTypeNumber", "Number", new EventHandler(this.OnSetFieldType4Click));
            InitItem(this.dashboardExportButton, "buttonFieldTypeUrl", "Web Address", new EventHandler(this.OnSetFieldType7Click));
            InitItem(this.dashboardDeleteButton, "buttonFieldTypeUserName", "User Name", new EventHandler(this.OnSetFieldType8Click));
            InitItem(this.dashboardEditButton, "buttonFieldTypePassword", "Password", new EventHandler(this.OnSetFieldType9Click));
            InitItem(this.dashboardGroupButton, "buttonFieldTypePin", "PIN", new EventHandler(this.OnSetFieldType10Click));
            InitItem(this.dashboardPrintButton, "buttonFieldTypeDate", "Date", new EventHandler(this.OnSetFieldType11Click));
            this.dashboardRefreshButton.SubItems.AddRange(new BaseItem[] {
                this.dashboardCopyButton, this.dashboardSortButton, this.dashboardSelectAllButton, this.dashboardFilterButton,
                this.dashboardMoveButton, this.dashboardExportButton, this.dashboardDeleteButton, this.dashboardEditButton,
                this.dashboardGroupButton, this.dashboardPrintButton });
            InitBar(this.ribbonBarDashboard, "ribbonBarDashboard", "Field", this.dashboardSearchBox, this.dashboardAddButton, this.dashboardRefreshButton);
            InitItem(this.detailsEditButton, "buttonGeneratePassword", "Generate Password", new EventHandler(this.OnGeneratePasswordIntoField));
            InitItem(this.detailsPasteButton, "buttonDoneEditing", "Done", new EventHandler(this.OnOpenCardsClick));
            InitBar(this.ribbonBarDetails, "ribbonBarDetails", "Tools", this.detailsEditButton, this.detailsPasteButton);
            InitPanel(this.ribbonPanelHome, "ribbonPanelHome", this.ribbonBarDashboard, this.ribbonBarDetails);

            //
            // Tabs and tab groups; selecting a tab (or clicking the selected one) loads its controls.
            //
            this.CardsGroup.GroupTitle = "Card Tools";
            this.CategoryGroup.GroupTitle = "Category Tools";
            this.DesignGroup.GroupTitle = "Picture Card Tools";
            this.ReportsGroup.GroupTitle = "Note Card Tools";
            this.AdvancedGroup.GroupTitle = "Edit Tools";
            InitTab(this.HomeTab, "HomeTab", "Home", this.ribbonPanelMain, null, new EventHandler(this.OnRefreshLayoutClick));
            InitTab(this.ToolsTab, "ToolsTab", "Edit", this.ribbonPanelSecondary, null, new EventHandler(this.OnCardPanelVisibilityClick));
            InitTab(this.CardsTab, "CardsTab", "Card", this.ribbonPanelAux, this.CardsGroup, new EventHandler(this.OnCardListRefreshClick));
            InitTab(this.CategoriesTab, "CategoriesTab", "Category", this.viewPanel, this.CategoryGroup, new EventHandler(this.OnSelectedItemChanged));
            InitTab(this.DesignTab, "DesignTab", "Picture Card", this.ribbonPanel, this.DesignGroup, new EventHandler(this.HandleSelectionChanged));
            InitTab(this.ReportsTab, "ReportsTab", "Note Card", this.ribbonPanelAccounts, this.ReportsGroup, new EventHandler(this.OnLoadSelectedCard));
            InitTab(this.AdvancedTab, "AdvancedTab", "Edit Fields", this.ribbonPanelHome, this.AdvancedGroup, new EventHandler(this.OnFieldTabShown));
            // The contextual tabs show once a card or category is shown (UpdateRibbonGroupVisibility).
            this.CardsGroup.Visible = false;
            this.CategoryGroup.Visible = false;
            this.DesignGroup.Visible = false;
            this.ReportsGroup.Visible = false;
            this.AdvancedTab.Visible = false;

            //
            // ribbonControl
            //
            this.ribbonControl.Name = "ribbonControl";
            this.ribbonControl.Dock = DockStyle.Top;
            this.ribbonControl.Size = new Size(1000, 150);
            this.ribbonControl.Controls.Add(this.ribbonPanelMain);
            this.ribbonControl.Controls.Add(this.ribbonPanelSecondary);
            this.ribbonControl.Controls.Add(this.ribbonPanelAux);
            this.ribbonControl.Controls.Add(this.viewPanel);
            this.ribbonControl.Controls.Add(this.ribbonPanel);
            this.ribbonControl.Controls.Add(this.ribbonPanelAccounts);
            this.ribbonControl.Controls.Add(this.ribbonPanelHome);
            this.ribbonControl.QuickToolbarItems.Add(this.qatCustomizeItem);
            this.ribbonControl.Items.AddRange(new BaseItem[] {
                this.startButton, this.HomeTab, this.ToolsTab, this.CardsTab, this.CategoriesTab, this.DesignTab,
                this.ReportsTab, this.AdvancedTab, this.recordsFontButton, this.supportButton });
            this.ribbonControl.SelectedRibbonTabItem = this.HomeTab;
            this.ribbonControl.SelectedRibbonTabChanged += new EventHandler(this.OnEditItemsUpdating);
            this.ribbonControl.ExpandedChanged += new EventHandler(this.SaveRibbonState);
            this.ribbonControl.DoubleClick += new EventHandler(this.ribbonControl_TitlebarAreaClicked);

            //
            // Context menus: search results (card and shortcut), template list, card and notes in the
            // card panel, recent wallets of the open-wallet page.
            //
            InitItem(this.cardMenuItem, "cardContextMenu", "Card", null);
            this.cardMenuItem.PopupOpen += new PopupOpenEventHandler(this.OnContextMenuOpening);
            InitItem(this.contextEditButton, "contextEditCard", "Edit", new EventHandler(this.OnEditSelectedCardClick));
            InitItem(this.contextNewButton, "contextNewCard", "New Card...", new EventHandler(this.OnNewItemClick2));
            InitItem(this.contextSortButton, "contextRenameCard", "Rename", new EventHandler(this.OnEditNodeClick));
            InitItem(this.contextSettingsButton, "contextCutCard", "Cut", new EventHandler(this.OnMoveItemClick));
            InitItem(this.contextCopyButton, "contextCopyCard", "Copy", new EventHandler(this.OnCopyItemClick));
            InitItem(this.contextSaveButton, "contextCreateShortcut", "Create Shortcut", new EventHandler(this.OnShortcutItemClick));
            InitItem(this.contextViewButton, "contextDeleteCard", "Delete", new EventHandler(this.OnDeleteItemClick));
            this.cardMenuItem.SubItems.AddRange(new BaseItem[] {
                this.contextEditButton, this.contextNewButton, this.contextSortButton, this.contextSettingsButton,
                this.contextCopyButton, this.contextSaveButton, this.contextViewButton });
            InitItem(this.contextShareButton, "shortcutContextMenu", "Shortcut", null);
            InitItem(this.contextOpenButton, "contextEditSource", "Edit Source Card", new EventHandler(this.OnEditSelectedCardClick));
            InitItem(this.contextDuplicateButton, "contextCopyShortcut", "Copy", new EventHandler(this.OnSecondaryToolbarActionClick));
            InitItem(this.contextDeleteButton, "contextDeleteShortcut", "Delete", new EventHandler(this.OnDeleteItemClick));
            this.contextShareButton.SubItems.AddRange(new BaseItem[] { this.contextOpenButton, this.contextDuplicateButton, this.contextDeleteButton });
            InitItem(this.contextMenuButton, "templateContextMenu", "Template", null);
            InitItem(this.listEditButton, "contextEditTemplate", "Edit", new EventHandler(this.OnEditCardClick));
            InitItem(this.listSortButton, "contextRenameTemplate", "Rename", new EventHandler(this.OnRenameItemClick));
            InitItem(this.listMoveUpButton, "contextCutTemplate", "Cut", new EventHandler(this.OnNewItemClick));
            InitItem(this.listMoveDownButton, "contextCopyTemplate", "Copy", new EventHandler(this.OnRibbonActionTwoClick));
            InitItem(this.listRemoveButton, "contextDeleteTemplate", "Delete", new EventHandler(this.OnDeleteClick));
            this.contextMenuButton.SubItems.AddRange(new BaseItem[] {
                this.listEditButton, this.listSortButton, this.listMoveUpButton, this.listMoveDownButton, this.listRemoveButton });
            InitItem(this.detailsCopyButton, "cardFieldContextMenu", "Field", null);
            InitItem(this.contextTagButton, "buttonCopyField", "Copy", new EventHandler(this.OnCopyTagClick));
            InitItem(this.contextAttachButton, "buttonExtractAttachment", "Extract Attachment...", new EventHandler(this.OnExtractAttachmentClick));
            this.detailsCopyButton.SubItems.AddRange(new BaseItem[] { this.contextTagButton, this.contextAttachButton });
            InitItem(this.listClearButton, "templateFieldContextMenu", "Field", null);
            InitItem(this.contextLinkButton, "buttonCopyTemplateCardField", "Copy", new EventHandler(this.OnCopyPathClick));
            this.listClearButton.SubItems.Add(this.contextLinkButton);
            InitItem(this.recordsBoldButton, "notesContextMenu", "Notes", null);
            InitItem(this.contextNoteButton, "buttonCopyText", "Copy", new EventHandler(this.OnCopySelectedTextClick));
            InitItem(this.contextSelectAllButton, "buttonSelectAllText", "Select All", new EventHandler(this.OnSelectAllClick));
            this.recordsBoldButton.SubItems.AddRange(new BaseItem[] { this.contextNoteButton, this.contextSelectAllButton });
            this.itemContextMenu.Name = "itemContextMenu";
            this.itemContextMenu.Items.AddRange(new BaseItem[] {
                this.cardMenuItem, this.contextShareButton, this.contextMenuButton, this.detailsCopyButton, this.listClearButton, this.recordsBoldButton });
            this.detailsContextMenu.Name = "detailsContextMenu";
            InitItem(this.searchContextCopyButton, "recentWalletContextMenu", "Recent Wallet", null);
            this.searchContextCopyButton.PopupOpen += new PopupOpenEventHandler(this.UpdateSelectionMenuState);
            InitItem(this.searchContextPasteButton, "contextRemoveRecentWallet", "Remove from List", new EventHandler(this.OnRemoveRecentWalletClicked));
            this.searchContextCopyButton.SubItems.Add(this.searchContextPasteButton);
            this.contextMenuBar.Name = "contextMenuBar";
            this.contextMenuBar.Items.Add(this.searchContextCopyButton);

            //
            // Status bar: sync status, reset-card reminder, trial days, registration.
            //
            InitItem(this.detailsStatusItem, "syncStatusLabelItem", string.Empty, new EventHandler(this.SyncStatusLabelItem_Click));
            InitItem(this.detailsInfoItem, "resetNotifyLabelItem", string.Empty, new EventHandler(this.ResetNotifyLabelItem_Click));
            InitItem(this.toolbarStatusItem, "trialLabelItem", string.Empty, null);
            InitItem(this.toolbarInfoItem, "regLabelItem", "Register...", new EventHandler(this.RegLabelItem_Click));
            this.navigationBar.Name = "statusBar";
            this.navigationBar.Dock = DockStyle.Bottom;
            this.navigationBar.Height = 25;
            this.navigationBar.Items.AddRange(new BaseItem[] {
                this.detailsStatusItem, this.detailsInfoItem, this.toolbarStatusItem, this.toolbarInfoItem });

            //
            // Navigation pane: the wallet (search box; wallet tree or template list; search results)
            // and the recently viewed cards.
            //
            this.searchTextBox.Name = "searchTextBox";
            this.searchTextBox.Dock = DockStyle.Top;
            this.searchTextBox.PreventEnterBeep = true;
            this.searchTextBox.ButtonCustom2.Visible = true;
            this.searchTextBox.TextChanged += new EventHandler(this.OnRefreshClick);
            this.searchTextBox.ButtonCustomClick += new EventHandler(this.OnClearSearchClick);
            this.searchTextBox.ButtonCustom2Click += new EventHandler(this.OnRefreshClick);
            this.searchTextBox.KeyPress += new KeyPressEventHandler(this.OnSearchBoxKeyPress);

            this.cardTree2.Name = "cardTree2";
            this.cardTree2.Dock = DockStyle.Fill;
            this.cardTree2.AfterNodeSelect += new DevComponents.AdvTree.AdvTreeNodeEventHandler(this.OnWalletTreeNodeSelected);
            this.cardTree2.BeforeExpand += new DevComponents.AdvTree.AdvTreeNodeCancelEventHandler(this.OnWalletTreeBeforeExpand);
            this.cardTree2.NodeDragFeedback += new DevComponents.AdvTree.TreeDragDropEventHandler(this.SelectDraggedNode);
            this.generalTabPanel.Name = "generalTabPanel";
            this.generalTabPanel.Controls.Add(this.cardTree2);
            this.generalTabPanel.TabItem = this.cardsTab;
            InitItem(this.cardsTab, "cardsTab", "Cards", null);
            this.cardsTab.AttachedControl = this.generalTabPanel;

            this.itemsListView.Name = "itemsListView";
            this.itemsListView.Dock = DockStyle.Fill;
            this.itemsListView.View = View.LargeIcon;
            this.itemsListView.LabelEdit = true;
            this.itemsListView.MultiSelect = false;
            this.itemsListView.HideSelection = false;
            this.itemsListView.Sorting = SortOrder.Ascending;
            this.itemsListView.SelectedIndexChanged += new EventHandler(this.CardSelectionChanged);
            this.itemsListView.KeyDown += new KeyEventHandler(this.OnCardListKeyDown);
            this.itemsListView.MouseDown += new MouseEventHandler(this.OnCardListMouseDown);
            this.itemsListView.MouseDoubleClick += new MouseEventHandler(this.OnCardListDoubleClick);
            this.itemsListView.AfterLabelEdit += new LabelEditEventHandler(this.OnCardListAfterLabelEdit);
            this.notificationsTabPanel.Name = "notificationsTabPanel";
            this.notificationsTabPanel.Controls.Add(this.itemsListView);
            this.notificationsTabPanel.TabItem = this.notificationsTabItem;
            InitItem(this.notificationsTabItem, "templatesTab", "Templates", null);
            this.notificationsTabItem.AttachedControl = this.notificationsTabPanel;

            this.mainTabControl2.Name = "mainTabControl2";
            this.mainTabControl2.Dock = DockStyle.Fill;
            this.mainTabControl2.Controls.Add(this.generalTabPanel);
            this.mainTabControl2.Controls.Add(this.notificationsTabPanel);
            this.mainTabControl2.Tabs.AddRange(new BaseItem[] { this.cardsTab, this.notificationsTabItem });

            this.cardTree.Name = "cardTree";
            this.cardTree.Dock = DockStyle.Fill;
            this.cardTree.AfterNodeSelect += new DevComponents.AdvTree.AdvTreeNodeEventHandler(this.OnTreeAction);
            this.cardTree.BeforeCellEditComplete += new DevComponents.AdvTree.CellEditEventHandler(this.OnCellEditing);
            this.cardTree.KeyDown += new KeyEventHandler(this.OnTreeKeyDown);
            this.cardTree.MouseDown += new MouseEventHandler(this.OnTreeMouseDown);
            this.cardTree.Resize += new EventHandler(this.OnTreeResize);
            this.cardTree.ControlAdded += new ControlEventHandler(this.ResizeColumnOnControlAdded);
            this.cardTree.ControlRemoved += new ControlEventHandler(this.ResizeColumnOnControlAddedSimple);
            this.mainTabPanel.Name = "mainTabPanel";
            this.mainTabPanel.Controls.Add(this.cardTree);
            this.mainTabPanel.TabItem = this.advancedTabItem;
            InitItem(this.advancedTabItem, "searchResultsTab", "Search Results", null);
            this.advancedTabItem.AttachedControl = this.mainTabPanel;
            this.sideTabPanel.Name = "sideTabPanel";
            this.sideTabPanel.Controls.Add(this.mainTabControl2);
            this.sideTabPanel.TabItem = this.emptyTab;
            InitItem(this.emptyTab, "walletTab", "Wallet", null);
            this.emptyTab.AttachedControl = this.sideTabPanel;
            this.mainTabControl.Name = "mainTabControl";
            this.mainTabControl.Dock = DockStyle.Fill;
            this.mainTabControl.Controls.Add(this.sideTabPanel);
            this.mainTabControl.Controls.Add(this.mainTabPanel);
            this.mainTabControl.Tabs.AddRange(new BaseItem[] { this.emptyTab, this.advancedTabItem });

            this.navigationPanePanel.Name = "navigationPanePanel";
            this.navigationPanePanel.Controls.Add(this.mainTabControl);
            this.navigationPanePanel.Controls.Add(this.searchTextBox);
            this.navigationPanePanel.ParentItem = this.navigationButton;
            InitItem(this.navigationButton, "navigationButton", "Wallet", new EventHandler(this.OnSearchBoxActivated));

            this.cardTree3.Name = "cardTree3";
            this.cardTree3.Dock = DockStyle.Fill;
            this.cardTree3.AfterNodeSelect += new DevComponents.AdvTree.AdvTreeNodeEventHandler(this.SelectedNodeChanged);
            this.cardTree3.Resize += new EventHandler(this.OnCardTreeResize);
            this.cardTree3.ControlAdded += new ControlEventHandler(this.OnCardTreeControlAdded);
            this.cardTree3.ControlRemoved += new ControlEventHandler(this.OnCardTreeControlRemoved);
            this.secondaryNavPanel.Name = "secondaryNavPanel";
            this.secondaryNavPanel.Controls.Add(this.cardTree3);
            this.secondaryNavPanel.ParentItem = this.navRefreshButton;
            InitItem(this.navRefreshButton, "recentCardsButton", "Recently Viewed", new EventHandler(this.HandleCardTreeRefresh));

            this.navigationPane.Name = "navigationPane";
            this.navigationPane.Dock = DockStyle.Left;
            this.navigationPane.Width = 260;
            this.navigationPane.Controls.Add(this.navigationPanePanel);
            this.navigationPane.Controls.Add(this.secondaryNavPanel);
            this.navigationPane.Items.AddRange(new BaseItem[] { this.navigationButton, this.navRefreshButton });

            this.navigationSplitter.Name = "navigationSplitter";
            this.navigationSplitter.Dock = DockStyle.Left;
            this.navigationSplitter.ExpandableControl = this.navigationPane;

            //
            // Wallet information.
            //
            this.statusLabelX.Name = "statusLabelX";
            this.statusLabelX.Dock = DockStyle.Top;
            this.statusLabelX.Height = 40;
            this.statusLabelX.Font = new Font("Segoe UI", 14f);
            this.itemsGrid.Name = "itemsGrid";
            this.itemsGrid.Dock = DockStyle.Fill;
            this.itemsGrid.Resize += new EventHandler(this.OnWalletInfoGridResize);
            this.statusPanel.Name = "statusPanel";
            this.statusPanel.Dock = DockStyle.Fill;
            this.statusPanel.Visible = false;
            this.statusPanel.Controls.Add(this.itemsGrid);
            this.statusPanel.Controls.Add(this.statusLabelX);

            //
            // Category information.
            //
            this.footerIconPicture.Name = "footerIconPicture";
            this.footerIconPicture.Location = new Point(4, 4);
            this.footerIconPicture.Size = new Size(32, 32);
            this.categoryTitleLabel.Name = "categoryTitleLabel";
            this.categoryTitleLabel.Dock = DockStyle.Top;
            this.categoryTitleLabel.Height = 40;
            this.categoryTitleLabel.PaddingLeft = 42;
            this.categoryTitleLabel.Font = new Font("Segoe UI", 14f);
            this.categoryInfoGrid.Name = "categoryInfoGrid";
            this.categoryInfoGrid.Dock = DockStyle.Fill;
            this.categoryInfoGrid.Resize += new EventHandler(this.OnCategoryInfoGridResize);
            this.categoryPanel.Name = "categoryPanel";
            this.categoryPanel.Dock = DockStyle.Fill;
            this.categoryPanel.Visible = false;
            this.categoryPanel.Controls.Add(this.footerIconPicture);
            this.categoryPanel.Controls.Add(this.categoryInfoGrid);
            this.categoryPanel.Controls.Add(this.categoryTitleLabel);
            foreach (NoSelectionDataGridViewX grid in new NoSelectionDataGridViewX[] { this.itemsGrid, this.categoryInfoGrid })
            {
                grid.AllowUserToAddRows = false;
                grid.AllowUserToDeleteRows = false;
                grid.ReadOnly = true;
                grid.RowHeadersVisible = false;
                grid.ColumnHeadersVisible = false;
                grid.BackgroundColor = Color.White;
                grid.BorderStyle = BorderStyle.None;
            }

            //
            // Open-wallet page: the recent wallets, Open, New Wallet, Browse and the cloud wallet link.
            //
            this.detailGridLabel.Name = "detailGridLabel";
            this.detailGridLabel.Text = "Recently used wallets";
            this.detailGridLabel.Location = new Point(12, 12);
            this.detailGridLabel.Size = new Size(400, 24);
            this.nameColumn.Name = "Wallet";
            this.nameColumn.HeaderText = "Wallet";
            this.valueColumn.Name = "Folder";
            this.valueColumn.HeaderText = "Folder";
            this.detailGrid.Name = "detailGrid";
            this.detailGrid.Location = new Point(12, 40);
            this.detailGrid.Size = new Size(500, 360);
            this.detailGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.detailGrid.PrimaryGrid.Columns.Add(this.nameColumn);
            this.detailGrid.PrimaryGrid.Columns.Add(this.valueColumn);
            this.detailGrid.PrimaryGrid.AllowEdit = false;
            this.detailGrid.PrimaryGrid.SelectionGranularity = DevComponents.DotNetBar.SuperGrid.SelectionGranularity.Row;
            this.detailGrid.PrimaryGrid.ShowRowHeaders = false;
            this.detailGrid.PrimaryGrid.NoRowsText = "No recently used wallets";
            this.detailGrid.RowDoubleClick += new EventHandler<DevComponents.DotNetBar.SuperGrid.GridRowDoubleClickEventArgs>(this.OnWalletGridRowDoubleClick);
            this.detailGrid.SelectionChanged += new EventHandler<DevComponents.DotNetBar.SuperGrid.GridEventArgs>(this.OnWalletGridSelectionChanged);
            this.detailGrid.MouseDown += new MouseEventHandler(this.OnWalletGridMouseDown);
            this.detailGrid.KeyDown += new KeyEventHandler(this.OnWalletGridKeyDown);
            this.detailsCancelButton.Name = "openButton";
            this.detailsCancelButton.Text = "Open";
            this.detailsCancelButton.Location = new Point(530, 40);
            this.detailsCancelButton.Size = new Size(130, 28);
            this.detailsCancelButton.Click += new EventHandler(this.OnOpenClicked);
            this.detailsCancelButton.SizeChanged += new EventHandler(this.LayoutButtons);
            this.detailsOkButton.Name = "newWalletButton";
            this.detailsOkButton.Text = "New Wallet...";
            this.detailsOkButton.Location = new Point(530, 74);
            this.detailsOkButton.Size = new Size(130, 28);
            this.detailsOkButton.Click += new EventHandler(this.OnNewWalletClicked);
            this.detailsOkButton.SizeChanged += new EventHandler(this.LayoutLastButton);
            this.detailsBrowseButton.Name = "browseButton";
            this.detailsBrowseButton.Text = "Browse...";
            this.detailsBrowseButton.Location = new Point(530, 108);
            this.detailsBrowseButton.Size = new Size(130, 28);
            this.detailsBrowseButton.Click += new EventHandler(this.BrowseForWallet);
            foreach (ButtonX button in new ButtonX[] { this.detailsCancelButton, this.detailsOkButton, this.detailsBrowseButton })
            {
                button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                button.Margin = new Padding(3, 6, 3, 0);
            }
            this.detailsLabel.Name = "cloudWalletLabel";
            this.detailsLabel.Text = "<a href=\"cloudwallet\">Where is my cloud wallet?</a>";
            this.detailsLabel.Location = new Point(12, 410);
            this.detailsLabel.Size = new Size(400, 24);
            this.detailsLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.detailsLabel.MarkupLinkClick += new MarkupLinkClickEventHandler(this.OnCloudInfoLinkClicked);
            this.detailsPanel.Name = "detailsPanel";
            this.detailsPanel.Dock = DockStyle.Fill;
            this.detailsPanel.Size = new Size(680, 440);
            this.detailsPanel.Controls.Add(this.detailGridLabel);
            this.detailsPanel.Controls.Add(this.detailGrid);
            this.detailsPanel.Controls.Add(this.detailsCancelButton);
            this.detailsPanel.Controls.Add(this.detailsOkButton);
            this.detailsPanel.Controls.Add(this.detailsBrowseButton);
            this.detailsPanel.Controls.Add(this.detailsLabel);

            //
            // Card panel; the attachment icon moves into its title when the form loads.
            //
            this.expandablePanel.Name = "expandablePanel";
            this.expandablePanel.Dock = DockStyle.Fill;
            this.expandablePanel.Visible = false;
            this.expandablePanel.ExpandOnTitleClick = false;
            this.expandablePanel.TitleText = " ";
            this.expandablePanel.Resize += new EventHandler(this.OnResizeContent);
            this.logoPicture.Name = "logoPicture";
            this.logoPicture.Location = new Point(4, 5);
            this.logoPicture.Size = new Size(16, 16);
            this.logoPicture.Visible = false;
            this.searchTooltip.SetSuperTooltip(this.logoPicture, new SuperTooltipInfo("Attachment", string.Empty, string.Empty, null, null, eTooltipColor.Default));
            this.searchTooltip.Enabled = false;

            // The card views find these by name: the fields grid over the notes box, placed under
            // the card picture by the views.
            this.recordsGrid.Name = "detailsDataGridView";
            this.recordsGrid.Location = new Point(0, 0);
            this.recordsGrid.Size = new Size(600, 180);
            this.recordsGrid.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.recordsGrid.AllowUserToAddRows = false;
            this.recordsGrid.AllowUserToDeleteRows = false;
            this.recordsGrid.RowHeadersVisible = false;
            this.recordsGrid.ColumnHeadersVisible = false;
            this.recordsGrid.BackgroundColor = Color.White;
            this.gridPanel.Name = "detailsPanel";
            this.gridPanel.Dock = DockStyle.Top;
            this.gridPanel.Height = 180;
            this.gridPanel.Controls.Add(this.recordsGrid);
            this.notesTextBox.Name = "notesRichTextbox";
            this.notesTextBox.Location = new Point(0, 0);
            this.notesTextBox.Size = new Size(600, 180);
            this.notesTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.notesTextBox.ReadOnly = true;
            this.settingsBodyPanel.Name = "notesPanel";
            this.settingsBodyPanel.Dock = DockStyle.Bottom;
            this.settingsBodyPanel.Height = 180;
            this.settingsBodyPanel.Controls.Add(this.notesTextBox);
            this.settingsPanel.Name = "detailsAndNotesPanel";
            this.settingsPanel.Location = new Point(20, 200);
            this.settingsPanel.Size = new Size(600, 380);
            this.settingsPanel.Controls.Add(this.gridPanel);
            this.settingsPanel.Controls.Add(this.settingsBodyPanel);
            this.expandablePanel.Controls.Add(this.settingsPanel);

            //
            // Timer of the hourly trial check.
            //
            this.trialRefreshTimer.Interval = 60000;
            this.trialRefreshTimer.Enabled = true;
            this.trialRefreshTimer.Tick += new EventHandler(this.OnTrialRefreshTick);

            //
            // MainForm
            //
            this.AllowDrop = true;
            this.ClientSize = new Size(1000, 680);
            this.MinimumSize = new Size(640, 480);
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.WindowsDefaultLocation;
            this.Text = "eWallet";
            this.Controls.Add(this.expandablePanel);
            this.Controls.Add(this.detailsPanel);
            this.Controls.Add(this.categoryPanel);
            this.Controls.Add(this.statusPanel);
            this.Controls.Add(this.navigationSplitter);
            this.Controls.Add(this.navigationPane);
            this.Controls.Add(this.navigationBar);
            this.Controls.Add(this.ribbonControl);
            this.Controls.Add(this.itemContextMenu);
            this.Controls.Add(this.detailsContextMenu);
            this.Controls.Add(this.contextMenuBar);
            this.Load += new EventHandler(this.OnFormLoad);
            this.Shown += new EventHandler(this.OnStartupCompleted);
            this.FormClosing += new FormClosingEventHandler(this.OnMainFormClosing);
            this.KeyDown += new KeyEventHandler(this.MainForm_KeyDown);
            this.DragEnter += new DragEventHandler(this.eWalletMainForm_DragEnter);
            this.DragDrop += new DragEventHandler(this.eWalletMainForm_DragDrop);

            this.ribbonControl.ResumeLayout(false);
            this.navigationPane.ResumeLayout(false);
            this.navigationPanePanel.ResumeLayout(false);
            this.statusPanel.ResumeLayout(false);
            this.categoryPanel.ResumeLayout(false);
            this.detailsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
