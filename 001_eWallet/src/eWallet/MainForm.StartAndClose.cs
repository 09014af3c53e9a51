/*
 * Builds and tears down the main wallet window and keeps watch while it runs. The constructor
 * wires commands, the one-second inactivity timer, the message filter and private fonts.
 * OnFormLoad migrates settings, reads command-line arguments and restores the window layout.
 * OnStartupCompleted then checks the trial, opens the start wallet and runs any pending first-run
 * action. While running, PreFilterMessage records the time of the last input, and CheckInactivity
 * compares it against the wallet's limit. OnMainFormClosing clears the clipboard, closes the
 * wallet, may run a closing sync and saves the window state; isLicensed, isDemoMode and the
 * pending flags carry decisions between these stages.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.SuperGrid;
using DevComponents.Editors;
using CalterioDotNetLibrary;

using eWallet.Properties;

using App.History;
using App.Migration;
using App.Ribbon;
using App.Storage;
using App.UpdateChecks;
using App.Versioning;
using NAIboCWO2UxrObq9ugb;
using Persistence;

using CardKind = DBWalletDotNet.CardKind;
using Fonts = eWallet.Properties.Resources;
using Wallet = DBWalletDotNet.Wallet;
using NumericConversions = NAIboCWO2UxrObq9ugb.Utilities;

namespace eWallet
{
    /// <summary>
    /// The "My Wallet" main form for eWallet.
    /// </summary>
    public partial class MainForm : RibbonForm, IMessageFilter
    {
#region "Constructor"
        /// <summary>
        /// Initializes a new instance of the <see cref="MainForm"/> class.
        /// </summary>
        /// <param name="args">Command line params.</param>
        /// <param name="exHandler">Global exception handler.</param>
        /// <param name="OneInstance"></param>
        public MainForm(string[] args, CustomExceptionHandler exHandler, OneApplicationInstance OneInstance)
        {
            // A second launch raises BringToForeground on the single-instance helper, which brings
            // this window to the front; the handler is only wired when a helper was passed in.
            if (OneInstance != null)
            {
                OneInstance.BringToForeground += new BringToForegroundEventHandler(BringToFrontHandler);
            }

            // Set the handler.
            customExceptionHandler = exHandler;

            // Controls must exist before the window attribute, commands and fonts below use them.
            InitializeComponent();

            string exePath;

            // Request rounded window corners.
            if (Environment.OSVersion.Version.Major == 10 && Environment.OSVersion.Version.Build >= 22000)
            {
                // Rounded corners are only requested on Windows 11, which reports major version 10
                // with build 22000 or later; older builds keep square corners.
                DWMWINDOWATTRIBUTE attribute = DWMWINDOWATTRIBUTE.DWMWA_WINDOW_CORNER_PREFERENCE;
                DWM_WINDOW_CORNER_PREFERENCE preference = DWM_WINDOW_CORNER_PREFERENCE.DWMWCP_ROUND;
                // Reading this.Handle creates the window handle if needed. The 4u is the byte size
                // of the preference, an int-sized enum.
                DwmSetWindowAttribute(this.Handle, attribute, ref preference, 4u);
            }

            CreateMutexes();

            // The raw command-line arguments are stored here and parsed later in OnFormLoad, both
            // as commands and as a wallet path.
            recentFiles = args;

            // Context menu-related commands!
            CategoryIconCommand = new Command();
            // Each command's Executed event goes to the handler named next to it, so a context
            // menu item only has to reference the command.
            CategoryIconCommand.Executed += new EventHandler(OnCategoryIconSelected);
            CardIconCommand = new Command();
            CardIconCommand.Executed += new EventHandler(OnCardIconSelected2);
            deleteItemCommand = new Command();
            deleteItemCommand.Executed += new EventHandler(ChooseCardIcon);
            copyItemCommand = new Command();
            copyItemCommand.Executed += new EventHandler(OnCardIconSelected);
            TemplateCommand = new Command();
            TemplateCommand.Executed += new EventHandler(OnDefaultCardTemplateSelected);

            // Wallet inactivity timer.
            inactivityTimer = new System.Windows.Forms.Timer();
            // The timer ticks once a second, so an inactivity timeout fires within about a second
            // of its limit.
            inactivityTimer.Interval = 1000;
            inactivityTimer.Enabled = true;
            inactivityTimer.Tick += new EventHandler(CheckInactivity);

            // Registering this form as a message filter lets PreFilterMessage see every keyboard
            // and mouse message on the UI thread, including those meant for child dialogs.
            Application.AddMessageFilter(this);

            #region Private Fonts

            // Private fonts collection
            exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // A missing font file is ignored, and the form falls back to whatever fonts are
            // installed. Other errors while loading a font are not caught here.
            try
            {
                this.FontCollection.AddFontFile(Path.Combine(exePath, "Fonts", "Inconsolata-Bold.ttf"));
                this.FontCollection.AddFontFile(Path.Combine(exePath, "Fonts", "Inconsolata-Regular.ttf"));
            }
            catch (FileNotFoundException)
            {
            }
            #endregion
        }
#endregion

#region "Form Resizing & Loading Methods"
        /// <summary>
        /// Let's issue do a few basic things the Designer won't allow VStudio to do!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFormLoad(object sender, EventArgs e)
        {
            // The theme manager is created first because RestoreRibbonState further down calls it.
            activation = new RibbonThemeManager(ribbonControl, expandablePanel, qatCustomizeItem, startButton);
            // Adjust the Ribbon control's height
            // due to the Startup button!
            ribbonControl.AutoSize = false;
            // Only the part above minOffset is scaled for DPI: 98 - 32 = 66 is scaled and the
            // fixed 32 is added back. If ScaleHeightByDpi returns 66 unchanged, the extra height
            // is 98, and the ribbon becomes 98 plus the strip height plus 2.
            int DPIrange = 98;
            int minOffset = 32;
            int IncreaseheightBy = NumericConversions.ScaleHeightByDpi(DPIrange - minOffset) + minOffset;

            ribbonControl.Height = IncreaseheightBy + ribbonControl.RibbonStrip.Height + 2;
            navigationPane.TitlePanel.Height = NumericConversions.ScaleHeightByDpi(26);

            // Handle an upgrade!
            if (Settings.Default.CanUpgrade)
            {
                // CanUpgrade is true in a freshly created settings store, so Upgrade copies the
                // previous version's user settings once. The flag is then cleared and saved, so
                // later starts skip this step.
                Settings.Default.Upgrade();
                Settings.Default.CanUpgrade = false;
                PersistenceExtensions.SaveSettingsSafely(Settings.Default);

                LegacySettingsMigrator.MigrateColorScheme();
            }
            // The pre-7.0 migration runs on every start, not only after an upgrade.
            LegacySettingsMigrator.MigrateFromPre70();

            // This runs only once. A user who already has a DatabaseFile configured keeps the
            // classic icons; a fresh install gets the new ones.
            if (!Settings.Default.SetOnce)
            {
                if (String.IsNullOrEmpty(Settings.Default.DatabaseFile))
                {
                    Settings.Default.UseClassicIcons = false;
                }
                else
                {
                    Settings.Default.UseClassicIcons = true;
                }
                Settings.Default.SetOnce = true;

                PersistenceExtensions.SaveSettingsSafely(Settings.Default);
            }

            #region First Run Checks

            // No stored version means a first run. A stored version that differs from the running
            // one means an update. Both cases show the navigation pane.
            if (String.IsNullOrEmpty(Settings.Default.LastAssemblyVersion))
            {
                isFirstRun = true;
                isNavPaneVisible = true;
            }
            else if (AssemblyInfo.GetVersionText() !=
                Settings.Default.LastAssemblyVersion)
            {
                isNavPaneVisible = true;
            }

            if ((isFirstRun) || (isNavPaneVisible))
            {
                // The current version is recorded so the next start counts as neither a first run
                // nor an update. The update time is reset to now.
                Settings.Default.LastAssemblyVersion = AssemblyInfo.GetVersionText();

                Settings.Default.SoftwareUpdateTime = DateTime.Now;
            }
            #endregion

            SyncDotNet.Main.SoftwareUpdateTime = Settings.Default.SoftwareUpdateTime;

            // This must run before any wallet is opened so that new wallets get the configured
            // database version.
            ApplyDefaultWalletVersion();

            bool hasargs = false;
            // A non-empty first argument means a file or command was passed, so the usual startup
            // wallet is not opened here; the arguments are handled below and in
            // OnStartupCompleted.
            if (recentFiles.Length > 0 && !String.IsNullOrEmpty(recentFiles[0]))
            {
                hasargs = true;
            }

            if (hasargs == false)
            {
                OpenStartupWallet();
            }

            // Update last access date.
            lastStatusRefresh = DateTime.Now;

            // Handle tooltips!
            superTooltip.Enabled = (!Settings.Default.DisableTooltips);
            superTooltip.BeforeTooltipDisplay +=
                new SuperTooltipEventHandler(PositionTooltip);
            this.KeyPreview = true;
            syncNotifier = new SyncDotNet.Notifier();
            syncNotifier.OnSyncStarting += new EventHandler<SyncDotNet.SyncStartingEventArgs>(syncNotifier_OnSyncStarting);
            syncNotifier.OnSyncEnded += new EventHandler(syncNotifier_OnSyncEnded);

            string windowState;
            Size windowSize;
            Point windowPosition;
            Rectangle bounds;
            string layoutPath;

            // Arguments are checked in order. Any of the three command words closes the form at
            // once, even if a path came earlier. Every other argument that does not start with the
            // authorize link becomes the start wallet, so the last one wins.
            foreach (string arg in recentFiles)
            {
                if (String.Equals(arg, "syncnow", StringComparison.OrdinalIgnoreCase))
                {
                    // Setting isLicensed before Close stops OnMainFormClosing from starting its
                    // own closing sync for this run.
                    isLicensed = true;
                    Close();
                    return;
                }

                if (String.Equals(arg, "uninstalltasks", StringComparison.OrdinalIgnoreCase))
                {
                    Close();
                    return;
                }

                if (String.Equals(arg, "/unregistersync", StringComparison.OrdinalIgnoreCase))
                {
                    Close();
                    return;
                }

                if (!arg.StartsWith("ewalletwpcd://alnonex.com/authorize"))
                {
                    startWalletPath = arg;
                }
            }

            // The ribbon state and window geometry are restored only when no command word closed
            // the form above.
            cardTree2.ImageList = CardIcons.SmallCardIconImageList;
            activation.RestoreRibbonState();

            // Restore the window position and size.
            windowState = Settings.Default.WindowState;
            windowSize = Settings.Default.WindowSize;
            windowPosition = Settings.Default.WindowPosition;
            bounds = Rectangle.Empty;
            // A coordinate of -1 or an empty size is treated as no saved position. In that case
            // bounds stays empty and the default placement is used.
            if (!windowSize.IsEmpty && windowPosition.X != -1 && windowPosition.Y != -1)
            {
                bounds.Location = windowPosition;
                bounds.Size = windowSize;
            }
            // The saved rectangle is reused only while it still overlaps a screen, for example
            // after a monitor was removed. Otherwise Windows picks the location, and the saved
            // size is still applied.
            if (!bounds.IsEmpty && IsRectangleOnScreen(bounds))
            {
                this.Location = bounds.Location;
                this.Size = bounds.Size;
                // The state is stored as the enum's name string, so it is compared to "Maximized"
                // without regard to case; any other value gives a normal window.
                bool maximized = String.Equals(windowState, FormWindowState.Maximized.ToString(), StringComparison.OrdinalIgnoreCase);
                this.WindowState = maximized ? FormWindowState.Maximized : FormWindowState.Normal;
            }
            else
            {
                this.StartPosition = FormStartPosition.WindowsDefaultLocation;
                if (!windowSize.IsEmpty)
                {
                    this.Size = windowSize;
                }
            }

            // A width of 0 or less means none was saved, so the designer width stays.
            if (Settings.Default.NavigationPaneWidth > 0)
            {
                navigationPane.Width = Settings.Default.NavigationPaneWidth;
            }

            layoutPath = Path.Combine(AppFolders.GetAppDataFolder(), navPaneLayoutFileName);
            if (File.Exists(layoutPath))
            {
                navigationPane.LoadLayout(layoutPath);
            }

            // The form starts with card commands disabled and the ribbon bar hidden until a card
            // is selected.
            hiddenToggleButton.Visible = false;
            ribbonBar.Visible = false;
            SetCardCommandsEnabled(false);
            logoPicture.Parent = expandablePanel.TitlePanel;
            navigationPane.Visible = true;
            detailsPanel.Visible = true;
        }

        /// <summary>
        /// Applies the default wallet version from the settings if it is valid.
        /// </summary>
        private void ApplyDefaultWalletVersion()
        {
            // Only database versions 12 and 13 are accepted. A stored 0 means not set, and values
            // such as 11 or 14 are ignored, so the library defaults stay.
            if (Settings.Default.DefaultWalletVersion != 0)
            {
                int dwv = Settings.Default.DefaultWalletVersion;

                if (dwv >= 12 && dwv <= 13)
                {
                    // The wallet library and the sync engine both receive the version, so wallets
                    // created locally and by sync match.
                    Wallet.DefaultDbVersion = dwv;
                    SyncDotNet.Main.DefaultDbVersion = dwv;
                }
            }
        }

        /// <summary>
        /// Checks whether the rectangle is visible on any screen.
        /// </summary>
        /// <param name="rect">The rectangle to check.</param>
        /// <returns>True if it intersects a screen's working area.</returns>
        private bool IsRectangleOnScreen(Rectangle rect)
        {
            // Any overlap with any screen's working area counts, so a window that is only a few
            // pixels on screen is still restored there.
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.WorkingArea.IntersectsWith(rect))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Aligns the tooltip of a ribbon bar item with the item's left edge.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PositionTooltip(object sender, SuperTooltipEventArgs e)
        {
            // Only ribbon-bar items are moved. Other tooltip sources and items hosted elsewhere
            // keep their default position.
            BaseItem item = e.Source as BaseItem;
            if (item != null)
            {
                RibbonBar bar = item.ContainerControl as RibbonBar;
                if (bar != null)
                {
                    Point location = bar.PointToScreen(new Point(item.DisplayRectangle.Left, item.DisplayRectangle.Top));
                    // Only X changes: the tooltip lines up with the item's left edge in screen
                    // coordinates while keeping its default vertical position.
                    e.Location.X = location.X;
                }
            }
        }

        /// <summary>
        /// Runs once the main form has been shown.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnStartupCompleted(object sender, EventArgs e)
        {
            // Authentication.
            if (!IsTrialValid())
            {
                // An expired trial closes the app before any wallet opens. isDemoMode also blocks
                // the closing sync in OnMainFormClosing.
                isDemoMode = true;
                Close();
                return;
            }

            // Layout is suspended while the wallet opens and ribbon buttons are enabled, so the
            // window is laid out once.
            this.SuspendLayout();
            UpdateTrialMessage();

            // This runs before OpenWallet, so it reflects the wallet state at this point, which
            // can still be no wallet.
            UpdateEmergencyResetStatus();

            // Handling .wpcd file!
            bool walletOpened = false;
            // A path from the command line opens that file. Otherwise OpenWallet(true, null) opens
            // the default wallet.
            if (!String.IsNullOrEmpty(startWalletPath))
            {
                walletOpened = OpenWallet(false, startWalletPath);
            }
            else
            {
                walletOpened = OpenWallet(true, null);
            }

            // Ribbon buttons are enabled in any case. The sync-related ones are enabled only when
            // a wallet actually opened.
            EnableRibbonButtons();
            if ((wallet != null) && (wallet.IsOpen))
            {
                EnableRibbonForSyncing();
            }
            this.ResumeLayout();

            // The wallet of the start is open now, so the sync knows its password.
            if (App.Licensing.Program.IsFirstInstance)
            {
                // Syncing at start happens only in the first instance and only after the wallet is
                // open, as the comment above says.
                if ((Settings.Default.SyncOnStart == true) ||
                    (Settings.Default.CloudSyncOnStart == true))
                {
                    StartSync(SyncStartMethod.eWalletStart);
                }
            }

            // At most one pending action runs, in this order: cloud wallet, local wallet, first
            // card. Each one returns, so the update check below is skipped on that start.
            if (useCloudWalletPending)
            {
                useCloudWalletPending = false;
                OnSyncManagerClick(null, EventArgs.Empty);
                return;
            }

            if (useLocalWalletPending)
            {
                useLocalWalletPending = false;
                _btnTagsDialog.PerformClick();
                return;
            }

            // The first card is added only when the default wallet opened, not a wallet passed on
            // the command line.
            if (addFirstCardPending & walletOpened && String.IsNullOrEmpty(startWalletPath))
            {
                addFirstCardPending = false;
                SelectFirstCategoryNode();
                AddCard();
                return;
            }

            // The updater is only created here. CheckInactivity later relies on it being null when
            // the check is disabled or skipped.
            if (!FeatureFlagChecks.IsUpdateCheckDisabled())
            {
                // Start software update check.
                Updater = SparkleDotNET.SUUpdater.SharedUpdater();
            }
        }

        /// <summary>
        /// Re-checks the trial at most once an hour.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTrialRefreshTick(object sender, EventArgs e)
        {
            // The trial is checked again only after at least an hour: Days >= 1 or Hours >= 1. For
            // example, 59 minutes does nothing and 1 hour 5 minutes runs the check.
            TimeSpan span = DateTime.Now - lastStatusRefresh;

            if ((span.Days >= 1) || (span.Hours >= 1))
            {
                lastStatusRefresh = DateTime.Now;

                if (!IsTrialValid())
                {
                    // Expiry while running closes the form in the same way as at startup, with
                    // isDemoMode blocking the closing sync.
                    isDemoMode = true;
                    Close();
                    return;
                }
                UpdateTrialMessage();
                lastStatusRefresh = DateTime.Now;
            }
        }
        #endregion

#region "Form Closing Methods"
        /// <summary>
        /// Clears the clipboard unless disabled in the settings.
        /// </summary>
        private void ClipboardEmpty()
        {
            if (!Settings.Default.DisableClipboardClearOnClose)
            {
                // The clipboard can be locked by another process, which throws ExternalException.
                // The clear is tried up to three times, 250 ms apart, and then skipped without
                // error.
                for (int iTry = 0; iTry <= 2; iTry++)
                {
                    try
                    {
                        System.Windows.Forms.Clipboard.Clear();
                        break;
                    }
                    catch (System.Runtime.InteropServices.ExternalException)
                    {
                        if (iTry == 2)
                        {
                            break;
                        }
                        else
                        {
                            Thread.Sleep(250);
                            continue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMainFormClosing(object sender, FormClosingEventArgs e)
        {
            // The clipboard is cleared before the wallet closes, so copied secrets do not remain
            // after exit unless the setting disables this.
            ClipboardEmpty();

            // The wallet is closed first so the closing sync, if started, runs against a closed
            // local wallet.
            this.closeWallet(true); // Do not open a new wallet.

            if (App.Licensing.Program.IsFirstInstance)
            {
                if (((Settings.Default.SyncOnClose == true) || (Settings.Default.CloudSyncOnClose == true)))
                {
                    // Sync on close is skipped after the syncnow argument (isLicensed), an expired
                    // trial (isDemoMode), an update check, or a reported crash.
                    if (!isLicensed &&
                        !isDemoMode &&
                        !isUpdateChecked &&
                        !App.Licensing.Program.IsCrashReported())
                    {
                        if (syncNotifier != null)
                        {
                            // The notifier is shut down before the final sync starts, so its start
                            // and end handlers do not act on a form that is closing.
                            syncNotifier.Shutdown();
                        }
                        StartSync(SyncStartMethod.eWalletClose);
                    }
                }
            }
            // Finally update settings...
            if (this.WindowState == FormWindowState.Normal)
            {
                // In the normal state the current bounds are saved directly.
                Settings.Default.WindowPosition = this.Location;
                Settings.Default.WindowSize = this.Size;
            }
            else
            {
                // When maximized or minimized, RestoreBounds gives the normal-window rectangle.
                // The next start then restores that size and reapplies the state from WindowState.
                Point position = new Point();
                position.X = this.RestoreBounds.X;
                position.Y = this.RestoreBounds.Y;

                Size size = new Size();
                size.Width = this.RestoreBounds.Width;
                size.Height = this.RestoreBounds.Height;

                Settings.Default.WindowPosition = position;
                Settings.Default.WindowSize = size;
            }
            Settings.Default.NavigationPaneWidth = navigationPane.Width;

            // The layout file is written only if the app data folder already exists; OnFormLoad
            // reads it back only if the file is present.
            if (Directory.Exists(AppFolders.GetAppDataFolder()))
            {
                navigationPane.SaveLayout(Path.Combine(AppFolders.GetAppDataFolder(),
                    navPaneLayoutFileName));
            }
            Settings.Default.WindowState = this.WindowState.ToString();

            // All settings are saved in one call after every field has been set.
            PersistenceExtensions.SaveSettingsSafely(Settings.Default);

            if (qatCustomizeItem.Visible)
            {
                SaveQatPosition();
            }
        }
#endregion

#region "System Events"

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnResizeContent(object sender, EventArgs e)
        {
            // Only the view for the current display mode is laid out again; views built earlier
            // but not shown are left as they are.
            if ((cardView != null) && (currentDisplayMode == MainForm.ViewMode.TextView))
            {
                cardView.Resize();
            }
            if ((notesPictureDisplay != null) && (currentDisplayMode == MainForm.ViewMode.PictureView))
            {
                notesPictureDisplay.Resize();
            }
            if ((activeView != null) && (currentDisplayMode == ViewMode.WebView))
            {
                activeView.LayoutNotes();
            }
        }
#endregion

#region "Inactivity Support"
        /// <summary>
        /// 
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public bool PreFilterMessage(ref Message m)
        {
            // Only key and mouse messages within the two ranges count as activity; all others pass
            // without effect.
            if ((m.Msg >= KeyDownMessage && m.Msg <= LastKeyboardMessage) ||
                (m.Msg >= MouseMoveMessage && m.Msg <= LastMouseMessage))
            {
                if (m.Msg == MouseMoveMessage)
                {
                    // The pointer position is split out of LParam so that a mouse-move message at
                    // an unchanged position does not reset the inactivity clock.
                    int x = NumericConversions.GetLowWord(m.LParam.ToInt32());
                    int y = NumericConversions.GetHighWord(m.LParam.ToInt32());

                    // Check for mouse movement.
                    if (lastMouseX != x || lastMouseY != y)
                    {
                        lastMouseX = x; lastMouseY = y;
                        lastActivityTime = DateTime.Now;
                    }
                }
                else
                {
                    lastActivityTime = DateTime.Now;
                }
            }
            // Returning false lets every message continue to its target; the filter only records
            // timing.
            return false;
        }

        private void CheckInactivity(object sender, EventArgs e)
        {
            if (lastActivityTime == null)
            {
                lastActivityTime = DateTime.Now;
            }

            // No timeout applies without an open wallet or for a wallet with no password;
            // lastActivityTime keeps updating through the filter.
            if ((wallet == null) || (!wallet.IsOpen))
            {
                return;
            }

            if (wallet.IsNoPassword)
            {
                return;
            }

            // Check the currently open wallet's global property...
            bool Expired = false;
            // A limit of 0 or less turns the timeout off. Example: with a 5-minute limit and the
            // last input at 10:00:00, the first tick at or after 10:05:00 expires the wallet.
            if (wallet.MinutesOfInactivityAllowed > 0)
            {
                TimeSpan span = new TimeSpan(0, wallet.MinutesOfInactivityAllowed, 0);
                DateTime now = DateTime.Now;

                if (now >= lastActivityTime + span)
                {
                    Expired = true;
                }
            }

            if (Expired == true)
            {
                bool action = wallet.CloseAfterInactivityTimeout;
                
                // When the wallet will not close the app, other open windows are closed, except
                // the main form, balloons, help and contact forms. The list is copied with ToArray
                // because closing forms changes Application.OpenForms.
                if (!action)
                {
                    foreach (Form window in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (!(window is MainForm) &&
                            !(window is Balloon) &&
                            !(window is HelpCenterForm) &&
                            !(window is ContactUs))
                        {
                            window.Close();
                        }
                    }
                }

                // Now check if the updater is running because if
                // it is, we won't close the app.
                if ((Updater != null) && (Updater.UpdateInProgress()))
                {
                    CloseWalletWithCleanup(false);
                    return;
                }

                CloseWalletWithCleanup(action);
            }
        }
#endregion

#region "Verify Trial Security Clearance"
        /// <summary>
        /// 
        /// </summary>
        /// <returns>bool</returns>
        private bool IsTrialValid()
        {
            // Authentication:
            trialState = TrialUtilities.Verify30DayTrial();

            // Only the Expired state fails. Unlocked, Registration and any other state pass, and
            // trialState is kept for UpdateTrialMessage.
            if (trialState == TrialUtilities.TrialState.Expired)
            {
                return (false);
            }
            return (true);
        }

#endregion

#region "Main Search Screen, Demo Screen & Help"
        private void ShowWalletView()
        {
            // The category and wallet views follow the same order: clear the display, set ribbon
            // groups, switch mode, then raise the tab click so the tab's handler sees the new
            // mode.
            ClearCardDisplay();
            UpdateRibbonGroupVisibility(StartupPage.CardAction.Wallet);
            SetDisplayMode(DisplayMode.Wallet, 0);
            RaiseSelectedTabClick();
        }

        private void ShowCategoryView(long RootCategoryId)
        {
            ClearCardDisplay();
            UpdateRibbonGroupVisibility(StartupPage.CardAction.Category);
            SetDisplayMode(DisplayMode.Category, RootCategoryId);
            RaiseSelectedTabClick();
        }

        private void ShowCardView(long cardId, bool isClicked)
        {
            SelectCard(cardId);
            SelectRibbonTabForDisplayMode(StartupPage.CardAction.Card);
            // With the Advanced tab selected, the card opens in field-editing mode instead of the
            // normal card display.
            if (ribbonControl.SelectedRibbonTabItem == AdvancedTab)
            {
                ShowEditFieldsView();
            }
            else
            {
                SetDisplayMode(DisplayMode.Card, cardId);
            }

            // Remember what was selected the Recently Viewed list!
            if (isClicked)
            {
                // Only cards the user clicked go into the recent list, stored per wallet path.
                RecentCardsStore.AddRecentCard(wallet.Path, cardId);
            }

            // The ribbon groups for the card's kind come from currentCardId, read after SelectCard
            // and the mode switch above.
            DBWalletDotNet.Card cardCheck = new DBWalletDotNet.Card(wallet, currentCardId);
            if (cardCheck.Kind == CardKind.SIMPLE_DENKA_CARD)
            {
                UpdateRibbonGroupVisibility(StartupPage.CardAction.DenkaCard);
            }
            else if (cardCheck.Kind == CardKind.PIN_CARD)
            {
                UpdateRibbonGroupVisibility(StartupPage.CardAction.PinCard);
            }
            else
            {
                UpdateRibbonGroupVisibility(StartupPage.CardAction.StandardCard);
            }
            RaiseSelectedTabClick();
        }

        private void StartSync(SyncStartMethod method)
        {
            // Check if any wallets have Sync Target Links..
            bool Cancel = false;
            SyncDotNet.WalletTargetLink[] Links =
                SyncDotNet.WalletTargetLinks.GetAll(false);

            // With no sync links, a message appears only for interactive starts. Command-line,
            // closing and unset starts return without a message.
            if (Links.Length == 0)
            {
                if ((method != SyncStartMethod.CommandLine) &&
                    (method != SyncStartMethod.eWalletClose) &&
                    (method != SyncStartMethod.Unset))
                {
                    MessageBoxEx.Show(this,
                        Fonts.NoWalletsSyncing,
                        Fonts.UnableToSyncCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }
                return; // Nothing to sync.
            }

            bool hasSyncProviders = false;
            bool hasAndroidProviders = false;
            bool hasAndroidProvidersNC = false;
            bool hasOtherLinks = false;

            // Links are sorted into phone and Android types. A connected AndroidTarget, or any
            // other type, counts as an other link.
            foreach (SyncDotNet.WalletTargetLink link in Links)
            {
                if (link.Target is SyncDotNet.IPhoneTarget)
                {
                    hasSyncProviders = true;
                }
                else if (link.Target is SyncDotNet.AndroidWirelessTarget)
                {
                    hasAndroidProviders = true;
                }
                else if ((link.Target is SyncDotNet.AndroidTarget) &&
                    (!((SyncDotNet.AndroidTarget)link.Target).IsConnected))
                {
                    hasAndroidProvidersNC = true;
                }
                else
                {
                    hasOtherLinks = true;
                }
            }

            // When every link is a phone or Android type, only a start of type Other goes on;
            // automatic starts return here.
            if ((hasSyncProviders || hasAndroidProviders || hasAndroidProvidersNC) &&
                (!hasOtherLinks) && (method != SyncStartMethod.Other))
            {
                return;
            }

            DialogResult result;
            bool skipconfirm = false;
            // SyncConfirm 1 always skips the confirmation, and 2 skips it only when there is more
            // than one link (for example three links with setting 2 skip it). Any other value
            // shows it.
            if (Settings.Default.SyncConfirm == 1)
            {
                skipconfirm = true;
            }
            else if (Settings.Default.SyncConfirm == 2)
            {
                skipconfirm = Links.Length > 1;
            }
            using (SyncConfirmationForm sync = new SyncConfirmationForm(method, !skipconfirm))
            {
                // When the confirmation form finds no wallet available, the sync is cancelled
                // without showing a dialog.
                if (sync.AreWalletsAvailableForSyncing() == false)
                {
                    Cancel = true;
                }
                else
                {
                    result = sync.ShowDialog(this);

                    if (result == DialogResult.Cancel)
                    {
                        Cancel = true;
                    }
                }
            }

            if (Cancel == false)
            {
                // Check if messaging should be shown!
                if (!Settings.Default.SyncErrorsStatusBarOnly)
                {
                    // Skip for SyncNow!
                    if (method != SyncStartMethod.CommandLine)
                    {
                        // The result dialog is shown only after a Complete or CompleteWithErrors
                        // result; m1 and m2 carry text only for Complete.
                        if ((SyncDotNet.Main.LastResult == SyncDotNet.LastResult.CompleteWithErrors) ||
                            (SyncDotNet.Main.LastResult == SyncDotNet.LastResult.Complete))
                        {
                            string m1 = (SyncDotNet.Main.LastResult == SyncDotNet.LastResult.Complete) ?
                                Fonts.SyncComplete : String.Empty;
                            string m2 = (SyncDotNet.Main.LastResult == SyncDotNet.LastResult.Complete) ?
                                Fonts.SyncCompleteWithMessages : String.Empty;

                            using (SyncErrorForm sErr =
                                new SyncErrorForm(m1, m2, method == SyncStartMethod.CommandLine))
                            {
                                // Yes opens the sync log. Ticking the suppress option saves the
                                // setting so later results appear only in the status bar.
                                if (sErr.ShowDialog() == DialogResult.Yes)
                                {
                                    openSyncLog();
                                }
                                if (sErr.SuppressSyncErrorMessages)
                                {
                                    Settings.Default.SyncErrorsStatusBarOnly = true;
                                    PersistenceExtensions.SaveSettingsSafely(Settings.Default);
                                }
                            }
                        }
                    }
                }

                // Back to clean!
                EnableRibbonForSyncing();
            }
        }

        /// <summary>
        /// Opens the sync log file...
        /// </summary>
        public static void openSyncLog()
        {
            // Not sure if the file was deleted!!
            if (String.IsNullOrEmpty(SyncDotNet.Main.LogPath) ||
                    (!File.Exists(SyncDotNet.Main.LogPath)))
            {
                // A missing log path or a deleted file shows an information dialog instead of
                // opening the log form.
                TaskDialog.Show(new TaskDialogInfo(String.Empty,
                    eTaskDialogIcon.Information,
                    Fonts.SyncLogFileDoesntExistCaption,
                    Fonts.SyncLogFileDoesntExist,
                    eTaskDialogButton.Ok));

                return;
            }

            // Open the log file!
            using (SyncLogForm sync = new SyncLogForm(SyncDotNet.Main.LogPath))
            {
                sync.ShowDialog();
            }
            return;
        }

#endregion

#region "Day Left Messaging"
        /// <summary>
        /// Centralize update of application expiration number.
        /// </summary>
        private void UpdateTrialMessage()
        {
            // Unlocked and Registration states clear the status bar message. All other states show
            // the days left, with a singular text when one day is left. Five days formats the
            // plural text with "5".
            if (trialState == TrialUtilities.TrialState.Unlocked ||
                trialState == TrialUtilities.TrialState.Registration)
            {
                _statusBarTrialMessage.Text = String.Empty;
                _statusBarTrialMessage.Image = null;
            }
            else
            {
                TrialExpireData expr = new TrialExpireData();

                if (expr.DaysLeftInTrial == 1)
                {
                    _statusBarTrialMessage.Text =
                        Fonts.TrialUnregisteredDayLeft;
                }
                else
                {
                    _statusBarTrialMessage.Text = String.Format(Fonts.TrialUnregisteredDaysLeft,
                        (expr.DaysLeftInTrial).ToString());
                }

                _statusBarTrialMessage.Image = (Image)Fonts.TrialStatusFill16;
                _statusBarTrialMessage.Refresh();
            }
        }
#endregion

#region "Emergency Reset Support"
        /// <summary>
        /// Shows the Emergency Reset status in the status bar.
        /// </summary>
        private void UpdateEmergencyResetStatus()
        {
            // Check Reset (if available)!
            if ((wallet != null) && (wallet.IsOpen) &&
                (!DBWalletDotNet.Templates.IsTemplateWallet(wallet.Path)) &&
                wallet.Cards.FindEmergencyResetCard() == 0)
            {
                // The status shows only for an open, non-template wallet whose
                // FindEmergencyResetCard returns 0 and that has reset notification turned on. The
                // return keeps the status; every other case falls through and clears it.
                if (wallet.IsResetNotifyTurnedOn)
                {
                    detailsInfoItem.Image = global::eWallet.Properties.Resources.eprStatus16;
                    detailsInfoItem.Text = Fonts.EPRStatusInfoString;
                    return;
                }
            }
            detailsInfoItem.Text = String.Empty;
            detailsInfoItem.Image = null;
        }

#endregion
    }
}
