/*
 * The small types the main window works with: which view shows a card (ViewMode), which panel
 * fills the right side (DisplayMode), which ribbon groups and tab go with what is shown
 * (StartupPage.CardAction), how a sync was started (SyncStartMethod), and what a tree node or
 * list item stands for (WalletItemInfo, ItemType). The delegates marshal OpenWallet and
 * closeWalletInUI onto the UI thread. SecurityManagerMode and SyncImageKey are used by the
 * dialogs too, so they sit beside MainForm in the namespace.
 */
namespace eWallet
{
    public partial class MainForm
    {
        /// <summary>
        /// The view that shows the selected card inside the card panel; SetDisplayMode(ViewMode)
        /// removes the card from every other view.
        /// </summary>
        internal enum ViewMode
        {
            Card,
            CardView,
            CloudCardView,
            ComputeSpace,
            DesignFields,
            EditFields,
            FlexView,
            NoteCard,
            PictureNotes,
            PictureView,
            TextView,
            WebView
        }

        /// <summary>
        /// The panel shown on the right of the navigation pane: the wallet's status, a category's
        /// details, a card, or the start page with the recent wallets (no wallet open), which the
        /// code also calls the open-wallet page.
        /// </summary>
        private enum DisplayMode
        {
            Wallet,
            Category,
            Card,
            OpenWallet,
            StartPage = OpenWallet
        }

        /// <summary>
        /// Holds the actions that decide which ribbon groups are visible and which ribbon tab is
        /// selected for what the window shows.
        /// </summary>
        private static class StartupPage
        {
            /// <summary>
            /// Passed to UpdateRibbonGroupVisibility and SelectRibbonTabForDisplayMode. The callers
            /// name one tab or tab group in several ways, so those names share its value: the Home
            /// tab with no contextual group (wallet or nothing selected), the Card tab (a card
            /// shown), the Category tab, the Picture Card tab (a PIN card), the Note Card tab (a
            /// simple card, a new note template), the Edit Fields tab (a card edited) and the Edit tab.
            /// </summary>
            internal enum CardAction
            {
                None,
                Wallet = None,
                WalletExplorer = None,
                NormalWallet = None,
                TemplateWallet = None,
                Cards,
                Card = Cards,
                StandardCard = Cards,
                Open = Cards,
                EditInert = Cards,
                EditShortcut = Cards,
                Categories,
                Category = Categories,
                Design,
                PinCard = Design,
                Reports,
                DenkaCard = Reports,
                ViewCard = Reports,
                Advanced,
                Edit = Advanced,
                EditCard = Advanced,
                Tools
            }
        }

        /// <summary>
        /// How a sync was started; SyncConfirmationForm picks the links to sync by it (devices are
        /// left out from the command line and on open or close of a wallet).
        /// </summary>
        public enum SyncStartMethod
        {
            Unset,
            CommandLine,
            eWalletStart,
            eWalletClose,
            AfterWalletOpened,
            Other
        }

        /// <summary>
        /// What a node of the card tree or an item of the card list stands for.
        /// </summary>
        public enum ItemType
        {
            Wallet,
            Category,
            Card
        }

        /// <summary>
        /// Kept in the Tag of tree nodes and list items: the id of the wallet item and its kind
        /// (the wallet root has id 0).
        /// </summary>
        public class WalletItemInfo
        {
            private readonly long id;
            private readonly ItemType type;

            public WalletItemInfo(long id, ItemType type)
            {
                this.id = id;
                this.type = type;
            }

            /// <summary>
            /// The card or category id; 0 for the wallet root.
            /// </summary>
            public long Id
            {
                get { return id; }
            }

            public bool IsWallet
            {
                get { return type == ItemType.Wallet; }
            }

            public bool IsCategory
            {
                get { return type == ItemType.Category; }
            }

            public bool IsCard
            {
                get { return type == ItemType.Card; }
            }
        }

        /// <summary>
        /// Calls OpenWallet(string, bool, bool) on the UI thread.
        /// </summary>
        private delegate bool InvokeOpenWallet(string path, bool readOnly, bool changeOnly);

        /// <summary>
        /// Calls closeWalletInUI on the UI thread.
        /// </summary>
        private delegate void InvokeCloseWalletInUI();
    }

    /// <summary>
    /// What SecurityManagerForm offers: everything, only setting a password, or only managing the
    /// reset options.
    /// </summary>
    public enum SecurityManagerMode
    {
        Full,
        SetPasswordOnly,
        ManageResetOnly
    }

    /// <summary>
    /// The images of the sync list, by resource name, in ImageIndex order: both ways, import,
    /// export, then the column header's sort arrows.
    /// </summary>
    internal enum SyncImageKey
    {
        SyncBidirectional16,
        SyncImport16,
        SyncExport16,
        SortAscending16,
        SortDescending16
    }
}
