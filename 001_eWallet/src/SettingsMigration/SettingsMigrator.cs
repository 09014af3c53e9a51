using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using eWallet;
using f;
using Microsoft.Win32;
using PasswordGeneratorDotNet;
using MessageBoxEx = DevComponents.DotNetBar.MessageBoxEx;
using Properties = eWallet.Properties;

namespace SettingsMigration
{
    static class SettingsMigrator
    {
        private const string SampleWalletFilename = "eWallet.smp";
        private const string NEW_MEMBER_WALLET_FILE_NAME = "My Wallet.wlt";

		public static void MigrateColorScheme()
        {
            if (Properties.Settings.Default.WindowsScheme >= 0)
                return;

            // This is the first time in this version so we need to initialise.
            // Attempt to set the Windows colour scheme according to the ribbon 
            // style in previous version. If this is the first time executing this setting,
            // we don't have a previous version setting, we default to the software
            // colour scheme
            try
            {
                int? prevScheme = (int?)Properties.Settings.Default.GetPreviousVersion("WindowsColorScheme");
                if (!prevScheme.HasValue)
                {
                    // this is the first time we have executed the program
                    Properties.Settings.Default.WindowsScheme = (int)ColorScheme.Software;
                    Properties.Settings.Default.WindowsColorScheme = (int)MainForm.RibbonStyleColor.Silver;
                    Properties.Settings.Default.Save();
                    return;
                }

                switch ((MainForm.RibbonStyleColor)prevScheme.Value)
                {
                    case MainForm.RibbonStyleColor.Black:
                    case MainForm.RibbonStyleColor.Blue:
                    case MainForm.RibbonStyleColor.Silver:
                        Properties.Settings.Default.WindowsScheme = (int)ColorScheme.Windows;
                        Properties.Settings.Default.Save();
                        break;
                    case MainForm.RibbonStyleColor.Glass:
                    case MainForm.RibbonStyleColor.Custom:
                        Properties.Settings.Default.WindowsScheme = (int)ColorScheme.Software;
                        Properties.Settings.Default.Save();
                        break;
                }
            }
            catch (SettingsPropertyNotFoundException)
            {
                // this is the first time we have executed the program
                Properties.Settings.Default.WindowsScheme = (int)ColorScheme.Software;
                Properties.Settings.Default.WindowsColorScheme = (int)MainForm.RibbonStyleColor.Silver;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Copies the sample wallet into the personal folder and makes it the default wallet
        /// when no wallet has been set up yet.
        /// </summary>
		public static void SetupSampleWallet()
        {
            string filepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), NEW_MEMBER_WALLET_FILE_NAME);

            if (!File.Exists(filepath))
            {
                if (String.IsNullOrEmpty(Properties.Settings.Default.DatabaseFile))
                {
                    string sampleFile = Path.Combine(ProgramLocation.jw(), SampleWalletFilename);
                    if (!File.Exists(sampleFile))
                        return;

                    File.Copy(sampleFile, filepath);

                    // setup as the default DB
                    Properties.Settings.Default.DatabaseFile = filepath;
                    Properties.Settings.Default.SampleWalletHasBeenSetup = true;
                    Properties.Settings.Default.Save();
                }
            }
        }

        /// <summary>
        /// If the default wallet file exists in the personal folder, asks the user whether
        /// to keep it and deletes it if not.
        /// </summary>
		public static void PromptDeleteExistingWallet()
        {
            string filepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                NEW_MEMBER_WALLET_FILE_NAME);
            if (!File.Exists(filepath))
                return;

            string message = string.Format(Properties.Resources.KeepNewEmptyFileMsg, filepath);
            DialogResult wishKeep = MessageBoxEx.Show(message, Properties.Resources.DefaultWalletCaption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (wishKeep == DialogResult.No)
                File.Delete(filepath);
        }

