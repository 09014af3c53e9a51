/*
 * Constructors of a BlackBerry target: from its partnership id, name and registry key name, or
 * from a name alone (used to turn a stored name into the one shown to the user).
 */
using System;
using System.Globalization;

namespace SyncDotNet
{
    public sealed partial class BlackBerryTarget
    {
        public BlackBerryTarget(uint partnershipId, string name, string keyName)
            : base(name, partnershipId.ToString("X8", CultureInfo.InvariantCulture))
        {
            this.RegistryKeyName = keyName;
        }

        public BlackBerryTarget(string name)
            : base(name, name)
        {
        }
    }
}
