/*
 * Reads the wallet path ("SyncWallet") that a registry key holds, or null.
 */
using Microsoft.Win32;

namespace RegistryMatching
{
    internal static class RegistryHelpers
    {
        internal static string GetWalletPath(RegistryKey key)
        {
            return key.GetValue("SyncWallet") as string;
        }
    }
}
