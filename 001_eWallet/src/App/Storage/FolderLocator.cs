/*
 * Builds the folder paths the program uses: a data folder and its backup subfolder under the
 * user's roaming application data, graphics and backup folders under the user's documents folder,
 * and the program's base directory. Methods taking bSetup create the folder, with any missing
 * parents, only when it is true. BaseDirectory is resolved once and cached.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace App.Storage
{
    internal class FolderLocator
    {
        #region Variables

        /// <summary>
        /// Cached base directory; empty means not yet resolved.
        /// </summary>
        private static string sProgramPath = string.Empty;

        #endregion

        #region Constructor

        /// <summary>
        /// All members are static, so the constructor is private and no instances are made.
        /// </summary>
        private FolderLocator()
        {
        }

        #endregion

        #region Application Data

        public static string GetAppDataFolder()
        {
            string sDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            sDirectory = Path.Combine(sDirectory, "Calterio Software\\eWallet");

            return sDirectory;
        }

        #endregion

        #region Program Files

        public static string BaseDirectory
        {
            get 
            {
                // Once a non-empty path is cached, the configuration is not read again.
                if(string.IsNullOrEmpty(sProgramPath) == false)
                    return sProgramPath;

                sProgramPath = PathResolver.GetUserConfigString(PathResolver.PathKind.ProgramPath);

                // With no configured path, falls back to the folder holding the running
                // executable.
                if (string.IsNullOrEmpty(sProgramPath))
                    sProgramPath = Path.GetDirectoryName(Application.ExecutablePath);

                return sProgramPath;
            }
        }

        public static string GetGraphicsFolder(bool bSetup)
        {
            string sDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            
            sDirectory = Path.Combine(sDirectory, "eWallet\\Graphics and Sounds");

            // CreateDirectory does nothing if the folder already exists, so repeated setup calls
            // are harmless.
            if (bSetup == true)
                Directory.CreateDirectory(sDirectory);

            return sDirectory;
        }

        public static string GetAppDataBackupFolder(bool bSetup)
        {
            string sDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            sDirectory = Path.Combine(sDirectory, @"Calterio Software\eWallet\Wallet Backups");

            if (bSetup == true)
                Directory.CreateDirectory(sDirectory);

            return sDirectory;
        }

        public static string GetDocumentsBackupFolder(bool bSetup)
        {
            string sDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            
            sDirectory = Path.Combine(sDirectory, @"eWallet\Wallet Backups");

            if (bSetup == true)
                Directory.CreateDirectory(sDirectory);

            return sDirectory;
        }

        #endregion
    }
}
