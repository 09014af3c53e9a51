/*
 * Opens, creates and closes wallets for the main window and adds categories and cards to the open
 * one. OpenWallet is the hub: it opens or reopens the file into the shared wallet field, turns
 * each open failure into a prompt that gives up, retries read-only, upgrades the file or goes back
 * to the open dialog, asks for the password, then rebuilds the navigation pane, tree or template
 * list and ribbon. UpgradeWalletFile and PromptForPassword share exportPath, so a password typed
 * during an upgrade is handed to the password form of the same open. Closing goes through
 * closeWallet, which closes the file and then resets the interface through closeWalletInUI;
 * CreateNewWallet closes first, creates the file, then opens it.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Rendering;
using DevComponents.DotNetBar.SuperGrid;
using DevComponents.WinForms.Drawing;
using DBWalletDotNet;
using System.Globalization;
using System.Resources;
using eWallet.Properties;
using System.Reflection;
using System.Security.Permissions;
using System.ComponentModel;
using DevComponents.DotNetBar.SuperGrid.Style;
using App.Ribbon;
using App.Storage;
using Diagnostics;
using Dialogs;
using NAIboCWO2UxrObq9ugb;
using Persistence;
using RecentWalletsData;
using RegistrationCards;
using OpenWalletForm = eWallet.OpenWalletDialog;
using StringUtilities = NAIboCWO2UxrObq9ugb.Utilities;

namespace eWallet
{
    public partial class MainForm : DevComponents.DotNetBar.RibbonForm, IMessageFilter
    {
        #region Private methods
        /// <summary>
        /// Shows the open dialog and opens the chosen file. Returns true when the dialog is
        /// cancelled or names no file, and whenever OpenWallet returns true; returns false after
        /// the cloud wallet information was shown, after a bad extension or when OpenWallet failed.
        /// </summary>
        private bool ShowOpenWalletDialog()
        {
            using (OpenWalletForm owf = new OpenWalletForm())
            {
                if (owf.ShowDialog() == DialogResult.Cancel)
                    return true;
                // Asking for cloud wallet information shows that form only; nothing is opened and
                // the current wallet stays open.
                if (owf.ShowCloudWalletInfo)
                {
                    using (CloudWalletInfoForm cwif = new CloudWalletInfoForm())
                    {
                        cwif.ShowDialog();
                    }
                    return false;
                }
                if (string.IsNullOrEmpty(owf.WalletFileToOpen))
                    return true;
                // Only the .wlt extension is accepted, compared without case, so "Home.WLT" passes
                // and "Home.txt" is refused before the current wallet is closed.
                if (!string.Equals(Path.GetExtension(owf.WalletFileToOpen), ".wlt", StringComparison.OrdinalIgnoreCase))
                {
                    MessageBoxEx.Show(Resources.ErrorOpeningWalletBadExtension, Resources.ErrorOpeningWalletCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                // The current wallet is closed before the new one is tried, so a failed open
                // leaves no wallet open.
                closeWallet(false);
                if (!OpenWallet(owf.WalletFileToOpen, false, false))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Gives the card list view a selection look matching the tree's: the first and last
        /// colours of the Office 2007 tree selection gradient go into a new renderer, with the
        /// current list view border and column colours. Another renderer, another fill type or an
        /// empty gradient leaves the list view as it is; with three gradient stops, stops 0 and 2
        /// are used and the middle one is dropped.
        /// </summary>
        private void ApplyListViewRenderer()
        {
            Office2007Renderer o2k7 = GlobalManager.Renderer as Office2007Renderer;
            if (o2k7 == null)
                return;
            GradientFill fill = o2k7.ColorTable.AdvTree.Selection.HighlightCells.Fill as GradientFill;
            if (fill == null)
                return;
            if (fill.InterpolationColors.Count == 0)
                return;
            Color gs = fill.InterpolationColors[0].Color;
            Color ge = fill.InterpolationColors[fill.InterpolationColors.Count - 1].Color;
            Office2007Renderer newRenderer = new Office2007Renderer();
            newRenderer.ColorTable.ListViewEx.Border = o2k7.ColorTable.ListViewEx.Border;
            newRenderer.ColorTable.ListViewEx.ColumnBackground = o2k7.ColorTable.ListViewEx.ColumnBackground;
            newRenderer.ColorTable.ListViewEx.ColumnSeparator = o2k7.ColorTable.ListViewEx.ColumnSeparator;
            newRenderer.ColorTable.ListViewEx.SelectionBackground.Start = gs;
            newRenderer.ColorTable.ListViewEx.SelectionBackground.End = ge;
            newRenderer.ColorTable.ListViewEx.SelectionBorder = Color.Transparent;
            mainListView.RenderMode = eRenderMode.Custom;
            mainListView.Renderer = newRenderer;
        }

        /// <summary>
        /// Opens the wallet at path into the wallet field and shows it. changeOnly keeps the
        /// current Wallet object and only reopens it, skipping the password form unless the reopen
        /// throws PasswordException, the no-password warning and the recent list. Returns false
        /// when the open was given up after an error; true on success, when the password form was
        /// cancelled, or when the call was only queued to the UI thread.
        /// </summary>
        private bool OpenWallet(string path, bool readOnly, bool changeOnly)
        {
            bool prompt = false;

            // From another thread the same call is queued to the UI thread with BeginInvoke, and
            // this call returns true at once without waiting for its result.
            if (navigationPane.InvokeRequired)
                navigationPane.BeginInvoke(new InvokeOpenWallet(OpenWallet), new object[] { path, readOnly, changeOnly });
            else
            {
                walletFilePath = path;
                // Template wallets keep the import path and the hidden-items toggle; any other
                // wallet clears the import path and hides the toggle before opening.
                bool templateWallet = DBWalletDotNet.Templates.IsTemplateWallet(walletFilePath);
                if (!templateWallet)
                    importPath = string.Empty;
                if (!templateWallet)
                    hiddenToggleButton.Visible = false;

                SetQatVisible(true);

                // A missing file is reported before a new Wallet object is created, so the wallet
                // field is left unchanged.
                if (!File.Exists(walletFilePath))
                {
                    MessageBoxEx.Show(Resources.WalletDoesntExist, Resources.WalletDoesntExistCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // A full open makes a new Wallet object; a reopen keeps the current one.
                if (!changeOnly)
                    wallet = new DBWalletDotNet.Wallet();
                try
                {
                    if (changeOnly)
                    {
                        // When the current wallet has no path, a reopen does nothing here.
                        if (wallet.Path != null)
                            wallet.Reopen();
                    }
                    else
                    {
                        wallet.Open(walletFilePath, readOnly);

                        // A writable open of an older-format file is upgraded before use: the
                        // wallet is closed, the file upgraded, and the wallet opened again.
                        // Read-only opens skip this and use the file as it is.
                        if (wallet.WalletFormatVersion < WalletBase.DefaultDbVersion && !readOnly)
                        {
                            wallet.Close();

                            if (!UpgradeWalletFile(walletFilePath, false))
                            {
                                walletFilePath = string.Empty;
                                return false;
                            }
                            wallet.Open(walletFilePath, readOnly);
                        }
                    }
                }
                catch (WalletPreviousVersionException)
                {

                    // The library refused the old format outright: after a successful upgrade the
                    // whole open is run again, always writable, and its result is returned.
                    if (!UpgradeWalletFile(walletFilePath, false))
                    {
                        walletFilePath = string.Empty;
                        return false;
                    }
                    return OpenWallet(walletFilePath, false, changeOnly);
                }
                catch (WalletFutureVersionException)
                {
                    // The file has a newer format than this program knows: No gives up, Yes goes
                    // back to the open dialog to choose another file.
                    if (MessageBoxEx.Show(string.Format(CultureInfo.CurrentCulture, Resources.NewerFileFormatMessage, walletFilePath), Resources.NewerFileFormatCaption,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        walletFilePath = string.Empty;
                        return false;
                    }
                    else
                        return ShowOpenWalletDialog();
                }
                catch (AccessDeniedIOException)
                {
                    // Access denied: Yes opens the same file read-only instead, by calling
                    // OpenWallet again with readOnly set.
                    string msg = string.Format(CultureInfo.CurrentCulture, Resources.ReadOnlyWalletMessage, walletFilePath);
                    var taskDialogInfo = new TaskDialogInfo(string.Empty, eTaskDialogIcon.Shield, Resources.ReadOnlyWalletCaption, msg, eTaskDialogButton.Yes | eTaskDialogButton.No);
                    if (DevComponents.DotNetBar.TaskDialog.Show(taskDialogInfo) == eTaskDialogResult.No)
                    {
                        walletFilePath = string.Empty;
                        return false;
                    }
                    else
                        return OpenWallet(walletFilePath, true, changeOnly);
                }
                catch (SharingViolationIOException)
                {
                    // The file is in use elsewhere; as with access denied, Yes retries read-only.
                    // Ampersands in the path are escaped for the message.
                    if (MessageBoxEx.Show(string.Format(CultureInfo.CurrentCulture, Resources.InUseWalletMessage, StringUtilities.EscapeAmpersands(walletFilePath)), Resources.InUseWalletCaption, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.No)
                    {
                        walletFilePath = string.Empty;
                        return false;
                    }
                    else
                        return OpenWallet(walletFilePath, true, changeOnly);
                }
                catch (DBWalletException)
                {
                    // Any other wallet error offers the open dialog again.
                    if (MessageBoxEx.Show(string.Format(CultureInfo.CurrentCulture, Resources.ErrorOpeningWallet, walletFilePath), Resources.ErrorOpeningWalletCaption,
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        walletFilePath = string.Empty;
                        return false;
                    }
                    else
                        return ShowOpenWalletDialog();
                }
                catch (WalletLockedException)
                {
                    // Too many wrong passwords have locked the wallet; Yes offers another file
                    // through the open dialog.
                    if (MessageBoxEx.Show(Resources.WalletLockedPasswordAttemptsExceeded, Resources.WalletLockedPasswordAttemptsExceededCaption,
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No)
                    {
                        walletFilePath = string.Empty;
                        return false;
                    }
                    else
                        return ShowOpenWalletDialog();
                }
                catch (FileNotFoundException)
                {
                    MessageBoxEx.Show(Resources.WalletDoesntExist, Resources.WalletDoesntExistCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    walletFilePath = string.Empty;
                    return false;
                }
                catch (PasswordException)
                {
                    // A password is needed: the password form below is shown even when changeOnly
                    // is set.
                    prompt = true;
                }
                catch (WalletCorruptException)
                {
                    MessageBoxEx.Show(Resources.ErrorOpeningWalletCorruptFile, Resources.ErrorOpeningWalletCaption,
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    walletFilePath = string.Empty;
                    return false;
                }
                // A full open of a wallet with a password always asks for it; a reopen asks only
                // when it failed with PasswordException.
                if ((!changeOnly && !wallet.IsNoPassword) || prompt)
                {
                    // exportPath may hold a password PromptForPassword returned during an upgrade
                    // earlier in this open; it is handed to the form.
                    using (EnterPasswordForm epf = new EnterPasswordForm(wallet, walletFilePath, true, exportPath,
                        wallet.Hint))
                    {
                        // Cancel closes the wallet and returns true, the same value as success,
                        // not false as after an error.
                        if (epf.ShowDialog() == DialogResult.Cancel)
                        {
                            if (wallet != null)
                                wallet.Close();
                            walletFilePath = string.Empty;
                            return true;
                        }
                        // After the last allowed attempt the wallet is closed with the full
                        // cleanup, including the interface reset, and false is returned.
                        if (epf.MaximumPasswordAttemptsExceeded)
                        {
                            CloseWalletWithCleanup(false);
                            walletFilePath = string.Empty;
                            return false;
                        }
                    }
                    // The handed-on password is cleared once the form has closed, so a later open
                    // does not reuse it.
                    exportPath = string.Empty;
                }
                UpdateTitle(wallet);

                // The template wallet is shown under the templates caption, others by file name,
                // so Home.wlt becomes "Home". The button text escapes ampersands so an & in the
                // name is shown and not taken as a mnemonic.
                string showName = templateWallet ? Resources.eWalletTemplates : Path.GetFileNameWithoutExtension(walletFilePath);
                navigationPane.TitlePanel.Text = showName;
                navigationButton.Text = StringUtilities.EscapeAmpersands(showName);

                navigationPane.RecalcLayout();
                // Raises the button's click so the pane switches to the wallet panel, then marks
                // the button checked.
                navigationButton.RaiseClick();
                navigationButton.Checked = true;

                // Template wallets list their cards in the list view on the notifications tab,
                // with the list renderer set first; normal wallets fill the wallet tree on the
                // cards tab.
                if (templateWallet)
                {
                    mainTabControl2.SelectedTab = notificationsTabItem;
                    mainTabControl2.Refresh();
                    ApplyListViewRenderer();
                    PopulateCardListView();
                    hiddenToggleButton.Visible = true;
                }
                else
                {
                    PopulateWalletTree();
                    mainTabControl2.SelectedTab = cardsTab;
                    mainTabControl2.Refresh();
                }

                SelectRibbonTabForDisplayMode(StartupPage.CardAction.WalletExplorer);
                UpdateRibbonGroupVisibility(templateWallet ? StartupPage.CardAction.TemplateWallet : StartupPage.CardAction.NormalWallet);
                UpdateEmergencyResetStatus();

                // Only a normal wallet's path is stored in the DatabaseFile setting; a template
                // wallet never replaces it.
                if (!templateWallet)
                {
                    Settings.Default.DatabaseFile = walletFilePath;
                    PersistenceExtensions.SaveSettingsSafely(Settings.Default);
                }

                // A full open of a wallet without a password warns while the wallet's nag flag is
                // on; turning the warning off is committed to the wallet, and the user can go
                // straight to setting a password.
                if (!changeOnly && wallet.IsNoPassword && wallet.IsNoPasswordNagTurnedOn && !templateWallet)
                {
                    using (NoPasswordWarningDialog npwd = new NoPasswordWarningDialog(Path.GetFileName(walletFilePath)))
                    {
                        npwd.ShowDialog();
                        if (npwd.SuppressNoPasswordWarning)
                        {
                            wallet.IsNoPasswordNagTurnedOn = false;
                            wallet.Commit();
                        }
                        if (npwd.SetPassword)
                        {
                            using (SecurityManagerForm sm = new SecurityManagerForm(wallet, SecurityManagerMode.SetPasswordOnly,
                                null))
                            {
                                sm.ShowDialog();
                            }
                        }
                    }
                }
                // The quick access toolbar, made visible before the open, stays visible only for
                // normal wallets.
                SetQatVisible(!templateWallet);
                UpdateItemAvailability();

                // Reopens and template wallets do not enter the recent wallets list.
                if (!changeOnly && !templateWallet)
                {
                    RecentWalletsStore.AddRecentWallet(walletFilePath);
                }

                // Right after registration, a wallet without a registration card offers to add one
                // and reveals it if created; the flag is cleared first so the offer is made only
                // once.
                if (TrialUtilities.JustRegistered && !RegistrationCardFactory.HasRegistration(wallet))
                {
                    TrialUtilities.JustRegistered = false;
                    using (AddRegCardDialog arcd = new AddRegCardDialog(wallet))
                    {
                        if (arcd.ShowDialog() == DialogResult.Yes && arcd.RegCardCreated)
                            RevealCard(arcd.RegCardId);
                    }
                }

                // During evaluation, a wallet already holding a registration card is used to
                // register the program; the flag is cleared before trying, and on success the
                // status bar labels are updated.
                if (TrialUtilities.PromptRegWithCard && trialState == TrialUtilities.TrialState.Evaluating &&
                    RegistrationCardFactory.HasRegistration(wallet))
                {
                    TrialUtilities.PromptRegWithCard = false;
                    if (TrialUtilities.RegisterTrial(new TrialExpireData(), out trialState, wallet))
                        buttonItemRegister_Click();
                }
                searchTextBox.Focus();
            }
            return true;
        }
        /// <summary>
        /// Builds the window title from the wallet's file name, e.g. "eWallet - Home" for Home.wlt,
        /// plus the read-only suffix when it applies; with no open wallet it is just "eWallet".
        /// Ampersands are escaped unless the native Windows scheme is in use, and a debug flag
        /// appends the assembly version.
        /// </summary>
        private void UpdateTitle(DBWalletDotNet.Wallet w)
        {
            string theTitle = "eWallet";
            if (w != null && w.IsOpen)
            {
                string walletName = Path.GetFileNameWithoutExtension(w.Path);
                if (activation.GetWindowsSchemeKind() != RibbonThemeManager.WindowsSchemeKind.Native)
                    walletName = StringUtilities.EscapeAmpersands(walletName);
                theTitle += " - " + walletName;
                if (w.IsReadOnly)
                    theTitle += Resources.ReadOnlyMainformTitle;
            }
            if (DebugFlags.VersionOnTitleBar)
                Text = theTitle + "  ( " + Assembly.GetExecutingAssembly().GetName().Version + " )";
            else
                Text = theTitle;
        }

        /// <summary>
        /// Upgrades an old-format wallet file through the library, using a temporary folder and
        /// PromptForPassword for the password. With optional set, No keeps the old file and returns
        /// true so opening can go on; when required, No returns false. It returns false as well
        /// when the library reports failure or the file is read-only, in use or locked, each with
        /// its own message.
        /// </summary>
        private bool UpgradeWalletFile(string filePath, bool optional)
        {
            if (optional)
            {
                if (MessageBoxEx.Show(string.Format(CultureInfo.CurrentCulture, Resources.OldFileFormatUpgradeOptionalMessage, filePath),
                    Resources.OldFileFormatCaption,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return true;
                }
            }
            else
                if (MessageBoxEx.Show(string.Format(CultureInfo.CurrentCulture, Resources.OldFileFormatMessage, filePath), Resources.OldFileFormatCaption,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return false;
                }

            ReadOnlyCollection<string> warningMessages;
            try
            {
                if (!Wallet.UpgradeWalletToCurrentVersion(filePath, AppFolders.GetTempFolder(true),
                        new ProvidePassword(PromptForPassword), out warningMessages))
                {
                    return false;
                }
            }
            catch (AccessDeniedIOException)
            {
                MessageBoxEx.Show(string.Format(CultureInfo.CurrentCulture, Resources.UpgradeReadOnlyWalletMessage, filePath),
                                Resources.UpgradeReadOnlyWalletCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            catch (SharingViolationIOException)
            {
                MessageBoxEx.Show(string.Format(CultureInfo.CurrentCulture, Resources.UpgradeInUseWalletMessage, filePath),
                                Resources.UpgradeInUseWalletCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            catch (WalletLockedException)
            {
                MessageBoxEx.Show(Resources.UpgradeWalletLockedPasswordAttemptsExceeded, Resources.WalletLockedPasswordAttemptsExceededCaption,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Warnings the upgrade produced are shown together in one dialog after it succeeded.
            if (warningMessages.Count > 0)
            {
                using (WalletUpgradeWarningsDialog wuwd = new WalletUpgradeWarningsDialog(warningMessages))
                {
                    wuwd.ShowDialog();
                }
            }
            return true;
        }

        /// <summary>
        /// Password callback for the upgrade. A call after a failed attempt first says the password
        /// was wrong. Returns null when the current wallet object has no password or the form is
        /// cancelled; otherwise returns the typed password and keeps it in exportPath for the
        /// password form of OpenWallet.
        /// </summary>
        private string PromptForPassword(string filePath, string hintMsg, int numFailedAttempts)
        {
            // Cleared first, so a cancelled or skipped prompt leaves no earlier password behind.
            exportPath = string.Empty;
            if (numFailedAttempts > 0)
                MessageBoxEx.Show(Resources.IncorrectPasswordError, Resources.IncorrectPasswordCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            if (!wallet.IsNoPassword)
            {
                using (EnterPasswordForm epf = new EnterPasswordForm(wallet, filePath, false, string.Empty, hintMsg))
                {
                    if (epf.ShowDialog() == DialogResult.Cancel)
                        return null;
                    exportPath = epf.Password;
                    return exportPath;
                }
            }
            else
                return null;
        }

        /// <summary>
        /// Resets the window to its no-wallet state: title, navigation captions, card title, tree
        /// and list, ribbon and item state, and the open-wallet display mode. From another thread
        /// it queues itself on the UI thread and returns.
        /// </summary>
        private void closeWalletInUI()
        {
            if (navigationPane.InvokeRequired)
            {
                navigationPane.BeginInvoke(new InvokeCloseWalletInUI(closeWalletInUI));

                return;
            }
            UpdateTitle(null);
            navigationButton.Text = Resources.WalletCaption;
            navigationPane.TitlePanel.Text = Resources.WalletCaption;
            navigationPane.RecalcLayout();

            SetCardTitle(Resources.CardCaption, null, false);
            ClearWalletTree();
            mainListView.Items.Clear();
            // The ribbon tab is chosen again only while the ribbon is expanded.
            if (ribbonControl.Expanded)
                SelectRibbonTabForDisplayMode(StartupPage.CardAction.WalletExplorer);
            UpdateWalletMenuEnabledState();
            UpdateRibbonGroupVisibility(StartupPage.CardAction.NormalWallet);
            UpdateItemAvailability();
            SetDisplayMode(DisplayMode.OpenWallet, 0L);
            UpdateEmergencyResetStatus();
        }

        /// <summary>
        /// Closes the wallet file and clears walletFilePath; the interface is reset unless the
        /// application is closing. Callers that open or create another wallet call this first.
        /// </summary>
        public void closeWallet(bool closingApplication)
        {
            // Focus moves off the current control before the wallet closes; this is skipped off
            // the UI thread, where controls must not be touched.
            if (!InvokeRequired)
                SelectNextControl(this, true, true, true, true);

            if (wallet != null)
            {
                wallet.Close();
                // An automatic backup of the closed file is made only while no status text is
                // shown; walletFilePath still holds the path here and is cleared just after.
                if (string.IsNullOrEmpty(currentStatusText))
                    CreateAutomaticBackup(walletFilePath);
            }
            walletFilePath = string.Empty;
            if (!closingApplication)
                closeWalletInUI();
        }

        /// <summary>
        /// Closes the wallet after saving what an open view still holds: picture notes in design
        /// mode or a note card are saved, and the compute space view is left for the card view.
        /// With quitting the window closes too; otherwise item availability is updated.
        /// </summary>
        private void CloseWalletWithCleanup(bool quitting)
        {
            if (currentDisplayMode == ViewMode.PictureNotes && notesPictureDisplay != null && notesPictureDisplay.DesignMode)
                notesPictureDisplay.SaveNotes();
            if (currentDisplayMode == ViewMode.NoteCard && activeView != null)
                activeView.SaveNote();
            if (currentDisplayMode == ViewMode.ComputeSpace)
                ShowCardView(true);

            closeWallet(quitting);
            if (quitting)
                Close();
            else
                UpdateItemAvailability();
        }

        /// <summary>
        /// Runs the new wallet wizard; on OK the current wallet is closed, the file is created with
        /// its first category and opened writable, and the Sync Manager is shown if the wizard
        /// asked for sync, starting a sync if chosen there. A failed create leaves no wallet open,
        /// as the old one is already closed.
        /// </summary>
        private void CreateNewWallet()
        {
            using (NewWalletWizardForm nww = new NewWalletWizardForm())
            {
                if (nww.ShowDialog() == DialogResult.Cancel)
                    return;

                closeWallet(false);
                if (!TryCreateWallet(nww.WalletPath, nww.Password, nww.Hint))
                    return;

                OpenWallet(nww.WalletPath, false, false);
                if (nww.SetupSync)
                {
                    using (SyncManagerForm smf = new SyncManagerForm(nww.WalletPath))
                    {
                        smf.ShowDialog();

                        if (smf.SyncNow)
                            StartSync(SyncStartMethod.Other);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the wallet file with its password and hint, then opens it once to add a category
        /// and commit. Any DBWalletException in these steps shows the create error and returns
        /// false.
        /// </summary>
        private static bool TryCreateWallet(string path, string password, string hint)
        {
            try
            {
                WalletBase.Create(path, password, hint);
                // A new wallet holds one top-level category, the place of its first card.
                using (Wallet newWallet = new Wallet())
                {
                    newWallet.Open(path, false);
                    newWallet.Categories.Add(new Category { Name = "My Cards" });
                    newWallet.Commit();
                }
            }
            catch (DBWalletException)
            {
                ErrorDialogs.ShowCommitError(Resources.ErrorCreatingWalletCaption, Resources.ErrorCreatingWallet);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds a category under the selected item after the new category dialog; nothing happens
        /// for a selected card. Defaults follow from the chosen kind, Regular when the dialog gave
        /// none: default card kind, its template description and the standard icon. The tree node
        /// is added only after the commit succeeded.
        /// </summary>
        private void AddCategory()
        {
            if (wallet == null || !wallet.IsOpen)
                return;

            WalletItemInfo info = GetSelectedItemInfo();
            if (info == null)
                return;
            if (info.IsCard)
                return;
            // Selecting category 12 gives parent 12; selecting the wallet node gives parent 0, a
            // top-level category.
            long parentId = info.IsCategory ? info.Id : 0;

            // A negative id is refused as a parent.
            if (parentId < 0)
                return;

            string name = string.Empty;
            CategoryKind? newCatKind = null;
            using (NewCategoryDialog ncd = new NewCategoryDialog(wallet))
            {
                if (ncd.ShowDialog() != DialogResult.OK)
                    return;
                name = ncd.SelectedCategoryName;
                newCatKind = ncd.SelectedCategoryType;
            }
            if (newCatKind == null)
                newCatKind = CategoryKind.Regular;
            Category newcat = new Category();
            newcat.Name = name;
            newcat.ParentId = parentId;
            newcat.DefaultCardKind = Category.GetDefaultCardKindForCategoryKind(newCatKind.Value);
            newcat.DefaultCardTemplate = Card.GetDescriptionForCardKind(newcat.DefaultCardKind);
            newcat.StandardIcon = Category.GetStandardIconCardKindForCategoryKind(newCatKind.Value);
            try
            {
                wallet.Categories.Add(newcat);
                wallet.Commit();
                addTreeNode(newcat);
            }
            catch (DBWalletException)
            {
                ErrorDialogs.ShowCommitError(Resources.ErrorCommitCaption, Resources.ErrorCreatingCategory);
            }
            return;
        }

        /// <summary>
        /// Adds a card from a template after the new card dialog. In a normal wallet it goes into
        /// the selected category or the category of the selected card; in the template wallet into
        /// the first top-level category. Templates come from a temporary Templates copy, given
        /// callbacks for passwords and for confirming a recreated template, and disposed when done.
        /// </summary>
        private void AddCard()
        {
            if (wallet == null || !wallet.IsOpen)
                return;

            bool isTemplateWallet = DBWalletDotNet.Templates.IsTemplateWallet(wallet.Path);

            // isClosing is true only for a normal wallet that holds no cards yet, and is passed on
            // to the new card dialog.
            if (!isTemplateWallet && wallet.Cards.AllCards.Count <= 0)
                isClosing = true;
            else
                isClosing = false;

            long parentId = 0;
            if (!isTemplateWallet)
            {
                WalletItemInfo info = GetSelectedItemInfo();
                if (info == null || info.IsWallet)
                    return;
                if (info.IsCategory)
                    parentId = info.Id;
                else
                {
                    // A selected card gives its own category: a card in category 7 adds the new
                    // card to 7.
                    Card c = new Card(wallet, info.Id);
                    parentId = c.CategoryId;
                }
                // A parent of 0 or below is refused, so a card is never added at wallet level.
                if (parentId <= 0)
                    return;
            }
            else
                // Add to the first category.
            {
                // With no top-level category the template wallet gets no card.
                ReadOnlyCollection<long> childCats = wallet.Categories.GetChildCategoryIds(0);
                if (childCats.Count <= 0)
                    return;
                parentId = childCats[0];
            }

            using (DBWalletDotNet.Templates templateWalletCopy = new DBWalletDotNet.Templates(
                    AppFolders.GetTempFolder(true),
                    new ProvidePassword(PromptPassword),
                    new DeleteTemplate(ConfirmRecreateTemplate)))
            {
                var name = string.Empty;
                long? templateCardId = null;

                using (NewCardDialog ncd = new NewCardDialog(wallet, parentId, templateWalletCopy, isClosing))
                {
                    if (ncd.ShowDialog() != DialogResult.OK)
                        return;

                    name = ncd.CardName;
                    templateCardId = ncd.SelectedTemplateCardId;
                }

                // An empty name or no chosen template adds nothing, even after OK.
                if (string.IsNullOrEmpty(name) || templateCardId == null)
                    return;

                // The card is built from the template card; it enters the wallet only through the
                // Add below.
                Card newCard = templateWalletCopy.NewCard(templateCardId.Value);
                try
                {
                    newCard.Name = name;
                    // Website login, web address, credit card and the identity kind keep their
                    // first field from the template; every other kind gets the card name there.
                    if (newCard.Kind != CardKind.WebSiteLogin &&
                        newCard.Kind != CardKind.WebAddress &&
                        newCard.Kind != CardKind.CreditCard &&
                        newCard.Kind != CardKind.Identity_STN_DLN)
                    {
                        newCard.SetFieldValue(newCard.AllFaceFields[0], name);	// Set it to the first item on the card.
                    }

                    newCard.CategoryId = parentId;
                    // Email cards get the view kind Always.
                    if (newCard.Kind == CardKind.Email)
                    {
                        newCard.ViewKind = ViewKind.Always;
                    }
                    // Colours come from the display table for the card kind only when the template
                    // set neither; a template with just one colour keeps it and the other stays
                    // unset.
                    if (newCard.TextColor == null)
                    {
                        if (newCard.BackgroundColor == null)
                        {
                            CardDisplayData cdd = CardDisplay.displayData[(int)newCard.Kind.Value];
                            newCard.TextColor = cdd.TextColor;
                            newCard.BackgroundColor = cdd.BackgroundColor;
                        }
                    }
                    // Add and Commit share the handlers below: space limits of the card, the cards
                    // section and the wallet each get their own message, any other wallet error
                    // the commit error, and each returns before the tree or list changes.
                    wallet.Cards.Add(newCard);
                    wallet.Commit();
                }
                catch (CardOutOfSpaceException)
                {
                    MessageBoxEx.Show(Resources.CardOutOfSpace, Resources.CardNotAddedCaption,
                               MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                catch (CardsSectionOutOfSpaceException)
                {
                    MessageBoxEx.Show(Resources.CardDataOutOfSpaceWhileAdding, Resources.CardNotAddedCaption,
                               MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                catch (WalletOutOfSpaceException)
                {
                    MessageBoxEx.Show(Resources.WalletOutOfSpace, Resources.CardNotAddedCaption,
                               MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                catch (DBWalletException)
                {
                    ErrorDialogs.ShowCommitError(Resources.ErrorCommitCaption, Resources.ErrorCreatingCard);
                    return;
                }

                // Only a committed card is shown: selected in the tree for a normal wallet, in the
                // list view for the template wallet.
                if (!isTemplateWallet)
                    addTreeNode(newCard, true);
                else
                    AddCardToListView(newCard, true);
            }
        }
        #endregion
    }
}
