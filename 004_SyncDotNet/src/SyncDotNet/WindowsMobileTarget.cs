/*
 * Validates Windows Mobile partnership IDs given as hexadecimal text and turns valid ones into
 * targets.
 */
using Microsoft.Win32;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SyncDotNet
{
    public partial class WindowsMobileTarget : Target
    {
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool IsValidPartnershipId(string partnershipIdText)
        {
            // The text must be bare hex digits with no 0x prefix or spaces. For example, "1A2B"
            // parses to 6699 and passes, while "0" and "zz" fail.
            if (uint.TryParse(partnershipIdText, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var partnershipId) && partnershipId != 0)
            {
                return true;
            }
            return false;
        }

        internal static Target CreateTargetFromPartnershipKey(RegistryKey partnershipKey, string partnershipIdText)
        {
            // This applies the same check as IsValidPartnershipId; a valid ID yields a
            // PocketPCTarget named PocketPC, and anything else yields null.
            if (uint.TryParse(partnershipIdText, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var partnershipId) && partnershipId != 0)
            {
                return new PocketPCTarget(partnershipId, "PocketPC");
            }
            return null;
        }
    }
}
