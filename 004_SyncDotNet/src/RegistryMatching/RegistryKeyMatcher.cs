/*
 * Predicates over a sync target's registry key compare a stored string with a given one, using
 * ordinal case-insensitive comparison. A missing or non-string value never matches.
 * MatchesTargetName uses the key's "Name" value when there is one. Otherwise it falls back to the
 * wallet path, and for target types starting with "BlackBerry" it swaps that path for the
 * BlackBerryTarget's UserFriendlyName.
 */
using Microsoft.Win32;
using SyncDotNet;
using System;
using System.Runtime.InteropServices;

namespace RegistryMatching
{
    internal class RegistryKeyMatcher
    {
        [return: MarshalAs(UnmanagedType.U1)]
        public bool MatchesWalletPath(RegistryKey key, string walletPath)
        {
            string value = RegistryHelpers.GetWalletPath(key);
            return value != null && value.Equals(walletPath, StringComparison.OrdinalIgnoreCase);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool MatchesRemoteSyncPath(RegistryKey key, string remoteSyncPath)
        {
            // The cast gives null for a missing value or a non-string one, so either case returns
            // false.
            string text = key.GetValue("RemoteSyncPath") as string;
            return text != null && text.Equals(remoteSyncPath, StringComparison.OrdinalIgnoreCase);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool MatchesTargetName(RegistryKey key, string name)
        {
            string text = key.GetValue("Name") as string;
            if (text == null)
            {
                text = RegistryHelpers.GetWalletPath(key);
                // For example, a BlackBerry key with no Name is compared by friendly name rather
                // than by path.
                if (TargetQuickList.GetTargetType(key.Name).StartsWith("BlackBerry", StringComparison.OrdinalIgnoreCase))
                {
                    text = new BlackBerryTarget(text).UserFriendlyName;
                }
                if (text != null && text.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            else if (text.Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        public RegistryKeyMatcher()
        {
        }
    }
}
