/*
 * Lets the user choose a wallet file from a list of recently used wallets, a list of synchronized
 * wallets, or a file browser, and exposes the chosen path through WalletFileToOpen. On load, the
 * shared image list is built first, so item image 0 and the two sort-icon indices exist before
 * either list is filled. A click on an item in one list clears the selection in the other. The
 * Open button reads the recent list first and then the synchronized list. Double-clicking an item,
 * or picking a file in the browser, closes the dialog directly, and each list keeps its own sort
 * direction when a column header is clicked.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Globalization;
using DevComponents.DotNetBar;
using SyncDotNet;
using ListColumnSorter = ListSorting.ListViewItemComparer;

namespace eWallet
{
    public partial class OpenWalletDialog : Office2007Form
    {
        #region Constructors

        public OpenWalletDialog()
        {
            Application.EnableVisualStyles();
            // Starts empty rather than null, so a caller that reads WalletFileToOpen after the
            // dialog closes with no choice gets an empty string.
            m_walletFileToOpen = String.Empty;
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The path set by the last browse, Open click or double-click. After a Cancel for a
        /// missing file it still holds that missing path, so the dialog result has to be checked
        /// before the path is used.
        /// </summary>
        public string WalletFileToOpen
        {
            get { return m_walletFileToOpen; }
        }

        /// <summary>
        /// True when the user asked to read about cloud wallets instead of opening one. This
        /// dialog has no control for that, so it is always false.
        /// </summary>
        public bool ShowCloudWalletInfo
        {
            get { return false; }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// InitializeImageLists must run before the fill methods, because the items they add use
        /// image index 0 and the column-click handlers use the sort indices set there.
        /// </summary>
        private void OnLoadOpenWalletDialog(object sender, EventArgs e)
        {
            InitializeImageLists();
            InitializeRecentlyUsedWalletsListView();
            InitializeSynchronizedWalletsListView();
        }

        /// <summary>
        /// Fills the recent list from the stored recent-wallet collection. Each item shows the file
        /// name without extension and the folder as a sub-item, and the full path is kept in
        /// item.Name. Entries are not de-duplicated here. A null collection still leaves the two
        /// columns in place.
        /// </summary>
        private void InitializeRecentlyUsedWalletsListView()
        {
            // Each column gets half the client width, truncated. For example, a width of 301 gives
            // 150 + 150, leaving the list one pixel short.
            this.listViewRecentlyUsedWallets.Columns.Add(Properties.Resources.Name, (int)(this.listViewRecentlyUsedWallets.ClientSize.Width * 0.5));
            this.listViewRecentlyUsedWallets.Columns.Add(Properties.Resources.Location, (int)(this.listViewRecentlyUsedWallets.ClientSize.Width * 0.5));
            StringCollection recentlyUsedWalletFiles = RecentWalletsData.RecentWalletsStore.GetRecentWallets();
            if (recentlyUsedWalletFiles == null)
                return;
            foreach (string recentlyUsedWalletFile in recentlyUsedWalletFiles)
            {
                // Empty or null entries are skipped, because Path calls on them would give no
                // usable name or folder.
                if (String.IsNullOrEmpty(recentlyUsedWalletFile))
                    continue;
                ListViewItem item = this.listViewRecentlyUsedWallets.Items.Add(Path.GetFileNameWithoutExtension(recentlyUsedWalletFile));
                item.Name = recentlyUsedWalletFile;
                item.ImageIndex = 0;
                item.SubItems.Add(Path.GetDirectoryName(recentlyUsedWalletFile));
            }
        }

        /// <summary>
        /// Fills the synchronized list from all wallet target links. Several links can point at the
        /// same wallet path, so each path is added only once.
        /// </summary>
        private void InitializeSynchronizedWalletsListView()
        {
            this.listViewSynchronizedWallets.Columns.Add(Properties.Resources.Name, (int)(this.listViewSynchronizedWallets.ClientSize.Width * 0.5));
            this.listViewSynchronizedWallets.Columns.Add(Properties.Resources.Location, (int)(this.listViewSynchronizedWallets.ClientSize.Width * 0.5));
            WalletTargetLink[] walletTargetLinks = WalletTargetLinks.GetAll(true);
            bool found;
            ListViewItem[] items;
            ListViewItem item;
            foreach (WalletTargetLink walletTargetLink in walletTargetLinks)
            {
                if (!String.IsNullOrEmpty(walletTargetLink.WalletPath))
                {
                    found = false;
                    // Find matches on item keys, which hold the full path set at the Name
                    // assignment below, so a second link to a wallet that is already listed finds
                    // it and is ignored.
                    items = this.listViewSynchronizedWallets.Items.Find(walletTargetLink.WalletPath, true);
                    if (items.Length > 0)
                        found = true;
                    if (!found)
                    {
                        item = this.listViewSynchronizedWallets.Items.Add(Path.GetFileNameWithoutExtension(walletTargetLink.WalletPath));
                        item.Name = walletTargetLink.WalletPath;
                        item.ImageIndex = 0;
                        item.SubItems.Add(Path.GetDirectoryName(walletTargetLink.WalletPath));
                    }
                }
            }
        }

        /// <summary>
        /// Shows a .wlt file picker. If the user cancels the picker, this dialog stays open and
        /// unchanged.
        /// </summary>
        private void OnButtonBrowseClick(object sender, EventArgs e)
        {
            using (OpenFileDialog openMasterWalletDialog = new OpenFileDialog())
            {
                openMasterWalletDialog.DefaultExt = "wlt";
                openMasterWalletDialog.AddExtension = true;
                openMasterWalletDialog.AutoUpgradeEnabled = true;
                openMasterWalletDialog.Filter = Properties.Resources.WalletFiles + " (*.wlt)|*.wlt";
                string browseFolder = Properties.Settings.Default.BrowseFolder;
                // Starts in the folder remembered from the last successful browse. If that setting
                // is empty or the folder no longer exists, it falls back to the user's Personal
                // (documents) folder.
                if (!String.IsNullOrEmpty(browseFolder) && Directory.Exists(browseFolder))
                    openMasterWalletDialog.InitialDirectory = browseFolder;
                else
                    openMasterWalletDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                if (openMasterWalletDialog.ShowDialog() != DialogResult.OK)
                    return;
                m_walletFileToOpen = openMasterWalletDialog.FileName;
                // The chosen folder is saved to settings at once, so the next browse starts there
                // even if opening the wallet later fails.
                Properties.Settings.Default.BrowseFolder = Path.GetDirectoryName(openMasterWalletDialog.FileName);
                Properties.Settings.Default.Save();
                // Setting a result other than None closes this modal dialog with OK, without the
                // Open button being pressed.
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// The Open button already carries DialogResult.OK, so returning without changing the
        /// result closes the dialog with OK. The recent list is checked first, so if both lists
        /// somehow keep a selection, the recent one wins.
        /// </summary>
        private void OnButtonOpenClick(object sender, EventArgs e)
        {
            if (this.listViewRecentlyUsedWallets.SelectedItems.Count > 0)
            {
                ListViewItem selectedItem = this.listViewRecentlyUsedWallets.SelectedItems[0];
                m_walletFileToOpen = selectedItem.Name;
                if (File.Exists(m_walletFileToOpen))
                {
                    return;
                }
                else
                {
                    MessageBoxEx.Show(String.Format(CultureInfo.CurrentCulture, Properties.Resources.WalletFileNotFoundMsg, m_walletFileToOpen), Properties.Resources.WalletNotFound, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // A missing file closes the dialog with Cancel after the warning, rather than
                    // letting the user pick again.
                    this.DialogResult = DialogResult.Cancel;
                }
            }
            else if (this.listViewSynchronizedWallets.SelectedItems.Count > 0)
            {
                ListViewItem selectedItem = this.listViewSynchronizedWallets.SelectedItems[0];
                m_walletFileToOpen = selectedItem.Name;
                if (File.Exists(m_walletFileToOpen))
                {
                    return;
                }
                else
                {
                    MessageBoxEx.Show(String.Format(CultureInfo.CurrentCulture, Properties.Resources.WalletFileNotFoundMsg, m_walletFileToOpen), Properties.Resources.WalletNotFound, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.DialogResult = DialogResult.Cancel;
                }
            }
            else
            {
                MessageBoxEx.Show(Properties.Resources.NoWalletSelectedMsg, Properties.Resources.NoWalletSelected, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // With nothing selected, the result is reset to None so the OK from the button
                // does not close the dialog, and the user can still choose.
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// GetItemAt returns null when the double-click lands on empty space, in which case nothing
        /// happens. Otherwise the dialog closes: with OK if the file exists, or with Cancel after a
        /// warning.
        /// </summary>
        private void OnListViewRecentlyUsedWalletsMouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListViewItem item = this.listViewRecentlyUsedWallets.GetItemAt(e.X, e.Y);
            if (item != null)
            {
                m_walletFileToOpen = item.Name;
                if (!File.Exists(m_walletFileToOpen))
                {
                    MessageBoxEx.Show(String.Format(CultureInfo.CurrentCulture, Properties.Resources.WalletFileNotFoundMsg, m_walletFileToOpen), Properties.Resources.WalletNotFound, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.DialogResult = DialogResult.Cancel;
                    return;
                }
                this.DialogResult = DialogResult.OK;
            }
        }

        private void OnListViewSynchronizedWalletsMouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListViewItem item = this.listViewSynchronizedWallets.GetItemAt(e.X, e.Y);
            if (item != null)
            {
                m_walletFileToOpen = item.Name;
                if (!File.Exists(m_walletFileToOpen))
                {
                    MessageBoxEx.Show(String.Format(CultureInfo.CurrentCulture, Properties.Resources.WalletFileNotFoundMsg, m_walletFileToOpen), Properties.Resources.WalletNotFound, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.DialogResult = DialogResult.Cancel;
                    return;
                }
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Clicking an item here clears the other list's selection, so the Open button never acts
        /// on a stale choice from the other list. MultiSelect is off, so only item 0 can be
        /// selected.
        /// </summary>
        private void OnListViewRecentlyUsedWalletsMouseClick(object sender, MouseEventArgs e)
        {
            if (this.listViewRecentlyUsedWallets.GetItemAt(e.X, e.Y) != null)
            {
                if (this.listViewSynchronizedWallets.SelectedItems.Count > 0)
                    this.listViewSynchronizedWallets.SelectedItems[0].Selected = false;
            }
        }

        private void OnListViewSynchronizedWalletsMouseClick(object sender, MouseEventArgs e)
        {
            if (this.listViewSynchronizedWallets.GetItemAt(e.X, e.Y) != null)
            {
                if (this.listViewRecentlyUsedWallets.SelectedItems.Count > 0)
                    this.listViewRecentlyUsedWallets.SelectedItems[0].Selected = false;
            }
        }

        /// <summary>
        /// The direction flag is shared by every column of this list and flips on each click. So
        /// clicking column 0 (true, ascending icon) and then column 1 gives false and the
        /// descending icon, not a fresh ascending sort.
        /// </summary>
        private void OnListViewRecentlyUsedWalletsColumnClick(object sender, ColumnClickEventArgs e)
        {
            m_recentlyUsedColumnSortingOrder = !m_recentlyUsedColumnSortingOrder;
            this.listViewRecentlyUsedWallets.ListViewItemSorter = new ListColumnSorter(e.Column, m_recentlyUsedColumnSortingOrder);
            foreach (ColumnHeader header in this.listViewRecentlyUsedWallets.Columns)
            {
                if (header.Index == e.Column)
                    header.ImageIndex = m_recentlyUsedColumnSortingOrder ? m_SortAscendingIndex : m_SortDescendingIndex;
                else
                    header.ImageIndex = -1;
            }
        }

        private void OnListViewSynchronizedWalletsColumnClick(object sender, ColumnClickEventArgs e)
        {
            m_synchronizedColumnSortingOrder = !m_synchronizedColumnSortingOrder;
            this.listViewSynchronizedWallets.ListViewItemSorter = new ListColumnSorter(e.Column, m_synchronizedColumnSortingOrder);
            foreach (ColumnHeader header in this.listViewSynchronizedWallets.Columns)
            {
                if (header.Index == e.Column)
                    header.ImageIndex = m_synchronizedColumnSortingOrder ? m_SortAscendingIndex : m_SortDescendingIndex;
                else
                    header.ImageIndex = -1;
            }
        }

        /// <summary>
        /// Images are added in a fixed order, so the wallet logo is index 0, ascending is 1 and
        /// descending is 2. Each sort index is read as Count - 1 right after its own Add. Both list
        /// views share this single list.
        /// </summary>
        private void InitializeImageLists()
        {
            ImageList imageList = new ImageList();
            imageList = new ImageList();
            imageList.ImageSize = new Size(16, 16);
            imageList.ColorDepth = ColorDepth.Depth32Bit;
            imageList.Images.Clear();
            imageList.Images.Add((Image)Properties.Resources.ResourceManager.GetObject("WalletFileLogo16"));
            imageList.Images.Add((Image)Properties.Resources.ResourceManager.GetObject("SortAscending16"));
            m_SortAscendingIndex = imageList.Images.Count - 1;
            imageList.Images.Add((Image)Properties.Resources.ResourceManager.GetObject("SortDescending16"));
            m_SortDescendingIndex = imageList.Images.Count - 1;
            this.listViewRecentlyUsedWallets.SmallImageList = imageList;
            this.listViewSynchronizedWallets.SmallImageList = imageList;
        }

        /// <summary>
        /// Resize can fire while InitializeComponent applies the layout, before Load adds any
        /// columns. The count check prevents an index error on Columns[1] at that point.
        /// </summary>
        private void OnListViewRecentlyUsedWalletsResize(object sender, EventArgs e)
        {
            if (this.listViewRecentlyUsedWallets.Columns.Count > 0)
            {
                // BeginUpdate and EndUpdate group the two width changes so the list redraws once
                // rather than after each column.
                this.listViewRecentlyUsedWallets.BeginUpdate();
                this.listViewRecentlyUsedWallets.Columns[0].Width = (int)(this.listViewRecentlyUsedWallets.ClientSize.Width * 0.5);
                this.listViewRecentlyUsedWallets.Columns[1].Width = (int)(this.listViewRecentlyUsedWallets.ClientSize.Width * 0.5);
                this.listViewRecentlyUsedWallets.EndUpdate();
            }
        }

        private void OnListViewSynchronizedWalletsResize(object sender, EventArgs e)
        {
            if (this.listViewSynchronizedWallets.Columns.Count > 0)
            {
                this.listViewSynchronizedWallets.BeginUpdate();
                this.listViewSynchronizedWallets.Columns[0].Width = (int)(this.listViewSynchronizedWallets.ClientSize.Width * 0.5);
                this.listViewSynchronizedWallets.Columns[1].Width = (int)(this.listViewSynchronizedWallets.ClientSize.Width * 0.5);
                this.listViewSynchronizedWallets.EndUpdate();
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Disposes the components container when it exists and disposal is explicit, then lets the
        /// base form release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Members

        private IContainer components;
        private string m_walletFileToOpen;
        /// <summary>
        /// Last sort direction for the recent list. It starts false, so the first header click
        /// sorts with true and shows the ascending icon.
        /// </summary>
        private bool m_recentlyUsedColumnSortingOrder;
        private bool m_synchronizedColumnSortingOrder;
        /// <summary>
        /// Image-list positions of the sort icons. They are set in InitializeImageLists and are
        /// meaningful only after Load has run.
        /// </summary>
        private int m_SortAscendingIndex;
        private int m_SortDescendingIndex;
        #endregion
    }
}
