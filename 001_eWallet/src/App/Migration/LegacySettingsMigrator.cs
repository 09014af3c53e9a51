using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Persistence;
using RecentWalletsData;
using Properties = eWallet.Properties;
using WindowsColorKind = App.Ribbon.RibbonThemeManager.WindowsColorKind;

namespace App.Migration
{
	internal class LegacySettingsMigrator
	{
		private LegacySettingsMigrator()
		{
		}
		public static void MigrateColorScheme()
		{
			// this only ever has to be run once and if the settings from
			// another version have been migrated automatically then the
			// value should already be set
			// ReSharper disable ConditionIsAlwaysTrueOrFalse
			if (Properties.Settings.Default.WindowsScheme >= 0)
				// ReSharper restore ConditionIsAlwaysTrueOrFalse
			{
				return;
			}
			// Not been migrated from earlier version (or on first run)
			// There is no migration from the pre 7.0 versions because the
			// setting keys are different but there is never an upgrade with
			// the primary Setup program.
			try
			{
				int? oldScheme = (int?)Properties.Settings.Default.GetPreviousVersion("WindowsColorScheme");
				if (!oldScheme.HasValue)
				{
					// this is first run on the machine - no previous version
					// default to the Windows 7 blue scheme
					Properties.Settings.Default.WindowsScheme = 0;
					Properties.Settings.Default.WindowsColorScheme = (int)WindowsColorKind.Windows7Blue;
					PersistenceExtensions.SaveSettingsSafely(Properties.Settings.Default);
					return;
				}
				WindowsColorKind scheme = (WindowsColorKind)oldScheme.Value;
				// all the Office 2007 style ones
				if (scheme >= WindowsColorKind.Office2007 && scheme <= WindowsColorKind.Office2007InkBlue)
				{
					Properties.Settings.Default.WindowsScheme = 1;
					PersistenceExtensions.SaveSettingsSafely(Properties.Settings.Default);
				}
				// all the Vista/Windows 7 style ones
				if (scheme == WindowsColorKind.Windows7Blue || scheme == WindowsColorKind.Windows7Black)
				{
					Properties.Settings.Default.WindowsScheme = 0;
					PersistenceExtensions.SaveSettingsSafely(Properties.Settings.Default);
				}
			}
			// Mono does not implement GetPreviousVersion: no previous version can be read there either.
			catch (Exception e) when (e is System.Configuration.SettingsPropertyNotFoundException || e is NotImplementedException)
			{
				Properties.Settings.Default.WindowsScheme = 0;
				Properties.Settings.Default.WindowsColorScheme = (int)WindowsColorKind.Windows7Blue;
				PersistenceExtensions.SaveSettingsSafely(Properties.Settings.Default);
			}
		}

		public static void MigrateFromPre70()
		{
			if (Properties.Settings.Default.Pre70SettingsMigrated)
			{
				// not needed anymore
				return;
			}
			MigrateFilePaths();
			MigrateSyncSettings();
			MigratePasswordGeneratorSettings();
			// auto save off, need to save now if it hasn't
			Properties.Settings.Default.Pre70SettingsMigrated = true;
			PersistenceExtensions.SaveSettingsSafely(Properties.Settings.Default);
		}

		private static void MigrateFilePaths()
		{
			RegistryKey pegkey = Registry.CurrentUser.OpenSubKey("Software\\Calterio Software\\eWallet");
			if (pegkey == null)
			{
				return;
			}
			object dbObject = pegkey.GetValue("DatabaseFile");
			if (dbObject != null)
			{
				string s = dbObject.ToString();
				if (!string.IsNullOrEmpty(s) && string.IsNullOrEmpty(Properties.Settings.Default.DatabaseFile))
				{
					// don't overwrite anything
					Properties.Settings.Default.DatabaseFile = s;
				}
			}
			StringCollection recentFiles = RecentWalletsStore.GetRecentWallets();
			if (recentFiles == null
				|| recentFiles.Count <= 0)
			{
				// no recent files - migrate what we can from older registry settings
				string[] oldFilePaths = (string[])pegkey.GetValue("RecentFiles");
				if (oldFilePaths != null)
				{
					StringCollection migratedPaths = new StringCollection();
					foreach (string s in oldFilePaths)
					{
						migratedPaths.Add(s);
					}
					// save them
					if (migratedPaths.Count > 0)
					{
						Properties.Settings.Default.RecentWallets = migratedPaths;
					}
				}
			}
			pegkey.Close();
		}

		private static void MigrateSyncSettings()
		{
			RegistryKey pegkey =
				Registry.CurrentUser.OpenSubKey("Software\\Calterio Software\\eWallet");
			if (pegkey == null)
			{
				return;
			}
			object syncconfirmObject = pegkey.GetValue("SyncConfirm");
			if (syncconfirmObject != null)
			{
				Properties.Settings.Default.SyncConfirm = Convert.ToInt32(syncconfirmObject);
			}
			object syncRunObject = pegkey.GetValue("SyncRun");
			if (syncRunObject != null)
			{
				int syncruntemp = Convert.ToInt32(syncRunObject);
				Properties.Settings.Default.SyncOnStart = ((1 & syncruntemp) == 1);
				Properties.Settings.Default.SyncOnClose = ((2 & syncruntemp) == 2);
			}
			pegkey.Close();
		}

		private static void MigratePasswordGeneratorSettings()
		{
			RegistryKey pegkey =
				Registry.CurrentUser.OpenSubKey("Software\\Calterio Software\\PasswordGenerator\\CPasswordGeneratorDlg");
			if (pegkey == null)
			{
				return;
			}
			object lowerObject = pegkey.GetValue("AllowLowercase");
			if (lowerObject != null)
			{
				Properties.Settings.Default.PassBuilderAllowLowercase = Convert.ToBoolean(lowerObject);
			}
			object upperObject = pegkey.GetValue("AllowUppercase");
			if (upperObject != null)
			{
				Properties.Settings.Default.PassBuilderAllowUppercase = Convert.ToBoolean(upperObject);
			}
			object numberObject = pegkey.GetValue("AllowNumbers");
			if (numberObject != null)
			{
				Properties.Settings.Default.PassBuilderAllowNumbers = Convert.ToBoolean(numberObject);
			}
			object punctuationObject = pegkey.GetValue("AllowPunctuation");
			if (punctuationObject != null)
			{
				Properties.Settings.Default.PassBuilderAllowPunctuation = Convert.ToBoolean(punctuationObject);
			}
			string punctuation = pegkey.GetValue("Punctuation")?.ToString();
			if (punctuation != null)
			{
				Properties.Settings.Default.PassBuilderPunctuation = punctuation;
			}
			object lengthObject = pegkey.GetValue("Length");
			if (lengthObject != null)
			{
				Properties.Settings.Default.PassBuilderLength = Convert.ToInt32(lengthObject);
			}
			object warpedObject = pegkey.GetValue("WarpedCheck");
			if (warpedObject != null)
			{
				Properties.Settings.Default.PassBuilderWarped = Convert.ToBoolean(warpedObject);
			}
			object memoryAidObject = pegkey.GetValue("PasswordType");
			if (memoryAidObject != null)
			{
				int memoryAidTemp = Convert.ToInt32(memoryAidObject);
				if (memoryAidTemp == 4)
				{
					memoryAidTemp = 3; // fix problem with incorrectly saved value
				}
				Properties.Settings.Default.PassBuilderMemoryAid
					= (PasswordGeneratorDotNet.MemoryAid)memoryAidTemp;
			}
			pegkey.Close();
		}
	}
}
