/*
 * Keeps the main window's status bar, first-run setup and sync lifecycle in step with the loaded
 * wallet. Before a sync the open wallet is closed and its path kept in currentStatusText. When the
 * sync ends the wallet is reopened from that path on the UI thread and both status items are
 * refreshed. createDefaultWallet shows the welcome wizard only when there is neither a default
 * wallet file nor a saved database path.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using SyncDotNet;
using DBWalletDotNet;
using DevComponents.DotNetBar;
using eWallet.Properties;
using RegistrationCards;
using Persistence;
using Main = SyncDotNet.Main;

namespace eWallet
{
    public partial class MainForm : DevComponents.DotNetBar.RibbonForm, System.Windows.Forms.IMessageFilter
    {

        /// <summary>
        /// Maps Main.LastResult to a label state. Success or Pushed shows the localized success
        /// text with the local short date and time and a green icon. Error shows the failure text
        /// with an alert icon. Any other result leaves the label as it was. With a wallet loaded,
        /// the label is hidden instead while the templates wallet is open, while a sync is busy, or
        /// before any sync time exists.
        /// </summary>
        private void UpdateWalletStatusText()
        {
            if(this.wallet == null) // When no wallet is loaded
            {
                if(Main.LastResult == LastResult.Success 
                    || Main.LastResult == LastResult.Pushed)
                {
                    DateTime date = Main.LastDateTime.Value.ToLocalTime();
                    string text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.SyncSucceeded, date.ToShortDateString(), date.ToShortTimeString()); ;
                    this.detailsStatusItem.Text = text;
                    this.detailsStatusItem.Image = Properties.Resources.SyncStatusGoodFill16;
                    this.detailsStatusItem.Visible = true;
                }
                else if(Main.LastResult == LastResult.Error)
                {
                    DateTime date = Main.LastDateTime.Value.ToLocalTime();
                    string emsg = string.Format(CultureInfo.CurrentCulture, Properties.Resources.SyncFailed, date.ToShortDateString(), date.ToShortTimeString());
                    this.detailsStatusItem.Text = emsg;
                    this.detailsStatusItem.Image = Properties.Resources.SyncStatusAlertFill16;
                    this.detailsStatusItem.Visible = true;
                }
            }
            else if((this.wallet.IsOpen && Templates.IsTemplateWallet(this.wallet.Path)) || // when the special templates wallet is open
                Main.LastResult == LastResult.Busy || // when syncing it's obviously still busy
                Main.LastDateTime == null) // the case of new wallets
            {
                // This branch is tested before the success and error branches, so a busy sync or a
                // new wallet never shows an older result.
                this.detailsStatusItem.Text = string.Empty;
                detailsStatusItem.Image = null;
                this.detailsStatusItem.Visible = false;
            }
            else if(Main.LastResult == LastResult.Success
            || Main.LastResult == LastResult.Pushed)
            {
                DateTime date = Main.LastDateTime.Value.ToLocalTime();
                string text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.SyncSucceeded, date.ToShortDateString(), date.ToShortTimeString()); ;
                this.detailsStatusItem.Text = text;
                this.detailsStatusItem.Image = Properties.Resources.SyncStatusGoodFill16;
                this.detailsStatusItem.Visible = true;
            }
            else if(Main.LastResult == LastResult.Error)
            {
                DateTime date = Main.LastDateTime.Value.ToLocalTime();
                string emsg = string.Format(CultureInfo.CurrentCulture, Properties.Resources.SyncFailed, date.ToShortDateString(), date.ToShortTimeString());
                this.detailsStatusItem.Text = emsg;
                this.detailsStatusItem.Image = Properties.Resources.SyncStatusAlertFill16;
                this.detailsStatusItem.Visible = true;
            }
        }

        // Show the sync log
        private void SyncStatusLabelItem_Click(object sender, EventArgs e)
        {
            openSyncLog();
        }

        /// <summary>
        /// Opens the security manager limited to reset-card management. This happens only when an
        /// open wallet has reset notification on and FindEmergencyResetCard returns 0. The reset
        /// status is refreshed after the dialog, whatever the user did there.
        /// </summary>
        private void ResetNotifyLabelItem_Click(object sender, EventArgs e)
        {
            if(wallet != null && wallet.IsOpen && wallet.IsResetNotifyTurnedOn)
            {
                if(wallet.Cards.FindEmergencyResetCard() == 0)
                {
                    using(SecurityManagerForm frm = new SecurityManagerForm(wallet, SecurityManagerMode.ManageResetOnly, HandleResetCardAction))
                    {
                        frm.ShowDialog();
                    }
                    UpdateEmergencyResetStatus();
                }
            }
        }

        /// <summary>
        /// Acts only while the registration label shows text. After a successful registration the
        /// label is updated. If the registration was just completed, the wallet is open and it has
        /// no registration card yet, the user is offered one.
        /// </summary>
        private void RegLabelItem_Click(object sender, EventArgs e)
        {
            // Do nothing if empty
            if(String.IsNullOrEmpty(ncau4db33l.Text))
            {
                return;
            }

            if(TrialUtilities.RegisterTrial(new TrialExpireData(), out trialState, wallet))
            {
                UpdateRegistrationLabel();

                // If just registered and wallet is open, prompt to create a registration card
                if(TrialUtilities.JustRegistered && wallet.IsOpen)
                {
                    if(!RegistrationCardFactory.HasRegistration(wallet))
                    {
                        // JustRegistered is cleared before the dialog opens, so the offer appears
                        // once even if the user declines.
                        TrialUtilities.JustRegistered = false;
                        using(AddRegCardDialog dlg = new AddRegCardDialog(wallet))
                        {
                            if(dlg.ShowDialog() == DialogResult.Yes && dlg.RegCardCreated)
                            {
                                RevealCard(dlg.RegCardId);
                            }
                        }
                    }
                }
            }
        }

        // Fired before the synchronization starts
        public void syncNotifier_OnSyncStarting(object sender, SyncStartingEventArgs e)
        {
            // If the wallet is open close it
            if(wallet != null && wallet.IsOpen)
            {
                // A non-empty currentStatusText tells syncNotifier_OnSyncEnded that a wallet was
                // closed for the sync and which path to reopen.
                currentStatusText = wallet.Path;
                closeWallet(false); // NOT confirm that pending changes be committed
            }

            e.Ready = true;
        }

        // Fired when a synchronization ends
        public void syncNotifier_OnSyncEnded(object sender, EventArgs e)
        {
            // Off the UI thread the handler re-invokes itself through Invoke before touching any
            // control.
            if(!String.IsNullOrEmpty(currentStatusText))
            {
                if(InvokeRequired)
                {
                    Invoke(new EventHandler(syncNotifier_OnSyncEnded), new object[] { sender, e });
                    return;
                }
                // Reopen wallet
                OpenWallet(currentStatusText, false, true);

                // Clearing the path after reopening stops a later sync, started with no wallet
                // open, from reopening this one.
                currentStatusText = String.Empty;

                UpdateWalletStatusText();
                UpdateEmergencyResetStatus();
                return;
            }

            if(InvokeRequired)
            {
                Invoke(new EventHandler(syncNotifier_OnSyncEnded), new object[] { sender, e });
                return;
            }
        }

        private void eWalletMainForm_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first dropped path is opened. DragEnter allows the drop only when that path
            // ends in .wlt.
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            if(files != null && files.Length > 0)
            {
                // we only open one
                string walletPath = files[0];
                OpenWallet(walletPath, false, false);
            }
        }

        private void eWalletMainForm_DragEnter(object sender, DragEventArgs e)
        {
            // Only .wlt files allowed
            if(e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                // The test ignores case, so "Home.WLT" is accepted. Any other file leaves Effect
                // at its default, and the drop is refused.
                if(files != null && files.Length > 0 && files[0].EndsWith(".wlt", StringComparison.OrdinalIgnoreCase))
                {
                    e.Effect = DragDropEffects.All;
                }
            }
        }

        private void ribbonControl_TitlebarAreaClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Ctrl+F acts only with a wallet that is not the templates wallet. If the navigation pane
        /// already shows the navigation button's page, focus moves to the search box. Otherwise
        /// that button is clicked to switch pages.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+F when a wallet is open Find in texbox
            if(e.Control && e.KeyCode == Keys.F)
            {
                if(wallet != null && !Templates.IsTemplateWallet(wallet.Path))
                {
                    if(navigationPane.CheckedButton == navigationButton)
                    {
                        searchTextBox.Focus(); // Move focus to search box where people can type right away
                        searchTextBox.SelectAll(); // Select any existing text so it can be replaced
                    }
                    else
                    {
                        navigationButton.RaiseClick();
                    }
                }
            }
        }

        //**********************************************************************
        // createDefaultWallet()
        //
        //**********************************************************************
        private void createDefaultWallet()
        {
            // The default wallet is the resource name with a .wlt extension in the user's Personal
            // folder. If that file exists or a database path is saved, this is not a first run and
            // nothing is shown.
            bool defaultWalletExists = File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Path.ChangeExtension(Resources.DefaultNewWalletName, "wlt")));
            bool databaseFileExists = !String.IsNullOrEmpty(Settings.Default.DatabaseFile);

            if(defaultWalletExists || databaseFileExists)
                return;

            WelcomeWizardForm wiz = new WelcomeWizardForm();
            if(wiz.ShowDialog() == DialogResult.Cancel)
            {
                wiz.Dispose();
                return;
            }

            String password = wiz.Password, hint = wiz.Hint;
            string walletPath = wiz.WalletPath;
            // These pending flags carry the wizard's choices past this method. addFirstCardPending
            // is dropped again when no path was given.
            addFirstCardPending = wiz.AddFirstCard;
            useCloudWalletPending = wiz.UseCloudWallet;
            useLocalWalletPending = wiz.UseLocalWallet;
            wiz.Dispose();

            // Only create the wallet here when neither choice was made in the wizard
            if(useCloudWalletPending == false && useLocalWalletPending == false)
            {
                if(String.IsNullOrEmpty(walletPath))
                {
                    addFirstCardPending = false;
                    MessageBoxEx.Show(Resources.NoInitialWalletPathSpecified, Resources.UnableToCreateWalletCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // Saving the path as DatabaseFile makes the next start skip the wizard.
                TryCreateWallet(walletPath, password, hint);
                Settings.Default.DatabaseFile = walletPath;
                PersistenceExtensions.SaveSettingsSafely(Settings.Default);
            }
        }

        // Edit the notes of a card
        private void btnCardNotes_Click(object sender, System.EventArgs e)
        {
            editCardNotes();
        }

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // The notifier, wallet and mutexes are released on every call, even when disposing is
            // false. Only the designer components depend on disposing.
            if(syncNotifier != null)
            {
                syncNotifier.Dispose();
            }

            // Clean up wallet
            if(wallet != null)
            {
                wallet.Dispose();
            }

            // Release and close the mutexes when we're done
            if(globalMutex != null)
            {
                globalMutex.Close();
            }

            if(appMutex != null)
            {
                appMutex.Close();
            }

            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
