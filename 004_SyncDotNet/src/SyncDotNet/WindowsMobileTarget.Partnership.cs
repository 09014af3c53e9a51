/*
 * The partnership id and connection state of a Windows Mobile device. The id, in hex, is the
 * device's location and the name of its registry key. No partnership can be detected in this
 * build, so a saved device always reports that it is not connected.
 */
using System;
using System.Globalization;

namespace SyncDotNet
{
    public partial class WindowsMobileTarget
    {
        internal WindowsMobileTarget(uint partnershipId, string name)
            : base(name, partnershipId.ToString("X8", CultureInfo.InvariantCulture))
        {
            this.PartnershipId = partnershipId;
        }

        internal uint PartnershipId { get; private set; }

        /// <summary>
        /// Whether the device is connected now.
        /// </summary>
        public bool IsConnected
        {
            get { return false; }
        }
    }
}
