/*
 * Turns a registry subkey under the given card-sync key into a BlackBerryTarget when the subkey's
 * name starts with BlackBerry, in any letter case; other names yield null.
 */
using Microsoft.Win32;
using System;

namespace SyncDotNet
{
    public sealed partial class BlackBerryTarget : UpdateableNameTarget
    {
        public static Target CreateTargetFromTargetKeyName(RegistryKey cardSyncRegKey, string targetKeyName)
        {
            RegistryKey targetKey = null;
            try
            {
                if (targetKeyName.StartsWith("BlackBerry", StringComparison.OrdinalIgnoreCase))
                {
                    targetKey = cardSyncRegKey.OpenSubKey(targetKeyName);
                    return new BlackBerryTarget(TargetRegistry.Reader.ReadPartnershipId(targetKey), targetKey.GetValue("Name") as string, targetKeyName);
                }
            }
            finally
            {
                // This runs even if reading or construction throws, so the opened subkey is closed
                // on every path.
                targetKey?.Close();
            }
            return null;
        }
    }
}
