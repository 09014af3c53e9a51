/*
 * Reads and writes the registry records that tie a wallet file to a sync target. Each target has a
 * key, and each linked wallet has a subkey named by the wallet's file name, which holds the full
 * path in SyncWallet and the next sync direction as a DWORD in NextSync. GetAll and
 * IsWalletSyncingWithAnyTargets both scan every target through CollectLinks,
 * CreateWalletTargetLink and SetDirection write subkeys, and GetWalletTargetLink looks one up. The
 * writers first pass CheckWalletFileName and the check given changeWalletTargetLinkWalletPath, and
 * they throw when that check fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace SyncDotNet
{
    public static partial class WalletTargetLinks
    {
        public static WalletTargetLink[] GetAll([MarshalAs(UnmanagedType.U1)] Boolean includeUnconnectedWindowsMobileDevices)
        {
            List<WalletTargetLink> list = new List<WalletTargetLink>();
            WalletTargetLinks.CollectLinks(list, (string) null, includeUnconnectedWindowsMobileDevices);
            // Sorting uses WalletTargetLink's own ordering, so the array comes back in that order
            // rather than in registry enumeration order.
            list.Sort();
            return list.ToArray();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static Boolean IsWalletSyncingWithAnyTargets(String walletPath)
        {
            // A null list puts CollectLinks in check mode, where it stops at the first syncing
            // link whose SyncWallet equals walletPath, ignoring case; walletPath must not be null
            // here, since Equals is called on it.
            return WalletTargetLinks.CollectLinks((List<WalletTargetLink>) null, walletPath, true);
        }

        public static WalletTargetLink CreateWalletTargetLink(Target target, String walletPath, ChangeWalletTargetLinkWalletPath changeWalletTargetLinkWalletPath)
        {
            if (target == null)
                throw new System.ArgumentNullException("target");
            // An empty path is rejected with ArgumentNullException as well.
            if (String.IsNullOrEmpty(walletPath))
                throw new System.ArgumentNullException("walletPath");
            WalletTargetLinks.CheckWalletFileName(target, walletPath);
            // A false result from the check throws the exception built for code 140 before
            // anything is written.
            if (!WalletTargetLinks.BSVFETqnL2TlIuuBHqYd59y(target, walletPath, changeWalletTargetLinkWalletPath))
                throw f9WulaX5NkX3BpUiUv.weyi0JQkUZxMw.BBNPI7P0Vm5e3tTWYn1Jm6X(140u);
            // For a target that is already listed, only a missing RegistryKeyName is filled in
            // from its existing key; a new target is added to the list first.
            if (TargetQuickList.DoesExist(target))
            {
                if (target.RegistryKeyName == null)
                {
                    Microsoft.Win32.RegistryKey registryKey2 = TargetQuickList.BSVFETqnL2TlIuuBHqYd59y(target.GetType(), target.BSVFETqnL2TlIuuBHqYd59y, false);
                    target.RegistryKeyName = TargetQuickList.BnlLgvqKk0SEumYptm9ABV6(registryKey2.Name);
                    registryKey2.Close();
                }
            }
            else
                TargetQuickList.Add(target);
            Microsoft.Win32.RegistryKey registryKey3 = TargetQuickList.BBNPI7P0Vm5e3tTWYn1Jm6X(target, true);
            // The subkey is named by file name only, so a path ending in Home.wlt gives Home.wlt,
            // and linking a wallet with the same name from another folder reuses that subkey and
            // replaces its SyncWallet.
            Microsoft.Win32.RegistryKey registryKey4 = registryKey3.CreateSubKey(Path.GetFileName(walletPath));
            registryKey4.SetValue("SyncWallet", (object) walletPath);
            // A new link always starts as bidirectional, which matches the link that is returned.
            registryKey4.SetValue("NextSync", (int) fIiLKVaDkbg2t3nxdxGxIR.UYNI4NvyEkLRaT1ew5qi.Bidirectional, Microsoft.Win32.RegistryValueKind.DWord);
            registryKey4.Close();
            registryKey3.Close();
            WalletTargetLink walletTargetLink = new WalletTargetLink(target, Direction.Bidirectional, walletPath);
            return walletTargetLink;
        }

        public static void SetDirection(WalletTargetLink walletTargetLink, Direction direction, ChangeWalletTargetLinkWalletPath changeWalletTargetLinkWalletPath)
        {
            if (walletTargetLink == null)
                throw new System.ArgumentNullException("walletTargetLink");
            WalletTargetLinks.CheckWalletFileName(walletTargetLink.Target, walletTargetLink.WalletPath);
            // When the check fails, a request to stop syncing is dropped quietly and leaves ckw
            // unchanged; any other direction throws.
            if (!WalletTargetLinks.BSVFETqnL2TlIuuBHqYd59y(walletTargetLink.Target, walletTargetLink.WalletPath, changeWalletTargetLinkWalletPath))
            {
                if (direction == Direction.NotSyncing)
                    return;
                throw f9WulaX5NkX3BpUiUv.weyi0JQkUZxMw.BBNPI7P0Vm5e3tTWYn1Jm6X(140u);
            }
            String name = Path.GetFileName(walletTargetLink.WalletPath);
            Microsoft.Win32.RegistryKey registryKey3 = TargetQuickList.BBNPI7P0Vm5e3tTWYn1Jm6X(walletTargetLink.Target, true);
            if (direction == Direction.NotSyncing)
                registryKey3.DeleteSubKey(name, false);
            else
            {
                Microsoft.Win32.RegistryKey registryKey4 = registryKey3.CreateSubKey(name);
                fIiLKVaDkbg2t3nxdxGxIR.UYNI4NvyEkLRaT1ew5qi nextSync;
                // Same mapping as ToNextSync.
                switch (direction)
                {
                    case Direction.Bidirectional:
                        nextSync = fIiLKVaDkbg2t3nxdxGxIR.UYNI4NvyEkLRaT1ew5qi.Bidirectional;
                        break;
                    case Direction.LocalOverwritesTarget:
                        nextSync = fIiLKVaDkbg2t3nxdxGxIR.UYNI4NvyEkLRaT1ew5qi.LocalOverwritesTarget;
                        break;
                    default:
                        nextSync = direction != Direction.TargetOverwritesLocal ? fIiLKVaDkbg2t3nxdxGxIR.UYNI4NvyEkLRaT1ew5qi.LocalIsTemplate : fIiLKVaDkbg2t3nxdxGxIR.UYNI4NvyEkLRaT1ew5qi.TargetOverwritesLocal;
                        break;
                }
                registryKey4.SetValue("NextSync", (int) nextSync, Microsoft.Win32.RegistryValueKind.DWord);
                registryKey4.SetValue("SyncWallet", walletTargetLink.WalletPath);
                registryKey4.Close();
            }
            registryKey3.Close();
#pragma warning disable
            // The link object is updated last, so it reflects a direction only after the registry
            // holds it.
            walletTargetLink.ckw = direction;
#pragma warning restore
        }
        public static WalletTargetLink GetWalletTargetLink(Target target, String walletName, String walletPath)
        {
            // The target key is looked up read-only by the target's type and Location; an unknown
            // target gives null.
            Microsoft.Win32.RegistryKey registryKey1 = TargetQuickList.BSVFETqnL2TlIuuBHqYd59y(target.GetType(), target.Location, false);
            if (registryKey1 == null)
                return (WalletTargetLink) null;
            WalletTargetLink walletTargetLink = (WalletTargetLink) null;
            Microsoft.Win32.RegistryKey registryKey2 = (Microsoft.Win32.RegistryKey) null;
            try
            {
                String subKeyName = TargetQuickList.BnlLgvqKk0SEumYptm9ABV6(registryKey1.Name);
                // The returned link carries this Target rebuilt from the registry, not the
                // caller's object.
                Target target1 = ka6g7JAJlU9XWPxvYacJa1Ic.wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BsGw8XWuHgEKIOqqJZlaNEc1L(registryKey1, subKeyName);
                if (String.IsNullOrEmpty(walletPath) && String.IsNullOrEmpty(walletName))
                {
                    walletTargetLink = new WalletTargetLink(target1, Direction.NotSyncing, (string) null);
                    return walletTargetLink;
                }
                else
                {
                    // With only a path, its file name stands in for walletName.
                    if (!String.IsNullOrEmpty(walletPath) && String.IsNullOrEmpty(walletName))
                        walletName = Path.GetFileName(walletPath);
                    String str = Path.GetFileNameWithoutExtension(walletName);
                    String[] subKeyNames = registryKey1.GetSubKeyNames();
                    for (int index = 0; index < subKeyNames.Length; ++index)
                    {
                        String winAllowDownVersion = subKeyNames[index];
                        String withoutExtension = Path.GetFileNameWithoutExtension(winAllowDownVersion);
                        // Names are compared without their extensions and ignoring case, so a
                        // walletName of Home.dat matches the subkey HOME.wlt.
                        if (withoutExtension.Equals(str, StringComparison.OrdinalIgnoreCase))
                        {
                            registryKey2 = registryKey1.OpenSubKey(winAllowDownVersion);
                            // A subkey that cannot be opened ends the search, and the result then
                            // depends on walletPath below.
                            if (registryKey2 == null)
                                break;
                            String syncWallet = ka6g7JAJlU9XWPxvYacJa1Ic.wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BSVFETqnL2TlIuuBHqYd59y(registryKey2);
                            Direction direction = ka6g7JAJlU9XWPxvYacJa1Ic.wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BGPLtS6I5pMLB7OcdnRbPuVwk7(registryKey2);
                            walletTargetLink = new WalletTargetLink(target1, direction, syncWallet);
                            return walletTargetLink;
                        }
                    }
                    // With no match, a given path yields a NotSyncing link for that path; a name
                    // alone with no match falls through to null.
                    if (!String.IsNullOrEmpty(walletPath))
                    {
                        walletTargetLink = new WalletTargetLink(target1, Direction.NotSyncing, walletPath);
                        return walletTargetLink;
                    }
                }
            }
            finally
            {
                if (registryKey2 != null)
                    registryKey2.Close();
                registryKey1.Close();
            }
            return (WalletTargetLink) null;
        }

        private static fIiLKVaDkbg2t3nxdxGxIR.UYNI4NvyEkLRaT1ew5qi ToNextSync(Direction direction)
        {
            // Bidirectional, LocalOverwritesTarget and TargetOverwritesLocal map to the NextSync
            // values of the same name; anything else, NotSyncing included, becomes
            // LocalIsTemplate.
            switch (direction)
            {
                case Direction.Bidirectional:
                    return fIiLKVaDkbg2t3nxdxGxIR.UYNI4NvyEkLRaT1ew5qi.Bidirectional;
                case Direction.LocalOverwritesTarget:
                    return fIiLKVaDkbg2t3nxdxGxIR.UYNI4NvyEkLRaT1ew5qi.LocalOverwritesTarget;
                default:
                    return direction != Direction.TargetOverwritesLocal ? fIiLKVaDkbg2t3nxdxGxIR.UYNI4NvyEkLRaT1ew5qi.LocalIsTemplate : fIiLKVaDkbg2t3nxdxGxIR.UYNI4NvyEkLRaT1ew5qi.TargetOverwritesLocal;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private static Boolean CollectLinks(List<WalletTargetLink> links, String walletPath, [MarshalAs(UnmanagedType.U1)] Boolean includeAll)
        {
            Microsoft.Win32.RegistryKey registryKey1 = (Microsoft.Win32.RegistryKey) null;
            Microsoft.Win32.RegistryKey registryKey2 = (Microsoft.Win32.RegistryKey) null;
            Microsoft.Win32.RegistryKey registryKey3 = (Microsoft.Win32.RegistryKey) null;
            try
            {
                // The scan walks the root key, then one key per target, then one subkey per
                // wallet.
                registryKey1 = ka6g7JAJlU9XWPxvYacJa1Ic.wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BVd1IThWfFfMiJcwpB89JUi();
                String[] deviceKeyNames = registryKey1.GetSubKeyNames();
                for (int index1 = 0; index1 < deviceKeyNames.Length; ++index1)
                {
                    String deviceKeyName = deviceKeyNames[index1];
                    registryKey2 = registryKey1.OpenSubKey(deviceKeyName);
                    String[] winAllowDown10Version = registryKey2.GetSubKeyNames();
                    for (int index2 = 0; index2 < winAllowDown10Version.Length; ++index2)
                    {
                        String winAllowDownVersion = winAllowDown10Version[index2];
                        registryKey3 = registryKey2.OpenSubKey(winAllowDownVersion, false);
                        Direction direction = ka6g7JAJlU9XWPxvYacJa1Ic.wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BGPLtS6I5pMLB7OcdnRbPuVwk7(registryKey3);
                        // Links whose stored direction is NotSyncing are skipped in both modes.
                        if (direction != Direction.NotSyncing)
                        {
                            // Only keys whose names begin, ignoring case, with RemoteLocation,
                            // iPhone, Android, Dropbox, GDrive or OneDrive count; a key named
                            // OneDrive2 passes, and all others are skipped.
                            Boolean flag = deviceKeyName.StartsWith("RemoteLocation", StringComparison.OrdinalIgnoreCase) || deviceKeyName.StartsWith("iPhone", StringComparison.OrdinalIgnoreCase) || (deviceKeyName.StartsWith("Android", StringComparison.OrdinalIgnoreCase) || deviceKeyName.StartsWith("Dropbox", StringComparison.OrdinalIgnoreCase)) || (deviceKeyName.StartsWith("GDrive", StringComparison.OrdinalIgnoreCase) || deviceKeyName.StartsWith("OneDrive", StringComparison.OrdinalIgnoreCase));
                            if (flag)
                            {
                                String syncWallet = ka6g7JAJlU9XWPxvYacJa1Ic.wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BSVFETqnL2TlIuuBHqYd59y(registryKey3);
                                if (links == null)
                                {
                                    // Returning from inside the loops still closes the open keys
                                    // through the finally block.
                                    if (walletPath.Equals(syncWallet, StringComparison.OrdinalIgnoreCase))
                                        return true;
                                }
                                else
                                {
                                    WalletTargetLink walletTargetLink = new WalletTargetLink(ka6g7JAJlU9XWPxvYacJa1Ic.wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BnlLgvqKk0SEumYptm9ABV6(registryKey1, deviceKeyName), direction, syncWallet);
                                    links.Add(walletTargetLink);
                                }
                            }
                        }
                        registryKey3.Close();
                    }
                    registryKey2.Close();
                }
                registryKey1.Close();
            }
            finally
            {
                if (registryKey1 != null)
                    registryKey1.Close();
                if (registryKey2 != null)
                    registryKey2.Close();
                if (registryKey3 != null)
                    registryKey3.Close();
            }
            // False means no match was found in check mode; list mode always ends here.
            return false;
        }


        private static Direction ToDirection(ValueType value)
        {
            // Unboxes an Int32: null gives NotSyncing, 0 gives LocalOverwritesTarget, 1 gives
            // Bidirectional, and any other number, such as 2 or -1, gives TargetOverwritesLocal; a
            // boxed value of another type throws InvalidCastException.
            return value == null ? Direction.NotSyncing : ((long) (Int32) (Object) value == 0L ? Direction.LocalOverwritesTarget : ((long) (Int32) (Object) value == 1L ? Direction.Bidirectional : Direction.TargetOverwritesLocal));
        }

        private static void CheckWalletFileName(Target target, String walletPath)
        {
            // Only these three exact types are checked, because GetType equality does not match
            // subclasses.
            if (target.GetType() != typeof(IPhoneTarget) && target.GetType() != typeof(AndroidWirelessTarget) && target.GetType() != typeof(FtpTarget))
                return;
            Char[] charArray = Path.GetFileName(walletPath).ToCharArray();
            Int32 index = 0;
            Int32 length = charArray.Length;
            while (index < length)
            {
                // Every character of the file name must fit in one byte: é (233) passes, while a
                // character above 255, such as Ж, throws.
                if ((int) charArray[index] > (int) Byte.MaxValue)
                    throw f9WulaX5NkX3BpUiUv.weyi0JQkUZxMw.BaGWZQ1vmwbr5v6lxFDbOP();
                ++index;
            }
        }
    }
}
