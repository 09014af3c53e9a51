using System;
using System.IO;
using System.Windows.Forms;
using RegistryData;

namespace App.Storage
{
	internal class AppFolders
	{
		private AppFolders()
		{
		}

		public static string PathToDataFilesThatMayBeSharedByMultipleUsers()
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Calterio Software", "eWallet");
		}

		public static string PathToLocalDataFiles()
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Calterio Software", "eWallet");
		}

		private static string _cachedExePath = string.Empty;
		public static string PathToExeDirectory()
		{
			if (!string.IsNullOrEmpty(_cachedExePath))
			{
				return _cachedExePath;
			}

			_cachedExePath = RegistryStore.GetSetting(RegistryStore.RegistryValueName.InstallPath);
			if (string.IsNullOrEmpty(_cachedExePath))
			{
				_cachedExePath = Path.GetDirectoryName(Application.ExecutablePath);
			}

			return _cachedExePath;
		}

		/// <summary>
		/// The path to the folder containing graphics and sound files used by the app.
		/// 
		/// This path can be customized by the user in the settings.
		/// 
		/// By default, the folder used will be:
		/// 
		/// [MyDocuments]\\eWallet\\Graphics and Sounds
		/// 
		/// if that folder exists, otherwise:
		/// 
		/// [ApplicationData]\\Calterio Software\\eWallet\\Graphics and Sounds
		/// </summary>
		/// <param name="createIfMissing">Whether to create the directory if it does not exist</param>
		/// <returns>The full path of the graphics and sound files folder</returns>
		public static string PathToAppSpecificResources(bool createIfMissing)
		{
			string graphicsAndSoundsPath;

			// if the graphics and sounds path is not yet set, or it is the default, use
			// the logic to determine what default we have
			if (eWallet.Properties.Settings.Default.GraphicSoundsPath == null ||
			    eWallet.Properties.Settings.Default.GraphicSoundsPath == "" ||
			    eWallet.Properties.Settings.Default.GraphicSoundsPath == "default")
			{
				// first preference is My Documents, if the folder exists there
				string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
				documentsPath = Path.Combine(documentsPath, "eWallet", "Graphics and Sounds");

				// else, we default to the per-user path
				graphicsAndSoundsPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				graphicsAndSoundsPath = Path.Combine(graphicsAndSoundsPath, "Calterio Software", "eWallet", "Graphics and Sounds");

				if (Directory.Exists(documentsPath))
				{
					graphicsAndSoundsPath = documentsPath;
				}

			}
			else
			{
				// set the path to the custom defined path that the user has set in options
				graphicsAndSoundsPath = eWallet.Properties.Settings.Default.GraphicSoundsPath;
			}

			// create the directory if it is missing and that was requested
			if (!Directory.Exists(graphicsAndSoundsPath) && createIfMissing)
			{
				Directory.CreateDirectory(graphicsAndSoundsPath);
			}

			return graphicsAndSoundsPath;
		}

		/// <summary>
		/// Returns the path to the folder where wallet backups will be stored. Because there is little or no reason to have user-
		/// specific files here, this will just be a subfolder of ApplicationData.
		/// </summary>
		/// <param name="createIfMissing">Whether to create the directory if it does not exist</param>
		/// <returns>The full path of the wallet backups folder</returns>
		public static string PathToWalletBackups(bool createIfMissing)
		{
			string backupPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			backupPath = Path.Combine(backupPath, "Calterio Software", "eWallet", "Wallet Backups");
			if (createIfMissing)
			{
				Directory.CreateDirectory(backupPath);
			}
			return backupPath;
		}

		/// <summary>
		/// Returns the path to the designated folder where wallet backups will be stored.
		/// 
		/// If the user has not customized the backup directory, the default wallet backups
		/// folder is used, otherwise the custom folder from the settings.
		/// </summary>
		/// <param name="createIfMissing">Whether to create the directory if it does not exist</param>
		/// <returns>The full path of the wallet backups folder</returns>
		public static string PathToCurrentWalletBackups(bool createIfMissing)
		{
			string backupPath;
			
			if (eWallet.Properties.Settings.Default.AutoBackupPath == null || eWallet.Properties.Settings.Default.AutoBackupPath == "" || 
				eWallet.Properties.Settings.Default.AutoBackupPath == "default")
			{
				backupPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				backupPath = Path.Combine(backupPath, "Calterio Software", "eWallet", "Wallet Backups");
			}
			else
			{
				backupPath = eWallet.Properties.Settings.Default.AutoBackupPath;
			}

			if (createIfMissing)
			{
				Directory.CreateDirectory(backupPath);
			}
			return backupPath;
		}

		/// <summary>
		/// The user's application data folder of the program (the same as
		/// PathToDataFilesThatMayBeSharedByMultipleUsers); it is not created here.
		/// </summary>
		public static string GetAppDataFolder()
		{
			return PathToDataFilesThatMayBeSharedByMultipleUsers();
		}

		/// <summary>
		/// The user's application data folder of the program, created first when createIfMissing
		/// is true.
		/// </summary>
		public static string EnsureUserAppDataFolder(bool createIfMissing)
		{
			return Folder(GetAppDataFolder(), createIfMissing);
		}

		/// <summary>
		/// A working folder for temporary copies of wallets, under the local application data.
		/// </summary>
		public static string GetTempFolder(bool createIfMissing)
		{
			return Folder(Path.Combine(PathToLocalDataFiles(), "Temp"), createIfMissing);
		}

		/// <summary>
		/// The working folder of the card templates, where the template wallet is used.
		/// </summary>
		public static string GetTemplateWalletPath(bool createIfMissing)
		{
			return Folder(Path.Combine(GetAppDataFolder(), "Templates"), createIfMissing);
		}

		/// <summary>
		/// The working folder of the card templates; the same folder as GetTemplateWalletPath.
		/// </summary>
		public static string GetTemplatesPath(bool createIfMissing)
		{
			return GetTemplateWalletPath(createIfMissing);
		}

		/// <summary>
		/// The folder of the user's own card icons (.ico files), inside the graphics and sounds
		/// folder.
		/// </summary>
		public static string GetCustomIconsPath(bool createIfMissing)
		{
			return Folder(Path.Combine(PathToAppSpecificResources(createIfMissing), "Card Icons"), createIfMissing);
		}

		/// <summary>
		/// The folder against which a card's linked picture, stored as a relative path, is
		/// found: the graphics and sounds folder.
		/// </summary>
		public static string DefaultAttachedFileFolder(bool createIfMissing)
		{
			return PathToAppSpecificResources(createIfMissing);
		}

		/// <summary>
		/// The folder of the program's files (the same as PathToExeDirectory).
		/// </summary>
		public static string ProgramFolder()
		{
			return PathToExeDirectory();
		}

		/// <summary>
		/// The folder a file dialog opens in to pick a picture for a card: the graphics and
		/// sounds folder, so that a picture chosen there can be linked by a relative path.
		/// </summary>
		public static string SelectCurrentDocumentFolder(bool createIfMissing)
		{
			return PathToAppSpecificResources(createIfMissing);
		}

		private static string Folder(string path, bool createIfMissing)
		{
			if (createIfMissing)
			{
				Directory.CreateDirectory(path);
			}
			return path;
		}
	}
}
