/*
 * Index of the targets saved under the targets' registry key. A target key is named after its kind
 * (RemoteLocation for a folder, RemoteLocationFtp, Dropbox, GDrive, OneDrive, iPhone, Android,
 * AndroidWireless, BlackBerry) followed by a number; a Windows Mobile key is its partnership id in
 * hex. A target is found again by its kind and its location ("RemoteSyncPath").
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ka6g7JAJlU9XWPxvYacJa1Ic;
using Microsoft.Win32;
using RegistryTargets;

namespace SyncDotNet
{
    public static class TargetQuickList
    {
        internal const String FolderPrefix = "RemoteLocation";
        internal const String FtpPrefix = "RemoteLocationFtp";

        /// <summary>
        /// Longer prefixes come first, so that a key name matches its own kind.
        /// </summary>
        private static readonly String[] prefixes = { FtpPrefix, FolderPrefix, "Dropbox", "GDrive", "OneDrive", "iPhone", "AndroidWireless", "Android", "BlackBerry" };

        /// <summary>
        /// Whether another saved target (not exclude) already has this name.
        /// </summary>
        public static Boolean DoesTargetUserFriendlyNameExist(String name, Target exclude)
        {
            RegistryTargetMatcher matcher = new RegistryTargetMatcher();
            return FindKeyName(null, key => matcher.MatchesTargetName(key, name), exclude) != null;
        }

        /// <summary>
        /// Whether another saved FTP target (not exclude) already points at this server folder and user.
        /// </summary>
        public static Boolean DoesFtpTargetLocationExist(ServerType serverType, String host, Int32 port, String folder, String userName, String password, FtpTarget exclude)
        {
            String location = FtpTarget.BuildLocation(serverType, host, port, folder, userName);
            RegistryTargetMatcher matcher = new RegistryTargetMatcher();
            return FindKeyName(typeof(FtpTarget), key => matcher.MatchesRemotePath(key, location), exclude) != null;
        }

        public static Target[] GetDropboxTargets()
        {
            return GetTargetsForCloudService(new DropboxCloudService());
        }

        /// <summary>
        /// The saved targets whose key names belong to the cloud service.
        /// </summary>
        public static Target[] GetTargetsForCloudService(CloudService cloudService)
        {
            List<Target> targets = new List<Target>();
            using (RegistryKey targetsKey = wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BVd1IThWfFfMiJcwpB89JUi())
            {
                foreach (String keyName in targetsKey.GetSubKeyNames())
                {
                    if (!cloudService.doesKeyNameMatch(keyName))
                        continue;
                    Target target = wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BnlLgvqKk0SEumYptm9ABV6(targetsKey, keyName);
                    if (target != null)
                        targets.Add(target);
                }
            }
            return targets.ToArray();
        }

        public static WalletTargetLink[] GetWalletTargetLinksForWallet(String walletPath)
        {
            return GetWalletTargetLinksForWalletAndTargetType(typeof(Target), walletPath);
        }

        /// <summary>
        /// The links of a wallet to targets of the given type or a type derived from it.
        /// </summary>
        public static WalletTargetLink[] GetWalletTargetLinksForWalletAndTargetType(Type targetType, String walletPath)
        {
            List<WalletTargetLink> links = new List<WalletTargetLink>();
            foreach (WalletTargetLink link in WalletTargetLinks.GetAll(true))
            {
                if (targetType.IsInstanceOfType(link.Target) && String.Equals(link.WalletPath, walletPath, StringComparison.OrdinalIgnoreCase))
                    links.Add(link);
            }
            return links.ToArray();
        }

        internal static Boolean DoesExist(Target target)
        {
            using (RegistryKey key = BSVFETqnL2TlIuuBHqYd59y(target.GetType(), target.Location, false))
            {
                return key != null;
            }
        }

        /// <summary>
        /// Saves a new target under the next free key name of its kind and records that name in the target.
        /// </summary>
        internal static void Add(Target target)
        {
            using (RegistryKey targetsKey = wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BVd1IThWfFfMiJcwpB89JUi())
            {
                String keyName;
                if (target is WindowsMobileTarget)
                    keyName = target.Location;
                else
                {
                    String prefix = GetPrefixForType(target.GetType());
                    Int32 number = 1;
                    while (targetsKey.OpenSubKey(prefix + number.ToString(CultureInfo.InvariantCulture)) is RegistryKey existing)
                    {
                        existing.Close();
                        ++number;
                    }
                    keyName = prefix + number.ToString(CultureInfo.InvariantCulture);
                }
                using (RegistryKey targetKey = targetsKey.CreateSubKey(keyName))
                {
                    target.WriteValues(targetKey);
                }
                target.RegistryKeyName = keyName;
            }
        }

        internal static RegistryKey BSVFETqnL2TlIuuBHqYd59y(Type targetType, String location, Boolean writable)
        {
            return targetSubKeyRegistryKeyRef(targetType, location, writable);
        }

        /// <summary>
        /// Opens the key of the saved target of this type and location, or returns null.
        /// </summary>
        internal static RegistryKey targetSubKeyRegistryKeyRef(Type targetType, String location, Boolean writable)
        {
            RegistryTargetMatcher matcher = new RegistryTargetMatcher();
            String keyName = FindKeyName(targetType, key => matcher.MatchesRemotePath(key, location), null);
            if (keyName == null)
                return null;
            using (RegistryKey targetsKey = wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BVd1IThWfFfMiJcwpB89JUi())
            {
                return targetsKey.OpenSubKey(keyName, writable);
            }
        }

        /// <summary>
        /// Opens a target's key, by its recorded key name when it has one.
        /// </summary>
        internal static RegistryKey BBNPI7P0Vm5e3tTWYn1Jm6X(Target target, Boolean writable)
        {
            if (target.RegistryKeyName == null)
                return targetSubKeyRegistryKeyRef(target.GetType(), target.Location, writable);
            using (RegistryKey targetsKey = wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BVd1IThWfFfMiJcwpB89JUi())
            {
                return targetsKey.OpenSubKey(target.RegistryKeyName, writable);
            }
        }

        /// <summary>
        /// The last part of a full registry key name: the target key's own name.
        /// </summary>
        internal static String BnlLgvqKk0SEumYptm9ABV6(String keyName)
        {
            Int32 index = keyName.LastIndexOf('\\');
            return index < 0 ? keyName : keyName.Substring(index + 1);
        }

        internal static String GetTargetType(String keyName)
        {
            return BnlLgvqKk0SEumYptm9ABV6(keyName);
        }

        internal static String GetSubKeyName(String keyName)
        {
            return BnlLgvqKk0SEumYptm9ABV6(keyName);
        }

        /// <summary>
        /// The kind prefix of a target key name, or null for a Windows Mobile or unknown key.
        /// </summary>
        internal static String GetKeyPrefix(String targetKeyName)
        {
            foreach (String prefix in prefixes)
            {
                if (targetKeyName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    return prefix;
            }
            return null;
        }

        private static String GetPrefixForType(Type targetType)
        {
            if (targetType == typeof(FtpTarget)) return FtpPrefix;
            if (targetType == typeof(FolderTarget)) return FolderPrefix;
            if (targetType == typeof(DropboxTarget)) return "Dropbox";
            if (targetType == typeof(GDriveTarget)) return "GDrive";
            if (targetType == typeof(OneDriveTarget)) return "OneDrive";
            if (targetType == typeof(IPhoneTarget)) return "iPhone";
            if (targetType == typeof(AndroidWirelessTarget)) return "AndroidWireless";
            if (targetType == typeof(AndroidTarget)) return "Android";
            if (targetType == typeof(BlackBerryTarget)) return "BlackBerry";
            return null;
        }

        /// <summary>
        /// The name of the first target key (of the given type, or any when null) that matches, skipping exclude's key.
        /// </summary>
        private static String FindKeyName(Type targetType, Func<RegistryKey, Boolean> matches, Target exclude)
        {
            String prefix = targetType == null ? null : GetPrefixForType(targetType);
            using (RegistryKey targetsKey = wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BVd1IThWfFfMiJcwpB89JUi())
            {
                foreach (String keyName in targetsKey.GetSubKeyNames())
                {
                    String keyPrefix = GetKeyPrefix(keyName);
                    if (keyPrefix == null && !WindowsMobileTarget.IsValidPartnershipId(keyName))
                        continue;
                    if (targetType != null && keyPrefix != prefix)
                        continue;
                    if (exclude != null && (exclude.RegistryKeyName != null ? String.Equals(keyName, exclude.RegistryKeyName, StringComparison.OrdinalIgnoreCase)
                        : keyPrefix == GetPrefixForType(exclude.GetType()) && String.Equals(exclude.Location, GetLocation(targetsKey, keyName), StringComparison.OrdinalIgnoreCase)))
                        continue;
                    using (RegistryKey targetKey = targetsKey.OpenSubKey(keyName))
                    {
                        if (targetKey != null && matches(targetKey))
                            return keyName;
                    }
                }
            }
            return null;
        }

        private static String GetLocation(RegistryKey targetsKey, String keyName)
        {
            using (RegistryKey targetKey = targetsKey.OpenSubKey(keyName))
            {
                return targetKey == null ? null : targetKey.GetValue("RemoteSyncPath") as String;
            }
        }
    }
}
