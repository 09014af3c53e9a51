/*
 * The rule for linking a wallet to a target: a target holds one copy per wallet name, so a wallet
 * of the same name at another path may take over the link only when the program agrees.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace SyncDotNet
{
    public static partial class WalletTargetLinks
    {
        /// <summary>
        /// Whether walletPath may be linked to the target. When the target already links a wallet of
        /// that name at another path, changeWalletTargetLinkWalletPath decides (none means no); on a
        /// yes the old link is removed so that the caller can write the new one.
        /// </summary>
        internal static Boolean BSVFETqnL2TlIuuBHqYd59y(Target target, String walletPath, ChangeWalletTargetLinkWalletPath changeWalletTargetLinkWalletPath)
        {
            RegistryKey targetKey = TargetQuickList.BBNPI7P0Vm5e3tTWYn1Jm6X(target, true);
            if (targetKey == null)
                return true;
            try
            {
                String walletName = Path.GetFileNameWithoutExtension(walletPath);
                foreach (String subKeyName in targetKey.GetSubKeyNames())
                {
                    if (!Path.GetFileNameWithoutExtension(subKeyName).Equals(walletName, StringComparison.OrdinalIgnoreCase))
                        continue;
                    String currentPath;
                    using (RegistryKey walletKey = targetKey.OpenSubKey(subKeyName))
                    {
                        currentPath = walletKey == null ? null : ka6g7JAJlU9XWPxvYacJa1Ic.wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BSVFETqnL2TlIuuBHqYd59y(walletKey);
                    }
                    if (currentPath == null || currentPath.Equals(walletPath, StringComparison.OrdinalIgnoreCase))
                        return true;
                    if (changeWalletTargetLinkWalletPath == null || !changeWalletTargetLinkWalletPath(target, currentPath, walletPath))
                        return false;
                    if (!subKeyName.Equals(Path.GetFileName(walletPath), StringComparison.OrdinalIgnoreCase))
                        targetKey.DeleteSubKey(subKeyName, false);
                    return true;
                }
                return true;
            }
            finally
            {
                targetKey.Close();
            }
        }
    }
}