        /// <summary>
        /// Migrate the old restistry based settings to the new .config file based setting
        /// </summary>
        /// <remarks>
        /// This only occurs when we are migrating from a version before 7.0
        /// </remarks>
		public static void MigratePre70Settings()
        {
            if (Properties.Settings.Default.Pre70SettingsMigrated == true)
                return;

            MigrateAppSettings();
            MigrateSyncSettings();
            MigratePassGen();

            Properties.Settings.Default.Pre70SettingsMigrated = true;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Migration of the preferences of the application itself (ie not sync, wwgen settings)
        /// </summary>
		private static void MigrateAppSettings()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Calterio Software\\eWallet");
            if (key == null)
                return;

            object value; 

            value = key.GetValue("DatabaseFile");
            if (value != null)
            {
                string filename = value.ToString();
                if (!String.IsNullOrEmpty(filename) && 
                    String.IsNullOrEmpty(Properties.Settings.Default.DatabaseFile))
                {
                    Properties.Settings.Default.DatabaseFile = filename;
                }
            }			

            if (Properties.Settings.Default.RecentWallets == null || 
                Properties.Settings.Default.RecentWallets.Count <= 0)
            {
                // Check the backing registry store
                string[] recents = (string[])key.GetValue("RecentFiles");
                if (recents != null)
                {
                    StringCollection sc = new StringCollection();
                    foreach (string filename in recents)
                        sc.Add(filename);
                    if (sc.Count > 0)
                        Properties.Settings.Default.RecentWallets = sc;                
                }
            }

            key.Close();
        }

        /// <summary>
        /// Migrate syncing setings
        /// </summary>
		private static void MigrateSyncSettings()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Calterio Software\\eWallet");
            if (key == null)
                return;
            object value;
            value = key.GetValue("SyncConfirm");
            if (value != null)
                Properties.Settings.Default.SyncConfirm = Convert.ToInt32(value);
            value = key.GetValue("SyncRun");
            if (value != null)
            {
                int runMethod = Convert.ToInt32(value);
                Properties.Settings.Default.SyncManuallyOnly = (runMethod == 0);
                Properties.Settings.Default.SyncOnStart = ((1 & runMethod) == 1);
                Properties.Settings.Default.SyncOnClose = ((2 & runMethod) == 2);
                Properties.Settings.Default.SyncOnConnect = ((4 & runMethod) == 4);
            }
            key.Close();
        }

        /// <summary>
        /// Migration for the Password Generator settings
        /// </summary>
		private static void MigratePassGen()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Calterio Software\\PasswordGenerator\\CPasswordGeneratorDlg");
            if (key == null)
                return;

            object value;

            value = key.GetValue("AllowLowercase");
            if (value != null)
                Properties.Settings.Default.PassBuilderAllowLowercase = Convert.ToBoolean(value);
            value = key.GetValue("AllowUppercase");
            if (value != null)
                Properties.Settings.Default.PassBuilderAllowUppercase = Convert.ToBoolean(value);
            value = key.GetValue("AllowNumbers");
            if (value != null)
                Properties.Settings.Default.PassBuilderAllowNumbers = Convert.ToBoolean(value);
            value = key.GetValue("AllowPunctuation");
            if (value != null)
                Properties.Settings.Default.PassBuilderAllowPunctuation = Convert.ToBoolean(value);
            value = key.GetValue("Punctuation");
            if (value != null)
                Properties.Settings.Default.PassBuilderPunctuation = value.ToString();
            value = key.GetValue("Length");
            if (value != null)
                Properties.Settings.Default.PassBuilderLength = Convert.ToInt32(value);
            value = key.GetValue("WarpedCheck");
            if (value != null)
                Properties.Settings.Default.PassBuilderWarped = Convert.ToBoolean(value);
            value = key.GetValue("PasswordType");
            if (value != null)
            {
                int intValue = Convert.ToInt32(value);
                if (intValue == 4)
                    intValue = 3;  // the old phrases option no longer exists
                Properties.Settings.Default.PassBuilderMemoryAid = (MemoryAid)intValue;
            }
            key.Close();
        }

    }
}
