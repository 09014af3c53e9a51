/*
 * A folder (local disk, removable drive or network share) that holds a copy of each linked wallet
 * under the wallet's own file name.
 */
using System;
using System.IO;

namespace SyncDotNet
{
    public class FolderTarget : Target
    {
        /// <summary>
        /// Creates a folder target with the name the user gave it and the folder's path.
        /// </summary>
        public FolderTarget(String name, String folderPath)
            : base(name, folderPath)
        {
        }

        /// <summary>
        /// Path of the target's copy of the given local wallet.
        /// </summary>
        internal String GetWalletCopyPath(String walletPath)
        {
            return Path.Combine(this.Location, Path.GetFileName(walletPath));
        }
    }
}
