/*
 * Registry access for the sync targets: the per-user key under which the program keeps its
 * licence data, and writing one string value into a key. Neither reads nor grants a licence.
 */
using Microsoft.Win32;

namespace DBWallet
{
    /// <summary>The per-user licence registry key and a string writer for registry keys.</summary>
    public static class LicenseInfo
    {
        private const string KeyPath = @"Software\DBWalletDotNet\LicenseInfo";

        /// <summary>Opens (creating if needed) the per-user licence key; the caller closes it.</summary>
        public static RegistryKey getLicenseInfoRegistryKeyRef()
        {
            return Registry.CurrentUser.CreateSubKey(KeyPath);
        }

        /// <summary>Writes a string value into a key; a null key does nothing, a null value removes the value.</summary>
        public static void writeStringForValueNameInRegistryKeyRef(RegistryKey key, string valueName, string value)
        {
            if (key == null)
                return;
            if (value == null)
                key.DeleteValue(valueName, false);
            else
                key.SetValue(valueName, value, RegistryValueKind.String);
        }
    }
}

namespace DBWallet.Classes
{
    /// <summary>Marks the namespace the flex view imports; it holds nothing else.</summary>
    internal static class NamespaceMarker
    {
    }
}
