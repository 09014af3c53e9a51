/*
 * The sync manager: lists the sync locations of the wallet given (of every wallet when none is),
 * with the direction of each, and adds, edits and removes them. Add asks for the kind of location
 * and then hands over to its set-up dialog: a folder, an FTP server or a device (one found on the
 * network is linked once the user gives the code it shows). Add Dropbox signs
 * in to a Dropbox account; with a wallet given it syncs that wallet with the account, otherwise it
 * offers to set up a local wallet from each wallet kept in the account, and lists those in
 * LocalWalletsSetupFromCloud. Edit changes the direction (and, for an FTP location, its server);
 * Remove stops syncing the wallet with the location. Sync Now closes the form with SyncNow set, so
 * the caller starts a sync. Locations are kept in the registry by the sync library.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using SyncDotNet;

namespace eWallet
{
    public class SyncManagerForm : Office2007Form
    {
        /// <summary>
        /// Null or empty means every wallet. It decides HasWallet and is the wallet that Add and
        /// Add Dropbox link.
        /// </summary>
        private string walletPath;
        /// <summary>
        /// Set only by Sync Now, just before the form closes.
        /// </summary>
        private bool syncNow;
        /// <summary>
        /// Grows by one path for each cloud wallet that was extracted and linked. It is never
        /// cleared, so it keeps paths from every Add Dropbox run made while the form is open.
        /// </summary>
        private ArrayList localWalletsSetupFromCloud = new ArrayList();
        private ListViewEx listViewLocations;
        private ButtonX buttonAdd;
        private ButtonX buttonAddDropbox;
        private ButtonX buttonEdit;
        private ButtonX buttonRemove;
        private ButtonX buttonSyncNow;
        private ButtonX buttonClose;

        /// <summary>
        /// Manages the locations of the wallet at walletPath, or, when it is empty, of every wallet.
        /// </summary>
        public SyncManagerForm(string walletPath)
        {
            this.walletPath = walletPath;
            InitializeComponent();
            // Must follow InitializeComponent, since it fills the list view and sets buttons that
            // are created there.
            RefreshLocations();
        }

        /// <summary>
        /// True when the user closed the form with Sync Now.
        /// </summary>
        public bool SyncNow
        {
            get { return syncNow; }
        }

        /// <summary>
        /// Paths of the local wallets set up here from wallets kept in the cloud.
        /// </summary>
        public ArrayList LocalWalletsSetupFromCloud
        {
            get { return localWalletsSetupFromCloud; }
        }

        /// <summary>
        /// The name a location is shown by: its own name, after the service's for a cloud account.
        /// </summary>
        public static string getLocationDisplayName(Target target)
        {
            // A null target shows as an empty string.
            if (target == null)
                return string.Empty;
            CloudTarget cloudTarget = target as CloudTarget;
            // A cloud target whose service name is S and whose friendly name is N shows as "S
            // (N)". A null friendly name gives "S ()".
            if (cloudTarget != null)
                return string.Format("{0} ({1})", cloudTarget.getCloudService().name(), target.UserFriendlyName);
            return target.UserFriendlyName ?? string.Empty;
        }

        private static string GetDirectionText(Direction direction)
        {
            // Any value other than the three named reads "Not syncing". RefreshLocations leaves
            // NotSyncing links out, so the list does not show that text for them.
            if (direction == Direction.Bidirectional)
                return "Both ways";
            if (direction == Direction.LocalOverwritesTarget)
                return "This computer overwrites the location";
            if (direction == Direction.TargetOverwritesLocal)
                return "The location overwrites this computer";
            return "Not syncing";
        }

        private bool HasWallet
        {
            // Null and empty both mean the all-wallets mode.
            get { return !string.IsNullOrEmpty(walletPath); }
        }

        private WalletTargetLink SelectedLink
        {
            // The list allows one selection, so the first selected item is the only one. Its Tag
            // is the link stored by RefreshLocations; the result is null when nothing is selected.
            get { return listViewLocations.SelectedItems.Count == 0 ? null : (WalletTargetLink)listViewLocations.SelectedItems[0].Tag; }
        }

        private void RefreshLocations()
        {
            // With a wallet, only its links are read; otherwise every link comes from
            // WalletTargetLinks.GetAll.
            WalletTargetLink[] links = HasWallet ? TargetQuickList.GetWalletTargetLinksForWallet(walletPath) : WalletTargetLinks.GetAll(false);
            // Clearing drops the selection too, which is why the buttons are updated at the end.
            listViewLocations.Items.Clear();
            // A null array is read as empty.
            foreach (WalletTargetLink link in links ?? new WalletTargetLink[0])
            {
                // NotSyncing is the direction Remove and an FTP server change give a retired link,
                // so such links are hidden here.
                if (link.Direction == Direction.NotSyncing)
                    continue;
                // The Wallet column shows only the file name: a wallet path C:\Data\Home.wlt shows
                // as Home.wlt.
                ListViewItem item = new ListViewItem(new string[] { getLocationDisplayName(link.Target), GetDirectionText(link.Direction), Path.GetFileName(link.WalletPath) });
                item.Tag = link;
                listViewLocations.Items.Add(item);
            }
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            // Add needs a wallet to link, so in all-wallets mode only Add Dropbox can add. Sync
            // Now needs at least one listed location.
            buttonAdd.Enabled = HasWallet;
            buttonEdit.Enabled = SelectedLink != null;
            buttonRemove.Enabled = SelectedLink != null;
            buttonSyncNow.Enabled = listViewLocations.Items.Count > 0;
        }

        /// <summary>
        /// Asked when the location already syncs a wallet of the same name kept at another path.
        /// </summary>
        private bool ConfirmChangeWalletPath(Target target, string currentWalletPath, string newWalletPath)
        {
            // Passed to the sync library as a callback; only a Yes answer returns true.
            return MessageBoxEx.Show(this, string.Format("{0} already syncs the wallet {1}. Sync {2} with it instead?",
                getLocationDisplayName(target), currentWalletPath, newWalletPath), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Links a wallet to a location and gives the link its direction; false, after telling the
        /// user, when the sync library refuses.
        /// </summary>
        private bool TryLink(Target target, string path, Direction direction)
        {
            try
            {
                // The new link comes back with a direction of its own. SetDirection runs only when
                // that differs from the one wanted, so a link already Bidirectional that is wanted
                // Bidirectional needs no second call.
                WalletTargetLink link = WalletTargetLinks.CreateWalletTargetLink(target, path, ConfirmChangeWalletPath);
                if (direction != link.Direction)
                    WalletTargetLinks.SetDirection(link, direction, ConfirmChangeWalletPath);
                return true;
            }
            catch (Exception ex)
            {
                // Any exception from either call is shown here, and false tells the caller that no
                // link was made.
                MessageBoxEx.Show(this, ex.Message, Properties.Resources.UnableToSyncCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            DeviceType deviceType;
            using (ChooseDeviceTypeDialog chooseDevice = new ChooseDeviceTypeDialog())
            {
                // A cancelled type choice returns at once, with no refresh.
                if (chooseDevice.ShowDialog(this) != DialogResult.OK)
                    return;
                deviceType = chooseDevice.SelectedDeviceType;
            }

            // In this handler RemoteLocation means a folder location.
            if (deviceType == DeviceType.RemoteLocation)
            {
                using (AddFolderSyncLocationForm addFolder = new AddFolderSyncLocationForm())
                {
                    if (addFolder.ShowDialog(this) == DialogResult.OK)
                        TryLink(new FolderTarget(addFolder.LocationName, addFolder.LocationPath), walletPath, Direction.Bidirectional);
                }
            }
            else if (deviceType == DeviceType.FtpRemoteLocation)
            {
                // A placeholder target with empty host and folder and port 0 gives the FTP dialog
                // an empty form. It is never linked; NewFtpTarget builds the target that is linked
                // from the dialog's fields.
                FtpTarget blank = new FtpTarget(null, ServerType.Ftp, string.Empty, 0, string.Empty, null, null);
                using (EditFtpRemoteLocationDialog editFtp = new EditFtpRemoteLocationDialog(new WalletTargetLink(blank, Direction.Bidirectional, walletPath)))
                {
                    if (editFtp.ShowDialog(this) == DialogResult.OK)
                        TryLink(NewFtpTarget(editFtp), walletPath, editFtp.SyncDirection);
                }
            }
            else
            {
                using (SyncSetupAddDeviceForm addDevice = new SyncSetupAddDeviceForm(deviceType))
                {
                    // The && chain short-circuits, so the code prompt appears only after OK and a
                    // chosen target, and a refused code means no link.
                    if (addDevice.ShowDialog(this) == DialogResult.OK && addDevice.SelectedDeviceTarget != null && AuthorizeDevice(addDevice.SelectedDeviceTarget, deviceType))
                        TryLink(addDevice.SelectedDeviceTarget, walletPath, Direction.Bidirectional);
                }
            }
            // Runs whatever happened above, including a cancelled set-up dialog.
            RefreshLocations();
        }

        /// <summary>
        /// A device found on the network asks for the code it shows before it is linked; other devices need none.
        /// </summary>
        private bool AuthorizeDevice(Target target, DeviceType deviceType)
        {
            // Only IPhoneTarget and AndroidWirelessTarget ask for a code; every other target is
            // accepted at once.
            if (!(target is IPhoneTarget || target is AndroidWirelessTarget))
                return true;
            using (SyncSetupEnterAuthorizationCodeForm enterCode = new SyncSetupEnterAuthorizationCodeForm(target, deviceType))
                return enterCode.ShowDialog(this) == DialogResult.OK && enterCode.AuthorizationCodeValidated;
        }

        private static FtpTarget NewFtpTarget(EditFtpRemoteLocationDialog editFtp)
        {
            // Copies every field the dialog holds, the password included, into a new target.
            return new FtpTarget(editFtp.LocationName, editFtp.LocationType, editFtp.Host, editFtp.Port, editFtp.Folder, editFtp.UserName, editFtp.Password);
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            WalletTargetLink link = SelectedLink;
            // Double-clicking also lands here, so a double-click with nothing selected simply
            // returns.
            if (link == null)
                return;
            EditDialog edit;
            // The order matters: an FtpTarget gets the FTP dialog, and BlackBerry and Android
            // targets share one dialog. Every other target gets the plain EditDialog, which offers
            // the direction only.
            if (link.Target is FtpTarget)
                edit = new EditFtpRemoteLocationDialog(link);
            else if (link.Target is BlackBerryTarget || link.Target is AndroidTarget)
                edit = new EditBlackBerryDialog(link);
            else
                edit = new EditDialog(link);
            using (edit)
            {
                // A cancelled dialog returns without a refresh.
                if (edit.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    EditFtpRemoteLocationDialog editFtp = edit as EditFtpRemoteLocationDialog;
                    FtpTarget ftp = link.Target as FtpTarget;
                    // Only the server fields are compared: type, host, port, folder and user name.
                    // Changing the port from 21 to 2121 makes a new target, while a change of name
                    // or password alone edits the target in place.
                    if (editFtp != null && (editFtp.LocationType != ftp.ServerType || editFtp.Host != ftp.Host || editFtp.Port != ftp.Port
                        || editFtp.Folder != ftp.Folder || editFtp.UserName != ftp.UserName))
                    {
                        // Another server is another location: the wallet moves to it.
                        WalletTargetLinks.SetDirection(link, Direction.NotSyncing, null);
                        // The old link is set to NotSyncing first, so the refresh hides it.
                        // TryLink reports its own failure, so none reaches the catch below.
                        TryLink(NewFtpTarget(editFtp), link.WalletPath, edit.SyncDirection);
                    }
                    else
                    {
                        if (editFtp != null)
                        {
                            // Name and password are written straight onto the existing FtpTarget
                            // object.
                            ftp.Name = editFtp.LocationName;
                            ftp.Password = editFtp.Password;
                        }
                        else if (edit is EditBlackBerryDialog)
                            link.Target.Name = ((EditBlackBerryDialog)edit).LocationName;
                        // The direction is set only when the user changed it.
                        if (edit.SyncDirection != link.Direction)
                            WalletTargetLinks.SetDirection(link, edit.SyncDirection, ConfirmChangeWalletPath);
                    }
                }
                catch (Exception ex)
                {
                    // Errors from SetDirection are shown here; the refresh below still runs.
                    MessageBoxEx.Show(this, ex.Message, Properties.Resources.UnableToSyncCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            RefreshLocations();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            WalletTargetLink link = SelectedLink;
            if (link == null)
                return;
            // Answering No leaves the link untouched.
            if (MessageBoxEx.Show(this, string.Format("Stop syncing {0} with {1}?", Path.GetFileName(link.WalletPath), getLocationDisplayName(link.Target)),
                Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            try
            {
                // The link is not deleted. Its direction becomes NotSyncing, which
                // RefreshLocations filters out.
                WalletTargetLinks.SetDirection(link, Direction.NotSyncing, null);
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(this, ex.Message, Properties.Resources.UnableToSyncCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            RefreshLocations();
        }

        /// <summary>
        /// Shows the Dropbox sign-in page; returns the address Dropbox redirected to, or null.
        /// </summary>
        private string SignInToDropbox(string authorizeUrl, string redirectUrl)
        {
            using (DropboxLoginForm login = new DropboxLoginForm(authorizeUrl, redirectUrl))
            {
                login.ShowDialog(this);
                // Any result other than Success gives null, including the user closing the window.
                return login.LoginResult == DropboxLoginResult.Success ? login.RedirectUrl : null;
            }
        }

        private void buttonAddDropbox_Click(object sender, EventArgs e)
        {
            // The first cache has no target; it is used only to sign in.
            CloudServiceCache cache = new DropboxCloudService().createCloudServiceCache();
            CloudTarget target = null;
            // SignInToDropbox is handed over as the prompt. The signed-in target comes back
            // through the ref argument.
            CloudCacheResult result = cache.verifyLoginWithController(new Dropbox2LoginPrompt(SignInToDropbox), ref target);
            // A cancelled sign-in returns silently, while any other failure or a missing target
            // shows a warning.
            if (result == CloudCacheResult.Cancelled)
                return;
            if (result != CloudCacheResult.Success || target == null)
            {
                MessageBoxEx.Show(this, Properties.Resources.CannotAccessDropboxErrorMessage, Properties.Resources.CannotAccessDropboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (HasWallet)
                TryLink(target, walletPath, Direction.Bidirectional);
            else
                SetUpWalletsFromCloud(target, target.getCloudService().createCloudServiceCache(target));
            RefreshLocations();
        }

        /// <summary>
        /// Offers each wallet kept in the cloud account; an accepted one is copied to a local wallet
        /// in the folder the user picks, which is then synced with the account.
        /// </summary>
        private void SetUpWalletsFromCloud(CloudTarget target, CloudServiceCache cache)
        {
            List<string> cloudWallets = new List<string>();
            // A failed read and an empty list give the same message.
            if (cache.getCloudWalletList(target, ref cloudWallets) != CloudCacheResult.Success || cloudWallets.Count == 0)
            {
                MessageBoxEx.Show(this, "No wallets are kept in this account yet.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            foreach (string cloudWalletName in cloudWallets)
            {
                // A cloud name Home.wlt gives Home, which names both the prompt and the local
                // file.
                string name = Path.GetFileNameWithoutExtension(cloudWalletName);
                if (MessageBoxEx.Show(this, string.Format("Set up the wallet {0} from the cloud on this computer?", name), Text,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    continue;

                CloudWalletInterface cloudWallet = target.createCloudWalletWithName(cloudWalletName);
                string folder;
                string password = string.Empty;
                // A password-protected cloud wallet goes through a form that returns both the
                // folder and the password. Without one, only a folder is asked for.
                if (cloudWallet.DoesCloudWalletHavePassword())
                {
                    using (AddCloudWalletSyncSetupForm setup = new AddCloudWalletSyncSetupForm(name, cloudWallet, false))
                    {
                        // Cancelling skips this wallet and moves on to the next one offered.
                        if (setup.ShowDialog(this) != DialogResult.OK)
                            continue;
                        folder = setup.LocalWalletSyncPath;
                        password = setup.CloudWalletPassword;
                    }
                }
                else
                {
                    using (SelectNewPathForm selectPath = new SelectNewPathForm(name + ".wlt"))
                    {
                        if (selectPath.ShowDialog(this) != DialogResult.OK)
                            continue;
                        folder = selectPath.LocalWalletSyncPath;
                    }
                }

                // The folder C:\Wallets and the name Home give C:\Wallets\Home.wlt.
                string localPath = Path.Combine(folder, name + ".wlt");
                // A failed extraction warns and skips this wallet without linking it.
                if (!cloudWallet.ExtractWalletToFile(localPath, password))
                {
                    MessageBoxEx.Show(this, Properties.Resources.CloudWalletPasswordValidationDownloadFailedMessage, Properties.Resources.CloudWalletPasswordValidationFailedCaption,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    continue;
                }
                // The path is recorded only when the link was made.
                if (TryLink(target, localPath, Direction.Bidirectional))
                    localWalletsSetupFromCloud.Add(localPath);
            }
        }

        private void buttonSyncNow_Click(object sender, EventArgs e)
        {
            // The flag is set before Close so the caller can read SyncNow once the form has
            // closed.
            syncNow = true;
            Close();
        }

        /// <summary>
        /// Edit is reached both by its button and by double-clicking a row. Each selection change
        /// re-runs UpdateButtons, so Edit and Remove follow the selection.
        /// </summary>
        private void InitializeComponent()
        {
            listViewLocations = new ListViewEx { Name = "listViewLocations", Location = new Point(12, 12), Size = new Size(456, 220), View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            listViewLocations.Columns.Add("Location", 190);
            listViewLocations.Columns.Add("Direction", 150);
            listViewLocations.Columns.Add("Wallet", 110);
            buttonAdd = new ButtonX { Name = "buttonAdd", Text = "Add...", Location = new Point(480, 12), Size = new Size(100, 24) };
            buttonAddDropbox = new ButtonX { Name = "buttonAddDropbox", Text = "Add Dropbox...", Location = new Point(480, 42), Size = new Size(100, 24) };
            buttonEdit = new ButtonX { Name = "buttonEdit", Text = "Edit...", Location = new Point(480, 72), Size = new Size(100, 24) };
            buttonRemove = new ButtonX { Name = "buttonRemove", Text = "Remove", Location = new Point(480, 102), Size = new Size(100, 24) };
            buttonSyncNow = new ButtonX { Name = "buttonSyncNow", Text = "Sync Now", Location = new Point(399, 242), Size = new Size(85, 24) };
            buttonClose = new ButtonX { Name = "buttonClose", Text = "Close", Location = new Point(490, 242), Size = new Size(90, 24), DialogResult = DialogResult.Cancel };
            listViewLocations.SelectedIndexChanged += (sender, e) => UpdateButtons();
            listViewLocations.DoubleClick += new EventHandler(buttonEdit_Click);
            buttonAdd.Click += new EventHandler(buttonAdd_Click);
            buttonAddDropbox.Click += new EventHandler(buttonAddDropbox_Click);
            buttonEdit.Click += new EventHandler(buttonEdit_Click);
            buttonRemove.Click += new EventHandler(buttonRemove_Click);
            buttonSyncNow.Click += new EventHandler(buttonSyncNow_Click);

            Controls.AddRange(new Control[] { listViewLocations, buttonAdd, buttonAddDropbox, buttonEdit, buttonRemove, buttonSyncNow, buttonClose });
            CancelButton = buttonClose;
            ClientSize = new Size(592, 278);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "SyncManagerForm";
            Text = "Sync Manager";
        }
    }
}
