/*
 * An Android device running the companion app on the local network. Such devices are found over
 * Bonjour, which this build does not have, so AvailableTargets never returns one.
 */
using System;

namespace SyncDotNet
{
    public class AndroidWirelessTarget : Target
    {
        internal AndroidWirelessTarget(String name, String location)
            : base(name, location)
        {
        }

        /// <summary>
        /// Pairs with the device using the code it shows. Throws SyncException when the device cannot be reached.
        /// </summary>
        public Boolean ProvideAccessCode(String accessCode)
        {
            throw new SyncException("The device cannot be reached.");
        }
    }
}
