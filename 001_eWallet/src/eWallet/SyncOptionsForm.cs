/*
 * Shows the sync preferences held in Settings.Default, lets the user change them, and writes them
 * back. On load, the tooltip switch is applied and RefreshForm copies each setting into its
 * control. OK calls WriteSettings, which copies the controls back into the settings and saves
 * them; Cancel closes the form without writing anything. Reset only refills the controls from each
 * setting's declared default value, so those defaults are kept only if the user then presses OK.
 */
using DevComponents.DotNetBar;

using eWallet.Properties;
using Persistence;
using static eWallet.Properties.Settings;

namespace eWallet
{
    public partial class SyncOptionsForm : Office2007Form
    {
        /// <summary>
        /// These values are stored as plain ints in the SyncConfirm setting, so the numbers must
        /// not change or saved choices will map to a different radio button.
        /// </summary>
        public enum SyncConfirm
        {
            Never = 0,
            Always = 1,
            MultipleSyncingWallets = 2
        }

        public SyncOptionsForm()
        {
            InitializeComponent();
        }

        private void SyncOptionsFormLoaded(object sender, System.EventArgs e)
        {
            syncOptionsSuperTooltip.Enabled = !Default.DisableTooltips;
            RefreshForm();
        }

        private void OKButtonClicked(object sender, System.EventArgs e)
        {
            // This is the only path that writes settings; Cancel and the window's close button
            // leave Settings.Default untouched.
            WriteSettings();
        }

        /// <summary>
        /// Reinitilaizes fields to their default values defined in the properties in the 
        /// settings file
        /// </summary>
        private void ResetButtonClicked(object sender, System.EventArgs e)
        {
            // Each default comes from the setting's declared DefaultValue and is converted with
            // System.Convert; a null default leaves that control as it is. Nothing is saved here.
            if (Default.Properties[nameof(Default.CloudSyncOnStart)].DefaultValue != null)
                cloudSyncOnStartCheckbox.Checked = System.Convert.ToBoolean(Default.Properties[nameof(Default.CloudSyncOnStart)].DefaultValue);

            if (Default.Properties[nameof(Default.CloudSyncOnClose)].DefaultValue != null)
                cloudSyncOnCloseCheckbox.Checked = System.Convert.ToBoolean(Default.Properties[nameof(Default.CloudSyncOnClose)].DefaultValue);

            if (Default.Properties[nameof(Default.SyncOnStart)].DefaultValue != null)
                checkBoxSyncOnStart.Checked = System.Convert.ToBoolean(Default.Properties[nameof(Default.SyncOnStart)].DefaultValue);

            if (Default.Properties[nameof(Default.SyncOnClose)].DefaultValue != null)
                checkBoxSyncOnClose.Checked = System.Convert.ToBoolean(Default.Properties[nameof(Default.SyncOnClose)].DefaultValue);

            if (Default.Properties[nameof(Default.SyncConfirm)].DefaultValue != null)
            {
                // For example, a default of 2 checks the multiple-files button; a value outside 0
                // to 2 matches no branch and leaves the current radio choice unchanged.
                var defSyncConf = (SyncConfirm)System.Convert.ToInt16(Default.Properties[nameof(Default.SyncConfirm)].DefaultValue);
                if (defSyncConf == SyncConfirm.MultipleSyncingWallets)
                    checkBoxConfirmMultipleFiles.Checked = true;
                else if (defSyncConf == SyncConfirm.Always)
                    checkBoxConfirmAlways.Checked = true;
                else if (defSyncConf == SyncConfirm.Never)
                    checkBoxConfirmNever.Checked = true;
            }

            if (Default.Properties[nameof(Default.SyncErrorsStatusBarOnly)].DefaultValue != null)
            {
                bool statusBarOnly = System.Convert.ToBoolean(Default.Properties[nameof(Default.SyncErrorsStatusBarOnly)].DefaultValue);

                // Both buttons are set explicitly, so the pair always shows exactly one choice.
                checkBoxStatusBarAndPopups.Checked = !statusBarOnly;
                checkBoxStatusBar.Checked = statusBarOnly;
            }
        }

        private void RefreshForm()
        {
            cloudSyncOnStartCheckbox.Checked = Default.CloudSyncOnStart;
            cloudSyncOnCloseCheckbox.Checked = Default.CloudSyncOnClose;
            checkBoxSyncOnStart.Checked = Default.SyncOnStart;
            checkBoxSyncOnClose.Checked = Default.SyncOnClose;
            // Each radio button is set from its own comparison, so a stored value outside 0 to 2
            // leaves all three unchecked.
            checkBoxConfirmAlways.Checked = Default.SyncConfirm == (int)SyncConfirm.Always;
            checkBoxConfirmNever.Checked = Default.SyncConfirm == (int)SyncConfirm.Never;
            checkBoxConfirmMultipleFiles.Checked=Default.SyncConfirm== (int)SyncConfirm.MultipleSyncingWallets;
            checkBoxStatusBarAndPopups.Checked = !Default.SyncErrorsStatusBarOnly;
            checkBoxStatusBar.Checked = Default.SyncErrorsStatusBarOnly;
        }

        /// <summary>
        ///     Write checkbox changes to 'Settings' and save 'Settings.Default'.
        /// </summary>
        private void WriteSettings()
        {
            Default.CloudSyncOnStart = cloudSyncOnStartCheckbox.Checked;
            Default.CloudSyncOnClose = cloudSyncOnCloseCheckbox.Checked;
            Default.SyncOnStart = checkBoxSyncOnStart.Checked;
            Default.SyncOnClose = checkBoxSyncOnClose.Checked;

            // The buttons are tested in the order Always, Never, MultipleFiles. If none is
            // checked, as after a stored value outside 0 to 2, SyncConfirm keeps its previous
            // value.
            if (checkBoxConfirmAlways.Checked)
            {
                Default.SyncConfirm = (int)SyncConfirm.Always;
            }
            else if (checkBoxConfirmNever.Checked)
            {
                Default.SyncConfirm = (int)SyncConfirm.Never;
            }
            else if (checkBoxConfirmMultipleFiles.Checked)
            {
                Default.SyncConfirm = (int)SyncConfirm.MultipleSyncingWallets;
            }
            // Only the status-bar button is read; popups are implied whenever it is unchecked.
            Default.SyncErrorsStatusBarOnly = checkBoxStatusBar.Checked;

            // All the values assigned above are saved together in this one call.
            PersistenceExtensions.SaveSettingsSafely(Default);
        }
    }
}
