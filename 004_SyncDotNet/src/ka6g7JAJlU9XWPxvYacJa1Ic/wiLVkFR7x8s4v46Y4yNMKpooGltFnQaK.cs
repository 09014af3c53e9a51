/*
 * Registry readers and writers for sync targets. The targets' registry key holds one subkey per
 * target; each target key holds one subkey per linked wallet file name, with the wallet's full
 * path in "SyncWallet" and the next sync's direction code in "NextSync".
 */
using System;
using Microsoft.Win32;
using SyncDotNet;

namespace ka6g7JAJlU9XWPxvYacJa1Ic
{
    internal static class wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK
    {
        private const String CurrentUserPrefix = "HKEY_CURRENT_USER\\";

        /// <summary>
        /// Opens the targets' registry key (the program's own per-user key) for writing; the caller closes it.
        /// </summary>
        internal static RegistryKey BVd1IThWfFfMiJcwpB89JUi()
        {
            RegistryKey appKey = DBWallet.LicenseInfo.getLicenseInfoRegistryKeyRef();
            String name = appKey.Name;
            appKey.Close();
            if (!name.StartsWith(CurrentUserPrefix, StringComparison.OrdinalIgnoreCase))
                throw new InvalidOperationException("The program's registry key is not under HKEY_CURRENT_USER.");
            return Registry.CurrentUser.CreateSubKey(name.Substring(CurrentUserPrefix.Length));
        }

        /// <summary>
        /// Writes a string value to a key.
        /// </summary>
        internal static void BwQ41Y9QPvmmfriQ7KLZ(RegistryKey key, String valueName, String value)
        {
            key.SetValue(valueName, value ?? String.Empty, RegistryValueKind.String);
        }

        /// <summary>
        /// The full path of the wallet that a wallet key links.
        /// </summary>
        internal static String BSVFETqnL2TlIuuBHqYd59y(RegistryKey walletKey)
        {
            return walletKey.GetValue("SyncWallet") as String;
        }

        /// <summary>
        /// The direction of a wallet key's next sync; NotSyncing when it has none.
        /// </summary>
        internal static Direction BGPLtS6I5pMLB7OcdnRbPuVwk7(RegistryKey walletKey)
        {
            Object value = walletKey.GetValue("NextSync");
            if (!(value is Int32))
                return Direction.NotSyncing;
            switch ((fIiLKVaDkbg2t3nxdxGxIR.UYNI4NvyEkLRaT1ew5qi) (Int32) value)
            {
                case fIiLKVaDkbg2t3nxdxGxIR.UYNI4NvyEkLRaT1ew5qi.LocalOverwritesTarget:
                    return Direction.LocalOverwritesTarget;
                case fIiLKVaDkbg2t3nxdxGxIR.UYNI4NvyEkLRaT1ew5qi.Bidirectional:
                    return Direction.Bidirectional;
                case fIiLKVaDkbg2t3nxdxGxIR.UYNI4NvyEkLRaT1ew5qi.TargetOverwritesLocal:
                    return Direction.TargetOverwritesLocal;
                default:
                    return Direction.NotSyncing;
            }
        }

        /// <summary>
        /// Builds the target that a subkey of the targets' key describes, or null for an unknown kind.
        /// </summary>
        internal static Target BnlLgvqKk0SEumYptm9ABV6(RegistryKey targetsKey, String targetKeyName)
        {
            if (targetKeyName.StartsWith("BlackBerry", StringComparison.OrdinalIgnoreCase))
                return BlackBerryTarget.CreateTargetFromTargetKeyName(targetsKey, targetKeyName);
            // Left open: Mono hands out one handle per key, so closing this one would also close the
            // same key that the caller (WalletTargetLinks.CollectLinks) is still reading.
            RegistryKey targetKey = targetsKey.OpenSubKey(targetKeyName);
            return targetKey == null ? null : BsGw8XWuHgEKIOqqJZlaNEc1L(targetKey, targetKeyName);
        }

        /// <summary>
        /// Builds the target that an open target key describes, or null for an unknown kind.
        /// </summary>
        internal static Target BsGw8XWuHgEKIOqqJZlaNEc1L(RegistryKey targetKey, String targetKeyName)
        {
            String name = targetKey.GetValue("Name") as String;
            String location = targetKey.GetValue("RemoteSyncPath") as String;
            Target target;
            switch (TargetQuickList.GetKeyPrefix(targetKeyName))
            {
                case TargetQuickList.FtpPrefix:
                    target = FtpTarget.FromKey(targetKey);
                    break;
                case TargetQuickList.FolderPrefix:
                    target = new FolderTarget(name, location);
                    break;
                case "Dropbox":
                    target = DropboxTarget.FromKey(targetKey);
                    break;
                case "GDrive":
                    target = GDriveTarget.FromKey(targetKey);
                    break;
                case "OneDrive":
                    target = OneDriveTarget.FromKey(targetKey);
                    break;
                case "iPhone":
                    target = new IPhoneTarget(name, location);
                    break;
                case "AndroidWireless":
                    target = new AndroidWirelessTarget(name, location);
                    break;
                case "Android":
                    target = new AndroidTarget(name, location);
                    break;
                case "BlackBerry":
                    target = new BlackBerryTarget(TargetRegistry.Reader.ReadPartnershipId(targetKey), name, targetKeyName);
                    break;
                default:
                    target = WindowsMobileTarget.IsValidPartnershipId(targetKeyName) ? WindowsMobileTarget.CreateTargetFromPartnershipKey(targetKey, targetKeyName) : null;
                    break;
            }
            if (target != null)
            {
                if (target.Name == null)
                    target.Name = name;
                if (target.Location == null)
                    target.Location = location;
                target.RegistryKeyName = targetKeyName;
            }
            return target;
        }
    }
}
