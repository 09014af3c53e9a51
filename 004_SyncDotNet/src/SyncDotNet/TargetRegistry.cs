/*
 * Reads the partnership id that a device target's registry key holds.
 */
using System;
using Microsoft.Win32;

namespace SyncDotNet
{
    internal static class TargetRegistry
    {
        internal static class Reader
        {
            internal static UInt32 ReadPartnershipId(RegistryKey targetKey)
            {
                Object value = targetKey == null ? null : targetKey.GetValue("PartnershipId");
                return value is Int32 ? unchecked((UInt32) (Int32) value) : 0u;
            }
        }
    }
}
