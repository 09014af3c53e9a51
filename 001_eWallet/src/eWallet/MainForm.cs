/*
 * Declares the fields and one native import for a partial class of the main window, a DotNetBar
 * RibbonForm that also implements IMessageFilter, whose PreFilterMessage method receives window
 * messages once the form is registered as a filter. Its state covers fonts and print progress, the
 * selected items and dirty flags, the card display panels, import and export paths, Win32 message
 * numbers, process mutexes, the open wallet, an inactivity timer, licensing and sync status,
 * ribbon commands, and many ribbon, menu, tree and grid controls. The DWM import at the end calls
 * into dwmapi.dll for a native window handle.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using DevComponents.DotNetBar;

using SyncDotNet;

namespace eWallet
{
    public partial class MainForm: RibbonForm, System.Windows.Forms.IMessageFilter
    {
        /// <summary>
        /// The three fonts start null and stay null until assigned; any code that uses them must
        /// assign them first or check for null.
        /// </summary>
        private Font boldFont = null;
        private Font regularFont = null;
        private Font italicFont = null;

        /// <summary>
        /// This read-only list of long ids starts null. Code holding this field can read the list
        /// but can't add or remove entries through it.
        /// </summary>
        private ReadOnlyCollection<long> printCardIds = null;

        /// <summary>
        /// Defaults to 0 like every unassigned int field, the same start value that printFieldIndex
        /// sets explicitly.
        /// </summary>
        private int printCardIndex;
        /// <summary>
        /// Starts null; holds int ids, unlike the long ids in printCardIds.
        /// </summary>
        private ReadOnlyCollection<int> printFieldIds = null;

        /// <summary>
        /// The explicit 0 matches the default, so this field and printCardIndex both start at the
        /// first position.
        /// </summary>
        private int printFieldIndex = 0;
        /// <summary>
        /// Defaults to false.
        /// </summary>
        private bool printedCardTitle;
        /// <summary>
        /// Starts null like printValueRest.
        /// </summary>
        private string printLabelRest;

        private string printValueRest;

        /// <summary>
        /// Defaults to 0 until assigned.
        /// </summary>
        private int printPageNumber;

        /// <summary>
        /// The names of the field kinds by (int)FieldKind, as the Field Type menu shows them; blank
        /// for the kinds it doesn't offer. It has an entry for each of Enum.GetValues(typeof(FieldKind)).
        /// </summary>
        public static string[] fieldTypeNames = new string[] { "Text", "Phone Number", "E-mail Address", "Address", "Number", "", "", "Web Address", "User Name", "Password", "PIN", "Date" }
            .Concat(new string[Enum.GetValues(typeof(DBWalletDotNet.FieldKind)).Length]).ToArray();

        /// <summary>
        /// Holds a WalletItemInfo; SelectedCategoryItem below is a separate field of the same type,
        /// so the two can refer to different items at once.
        /// </summary>
        WalletItemInfo selectedItem;

        /// <summary>
        /// These three guards and isDirty all start false.
        /// </summary>
        private bool IsUpdatingName = false;
        private bool IsSettingTextColor = false;
        private bool IsSettingBackgroundColor = false;

        private bool isDirty = false;

        /// <summary>
        /// Null until assigned.
        /// </summary>
        private WalletItemInfo SelectedCategoryItem;

        /// <summary>
        /// Defaults to false.
        /// </summary>
        private bool suppressSelectionEvents;

        /// <summary>
        /// Path.Combine joins the folder and file name with the platform's separator, giving a
        /// relative path under a Help folder; it is static and computed once for the class.
        /// </summary>
        private static string HelpFileName = System.IO.Path.Combine("Help", "HelpTopics.html");

        /// <summary>
        /// Static, so one value is shared by every MainForm instance rather than held per window.
        /// </summary>
        static bool exportAborted = false;
        private string lastCardName;
        private bool editNotesRequested;

        /// <summary>
        /// Stored as a long, the same element type as the ids in printCardIds.
        /// </summary>
        private long currentCardId;

        /// <summary>
        /// Typed ViewMode; the separate displayMode field further down is a different type,
        /// DisplayMode, so the two hold unrelated values.
        /// </summary>
        private ViewMode currentDisplayMode;

        /// <summary>
        /// Four separate display objects; only activeView, typed as NoteCardPanel, names one view
        /// as current.
        /// </summary>
        private CardViewDisplay cardView;
        private FlexViewDisplay flexView;
        private PictureCardDisplay notesPictureDisplay;
        private EditFieldsDisplay editFields;

        private App.Views.NoteCardPanel activeView;

        /// <summary>
        /// Both paths start null.
        /// </summary>
        private string exportPath;
        private string importPath;

        /// <summary>
        /// 0x0100 is the Win32 WM_KEYDOWN number and 0x0109 is WM_KEYLAST, so the pair spans the
        /// keyboard message range 0x0100 through 0x0109 inclusive.
        /// </summary>
        private const int KeyDownMessage = 0x0100;
        private const int LastKeyboardMessage = 0x0109;
        /// <summary>
        /// 0x200 is WM_MOUSEMOVE and 0x20d the last mouse message in this range, so a message
        /// number m is a mouse message here when 0x200 &lt;= m &lt;= 0x20d; for example the left
        /// button down message, 0x201, falls inside.
        /// </summary>
        private const int MouseMoveMessage = 0x200;
        private const int LastMouseMessage = 0x20d;

        /// <summary>
        /// Same value as MouseMoveMessage, 0x0200 equals 0x200, so either constant matches the same
        /// message.
        /// </summary>
        private const int MouseMoveAltMessage = 0x0200;

        /// <summary>
        /// lastMouseX is set to 0 explicitly and lastMouseY defaults to 0, so the stored position
        /// starts at (0, 0).
        /// </summary>
        int lastMouseX = 0;
        int lastMouseY;

        /// <summary>
        /// Both mutexes start null; a Mutex owns a kernel handle, so a non-null one stays open
        /// until it is disposed or the process ends.
        /// </summary>
        private System.Threading.Mutex appMutex = null;
        private System.Threading.Mutex globalMutex = null;

        /// <summary>
        /// Null until assigned.
        /// </summary>
        private string[] recentFiles;

        private string startWalletPath;
        /// <summary>
        /// The open wallet object, with its file path held separately in walletFilePath.
        /// </summary>
        DBWalletDotNet.Wallet wallet;

        private string walletFilePath;

        /// <summary>
        /// The three pending flags and isClosing all default to false.
        /// </summary>
        private bool addFirstCardPending;
        private bool useCloudWalletPending;
        private bool useLocalWalletPending;
        private bool isClosing;
        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread, so its handler can touch the form's
        /// controls directly.
        /// </summary>
        private System.Windows.Forms.Timer inactivityTimer;

        /// <summary>
        /// Nullable, so null means no activity time has been recorded yet, which is different from
        /// any real DateTime.
        /// </summary>
        DateTime? lastActivityTime = null;

        /// <summary>
        /// Both default to false until set.
        /// </summary>
        private bool isLicensed;
        private bool isDemoMode;

        private TrialUtilities.TrialState trialState;

        /// <summary>
        /// Starts at DateTime.MinValue until assigned, so any elapsed-time check against it at
        /// first sees a very large interval.
        /// </summary>
        private DateTime lastStatusRefresh;
        private Notifier syncNotifier;

        private string currentStatusText;

        /// <summary>
        /// Defaults to false.
        /// </summary>
        private bool isUpdateChecked;

        /// <summary>
        /// Internal, so code elsewhere in the same assembly can reach it while other assemblies
        /// can't.
        /// </summary>
        internal SparkleDotNET.SUUpdater Updater;

        /// <summary>
        /// Typed as a RibbonThemeManager despite the field name.
        /// </summary>
        private App.Ribbon.RibbonThemeManager activation;
        /// <summary>
        /// Both flags start false.
        /// </summary>
        private bool isFirstRun = false;
        private bool isNavPaneVisible = false;

        /// <summary>
        /// A bare file name with no folder, so a relative lookup resolves against whatever
        /// directory it is later combined with or the process's current directory.
        /// </summary>
        private const string navPaneLayoutFileName = "NavPaneLayout.xml";

        /// <summary>
        /// Five Command fields, null until assigned.
        /// </summary>
        private Command CategoryIconCommand;
        private Command CardIconCommand;
        private Command deleteItemCommand;
        private Command copyItemCommand;
        private Command TemplateCommand;

        /// <summary>
        /// Fonts loaded into a PrivateFontCollection are usable only by this process's GDI+ drawing
        /// and aren't installed on the system; the collection is IDisposable and starts null.
        /// </summary>
        internal PrivateFontCollection FontCollection = null;

        /// <summary>
        /// Public, so code outside the class can read and replace the handler.
        /// </summary>
        public CustomExceptionHandler customExceptionHandler;

        /// <summary>
        /// The container type the Windows Forms designer pattern uses to hold non-visual
        /// components.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private RibbonControl ribbonControl;
        private RibbonPanel ribbonPanelMain;
        private RibbonBar ribbonBarFile;
        private RibbonPanel ribbonPanelSecondary;
        private RibbonTabItem HomeTab;
        private RibbonTabItem ToolsTab;
        private Office2007StartButton startButton;
        private ItemContainer clipboardContainer;
        private ItemContainer formatContainer;
        private ItemContainer alignContainer;
        private ButtonItem pasteButton;
        private ButtonItem cutButton;
        private ButtonItem copyButton;
        private GalleryContainer styleGallery;
        /// <summary>
        /// A ribbon LabelItem; statusLabelX further down is a separate LabelX control.
        /// </summary>
        private LabelItem statusLabel;
        private ButtonItem boldButton;
        private ButtonItem italicButton;
        private ButtonItem underlineButton;
        private ButtonItem fontButton;
        private ItemContainer insertContainer;
        private ButtonItem pictureButton;
        private ButtonItem tableButton;
        private QatCustomizeItem qatCustomizeItem;
        private Bar navigationBar;
        private NavigationPane navigationPane;
        private NavigationPanePanel navigationPanePanel;
        private ButtonItem navigationButton;
        private ExpandableSplitter navigationSplitter;
        private ExpandablePanel expandablePanel;
        private PictureBox logoPicture;
        private NavigationPanePanel secondaryNavPanel;
        private ButtonItem navRefreshButton;
        /// <summary>
        /// cardTree, cardTree2 and cardTree3 are three separate AdvTree controls; each has its own
        /// nodes and selection, so changing one leaves the others alone.
        /// </summary>
        private DevComponents.AdvTree.AdvTree cardTree2;
        private DevComponents.DotNetBar.ElementStyle walletTreeStyle;
        private ButtonItem exportButton;
        private ButtonItem importButton;
        private ButtonItem backupButton;
        private ButtonItem editCardItem;
        private ButtonItem settingsButton;
        private RibbonBar ribbonBarTools;
        private ButtonItem lockButton;
        private ItemContainer lockContainer;
        private ButtonItem copyItem;
        private ButtonItem cardPropertiesItem;
        private ButtonItem deleteItem;
        private RibbonBar ribbonBarView;
        private ButtonItem zoomButton;
        private ButtonItem fitButton;
        private DevComponents.Editors.ComboItem fontSizeSmall;
        private DevComponents.Editors.ComboItem fontSizeMedium;
        private DevComponents.Editors.ComboItem fontSizeLarge;
        private RibbonPanel ribbonPanelAux;
        private RibbonTabItem CardsTab;
        private RibbonTabItemGroup CardsGroup;
        private RibbonPanel viewPanel;
        private RibbonTabItemGroup CategoryGroup;
        private RibbonTabItem CategoriesTab;
        private RibbonBar CardBar;
        private RibbonBar AppearanceBar;
        private ButtonItem boldToggle;
        private ButtonItem italicToggle;
        private ButtonItem ImagePositionNoneItem;
        private ButtonItem ImagePositionLeftItem;
        private ButtonItem ImagePositionBottomItem;
        private ButtonItem ImagePositionRightItem;
        private ButtonItem ImagePositionTopItem;
        private ButtonItem ImagePositionOverlayItem;
        /// <summary>
        /// BackgroundColorPicker and backgroundColorPicker further down differ only in case; C#
        /// treats them as two distinct fields holding two different controls.
        /// </summary>
        private ColorPickerDropDown BackgroundColorPicker;
        private ButtonItem ListViewItem;
        private ButtonItem GridViewItem;
        private RibbonBar CardOptionsBar;
        private ButtonItem CornerShapeItem;
        private ButtonItem HiddenFieldsItem;
        private ButtonItem RoundedCornerItem;
        private ButtonItem SquareCornerItem;
        private ButtonItem ShowFieldsItem;
        private ButtonItem CollapseFieldsItem;
        private ButtonItem RememberFieldsStateItem;
        private ItemContainer viewOptionsContainer;
        private CheckBoxItem GradientItem;
        private CheckBoxItem IconItem;
        private CheckBoxItem BorderItem;
        private ColorPickerDropDown backgroundColorPicker;
        private RibbonBar CardDetailsBar;
        private ItemContainer searchContainer;
        /// <summary>
        /// NameTextBox and nameTextBox are likewise two distinct fields, as are CardIconItem and
        /// cardIconItem.
        /// </summary>
        private TextBoxItem NameTextBox;
        private ItemContainer sortContainer;
        private ButtonItem CardIconItem;
        private ColorPickerDropDown TextColorPicker;
        private RibbonBar CategoryBar;
        private ItemContainer filterContainer;
        private TextBoxItem CategoryNameTextBox;
        private ItemContainer exportContainer;
        private ButtonItem CategoryIconItem;
        private ButtonItem DefaultCardIconItem;
        private GalleryContainer DefaultCardTypeGallery;
        private GalleryContainer CardIconGallery;
        private GalleryContainer CategoryIconGallery;
        private RibbonPanel ribbonPanel;
        private RibbonTabItem DesignTab;
        private RibbonTabItemGroup DesignGroup;
        private RibbonBar cardInfoBar;
        private ItemContainer reportContainer;
        private TextBoxItem nameTextBox;
        private ItemContainer reportOptionsContainer;
        private ButtonItem cardIconItem;
        private RibbonBar cardIconBar;
        private ButtonItem printPreviewButton;
        private ButtonItem pageSetupButton;
        private ButtonItem printSettingsButton;
        private ButtonItem exportPrintButton;
        private RibbonBar DesignBar;
        private ButtonItem helpButton;
        private ItemContainer helpContainer;
        private ButtonItem aboutButton;
        private ButtonItem updateButton;
        private ItemContainer supportContainer;
        private RibbonBar cardNotesBar;
        private ButtonItem supportButton;
        private ItemContainer tutorialContainer;
        private ButtonItem tutorialButton;
        private ButtonItem feedbackButton;
        private PanelEx statusPanel;
        private LabelX statusLabelX;
        private PictureBox statusIconPicture;
        /// <summary>
        /// itemsGrid and categoryInfoGrid share the NoSelectionDataGridViewX type but are two
        /// separate grid instances.
        /// </summary>
        private NoSelectionDataGridViewX itemsGrid;
        private RibbonPanel ribbonPanelHome;
        private RibbonTabItem AdvancedTab;
        private RibbonTabItemGroup AdvancedGroup;
        private RibbonBar ribbonBarDashboard;
        private ItemContainer dashboardContainer;
        private TextBoxItem dashboardSearchBox;
        private ButtonItem dashboardRefreshButton;
        private ItemContainer dashboardActionsContainer;
        private ButtonItem dashboardAddButton;
        private ButtonItem dashboardEditButton;
        private ButtonItem dashboardDeleteButton;
        private ButtonItem dashboardExportButton;
        private ButtonItem dashboardPrintButton;
        private ButtonItem dashboardFilterButton;
        private ButtonItem dashboardSortButton;
        private ButtonItem dashboardGroupButton;
        private ButtonItem dashboardMoveButton;
        private ButtonItem dashboardCopyButton;
        private ButtonItem dashboardSelectAllButton;
        private RibbonPanel ribbonPanelAccounts;
        private RibbonTabItem ReportsTab;
        private RibbonTabItemGroup ReportsGroup;
        private RibbonBar ribbonBarAccounts;
        private TextBoxItem accountSearchBox;
        private ButtonItem accountAddButton;
        private GalleryContainer accountIconGallery;
        private GalleryContainer accountColorGallery;
        private RibbonBar ribbonBarAccountsView;
        private RibbonBar ribbonBarAccountsTools;
        private ItemContainer accountsToolsContainer;
        private ButtonItem accountEditButton;
        private ItemContainer accountsActionsContainer;
        private ButtonItem accountExportButton;
        private ButtonItem accountImportButton;
        private ButtonItem accountDeleteButton;
        private ButtonItem accountMergeButton;
        private ButtonItem accountSplitButton;
        private SuperTooltip superTooltip;
        private ContextMenuBar itemContextMenu;
        private ButtonItem contextEditButton;
        private ButtonItem contextDeleteButton;
        private ButtonItem contextCopyButton;
        private ButtonItem contextPasteButton;
        private ButtonItem contextOpenButton;
        private ButtonItem contextPrintButton;
        private ButtonItem cardMenuItem;
        private ButtonItem contextShareButton;
        private ButtonItem contextPropertiesButton;
        private ButtonItem contextFavoriteButton;
        private ButtonItem contextArchiveButton;
        private ButtonItem contextRestoreButton;
        private ButtonItem contextDuplicateButton;
        private ButtonItem contextExportButton;
        private ButtonItem contextImportButton;
        private ButtonItem contextSelectAllButton;
        private ButtonItem contextRefreshButton;
        private ButtonItem contextHelpButton;
        private ButtonItem contextLockButton;
        private ButtonItem contextUnlockButton;
        private ButtonItem contextTagButton;
        private ButtonItem contextColorButton;
        private ButtonItem contextNoteButton;
        private ButtonItem contextAttachButton;
        private ButtonItem contextLinkButton;
        private ButtonItem contextSortButton;
        private ButtonItem contextFilterButton;
        private ButtonItem contextViewButton;
        private ButtonItem contextSettingsButton;
        private ButtonItem contextNewButton;
        private ButtonItem contextCloseButton;
        private ButtonItem contextSaveButton;
        private ButtonItem contextSaveAsButton;
        private ButtonItem contextUndoButton;
        private ButtonItem contextRedoButton;
        private ButtonItem contextFindButton;
        private ButtonItem contextReplaceButton;
        private PanelEx detailsPanel;
        private LabelX detailsLabel;
        private ButtonX detailsOkButton;
        private ButtonX detailsCancelButton;
        private LabelItem detailsStatusItem;
        private LabelItem detailsInfoItem;
        private LabelItem detailsHintItem;
        private RibbonBar ribbonBarDetails;
        private ButtonItem detailsEditButton;
        private DevComponents.Editors.ComboItem detailsSizeSmall;
        private DevComponents.Editors.ComboItem detailsSizeMedium;
        private DevComponents.Editors.ComboItem detailsSizeLarge;
        private DevComponents.Editors.ComboItem detailsSizeXLarge;
        private ButtonItem detailsSaveButton;
        private LabelItem detailsNoteItem;
        private ContextMenuBar detailsContextMenu;
        private ButtonItem detailsCopyButton;
        private ButtonItem detailsPasteButton;
        private ButtonX detailsBrowseButton;
        private RibbonBar ribbonBarMisc;
        private ButtonItem miscButton1;
        private ButtonItem miscButton2;
        private ButtonItem miscButton3;
        private ButtonItem miscButton4;
        private ButtonItem miscButton5;
        private ButtonItem miscButton6;
        private PanelEx categoryPanel;
        private LabelX categoryTitleLabel;
        private PictureBox footerIconPicture;
        /// <summary>
        /// A ListViewExFixHideSelection, which is a different control type from the grids.
        /// </summary>
        private ListViewExFixHideSelection itemsListView;
        private ButtonItem contextMenuButton;
        private ButtonItem listRemoveButton;
        private ButtonItem listEditButton;
        private ButtonItem listMoveUpButton;
        private ButtonItem listMoveDownButton;
        private ButtonItem listSelectAllButton;
        private ButtonItem listClearButton;
        private ButtonItem listExportButton;
        private ButtonItem listImportButton;
        private ButtonItem listRefreshButton;
        private ButtonItem listSortButton;
        private ButtonItem listFilterButton;
        private RibbonBar ribbonBar;
        private ButtonItem listPrintButton;
        private ButtonItem hiddenToggleButton;
        private ButtonItem listLockButton;
        private PanelEx gridPanel;
        private NoSelectionDataGridViewX categoryInfoGrid;
        private PanelEx toolbarPanel;
        private ButtonItem backupItem;
        private ItemContainer toolbarContainer;
        private ButtonItem toolbarNewButton;
        private ButtonItem toolbarOpenButton;
        private LabelItem toolbarStatusItem;
        private ItemContainer toolbarStatusContainer;
        private LabelItem toolbarInfoItem;
        private ButtonItem toolbarSaveButton;
        private ButtonItem toolbarUndoButton;
        private PanelEx searchPanel;
        private SuperTooltip searchTooltip;
        private LabelX searchLabel;
        private RibbonBar ribbonBarSearch;
        private ButtonItem searchButton;
        private ContextMenuBar contextMenuBar;
        private ButtonItem searchContextCopyButton;
        private ButtonItem searchContextPasteButton;
        private DevComponents.DotNetBar.Controls.TextBoxX searchTextBox;
        /// <summary>
        /// The un-numbered cardTree is a distinct field from cardTree2 and cardTree3 declared
        /// elsewhere in this list.
        /// </summary>
        private DevComponents.AdvTree.AdvTree cardTree;
        private DevComponents.AdvTree.NodeConnector categoryNodeConnector;
        private DevComponents.DotNetBar.ElementStyle categoryTreeStyle;
        private DevComponents.AdvTree.AdvTree cardTree3;
        private DevComponents.AdvTree.NodeConnector detailNodeConnector;
        private DevComponents.DotNetBar.ElementStyle detailTreeStyle;
        private ButtonItem treeExpandButton;
        private ButtonItem treeCollapseButton;
        /// <summary>
        /// mainTabControl2 and mainTabControl are two separate SuperTabControl instances.
        /// </summary>
        private SuperTabControl mainTabControl2;
        private SuperTabControlPanel mainTabPanel;
        private SuperTabControl mainTabControl;
        private SuperTabControlPanel sideTabPanel;
        private SuperTabItem emptyTab;
        private SuperTabItem cardsTab;
        private SuperTabControlPanel generalTabPanel;
        private SuperTabItem notificationsTabItem;
        private SuperTabControlPanel notificationsTabPanel;
        private SuperTabItem advancedTabItem;
        private PanelEx settingsPanel;
        private PanelEx settingsHeaderPanel;
        private PanelEx settingsFooterPanel;
        private LabelX settingsTitleLabel;
        private PanelEx settingsBodyPanel;
        private LabelX settingsDescriptionLabel;
        /// <summary>
        /// A DotNetBar rich text box, distinct from the plain text box items on the ribbon.
        /// </summary>
        private DevComponents.DotNetBar.Controls.RichTextBoxEx notesTextBox;
        private DevComponents.DotNetBar.Controls.DataGridViewX recordsGrid;
        private ButtonItem recordsRefreshButton;
        private ButtonItem recordsAddButton;
        private ButtonItem recordsDeleteButton;
        private ButtonItem recordsEditButton;
        private ButtonItem recordsExportButton;
        private ButtonItem recordsImportButton;
        private ButtonItem recordsPrintButton;
        private ButtonItem recordsSortButton;
        private ButtonItem recordsFilterButton;
        private ButtonItem recordsSelectAllButton;
        private ButtonItem metroSchemeItem1;
        private ButtonItem metroSchemeItem2;
        private ButtonItem metroSchemeItem3;
        private ButtonItem metroSchemeItem4;
        private ButtonItem metroSchemeItem5;
        private ButtonItem metroSchemeItem6;
        private ButtonItem metroSchemeItem7;
        private ButtonItem metroSchemeItem8;
        private ButtonItem metroSchemeItem9;
        private ButtonItem recordsNoteButton;
        private ButtonItem recordsAttachButton;
        private ButtonItem recordsLinkButton;
        private ButtonItem accentOption1;
        /// <summary>
        /// accentOption0 is declared after accentOption1, and backgroundOption0 after
        /// backgroundOption3; declaration order has no effect on how the fields behave.
        /// </summary>
        private ButtonItem accentOption0;
        private ButtonItem accentOption2;
        private ButtonItem accentOption3;
        private ColorPickerDropDown accentCustomPicker;
        private ButtonItem recordsSettingsButton;
        private ButtonItem backgroundOption1;
        private ButtonItem backgroundOption2;
        private ButtonItem backgroundOption3;
        private ButtonItem backgroundOption0;
        private ColorPickerDropDown backgroundCustomPicker;
        private ButtonItem recordsFontButton;
        private ButtonItem recordsBoldButton;
        private ButtonItem recordsItalicButton;
        private ButtonItem recordsUnderlineButton;
        private ButtonItem recordsAlignButton;
        private LabelX recordsCaptionLabel;
        private ButtonItem recordsNextButton;
        private ButtonItem recordsPrevButton;
        private ItemContainer recordsNavContainer;
        private ItemContainer recordsToolsContainer;
        private DevComponents.DotNetBar.SuperGrid.SuperGridControl detailGrid;
        private LabelX detailGridLabel;
        private PictureBox detailGridIcon;
        /// <summary>
        /// nameColumn and valueColumn are SuperGrid column objects, not controls of their own.
        /// </summary>
        private DevComponents.DotNetBar.SuperGrid.GridColumn nameColumn;
        private DevComponents.DotNetBar.SuperGrid.GridColumn valueColumn;
        private ButtonItem columnsAddButton;
        private ButtonItem columnsRemoveButton;
        private ButtonItem columnsMoveUpButton;
        private ButtonItem columnsMoveDownButton;
        private ButtonItem columnsResetButton;
        private ButtonItem columnsSortButton;
        private ButtonItem columnsFilterButton;
        private ButtonItem columnsExportButton;
        private ButtonItem columnsImportButton;
        private ButtonItem columnsPrintButton;
        private ButtonItem ScalingOptionsItem;
        private ButtonItem ScaleNoneItem;
        private ButtonItem ScaleHalfItem;
        private ButtonItem ScaleQuarterItem;
        private ButtonItem StyleButton;
        private ButtonItem LegacyAppearanceItem;
        private ButtonItem StandardAppearanceItem;

        /// <summary>
        /// Two string constants; const values are compiled into every place that uses them.
        /// </summary>
        private const string TrialSkipPrefix = "trialskip-";
        private const string DebugFlagsPrefix = ":debugflags";

        /// <summary>
        /// Typed DisplayMode, separate from the ViewMode in currentDisplayMode.
        /// </summary>
        private DisplayMode displayMode;

        /// <summary>
        /// With PreserveSig set to false, the interop layer turns a failing HRESULT from
        /// DwmSetWindowAttribute into a thrown exception instead of returning it, so callers see
        /// failure as an exception. The preference goes by reference, and attributeSize must give
        /// its size in bytes.
        /// </summary>
        [DllImport("dwmapi.dll", EntryPoint = "DwmSetWindowAttribute", CharSet = CharSet.Unicode, PreserveSig = false)]
        internal static extern void DwmSetWindowAttribute(IntPtr hwnd, DWMWINDOWATTRIBUTE attribute, ref DWM_WINDOW_CORNER_PREFERENCE preference, uint attributeSize);
    }
}
