/*
 * A Pocket PC with a Windows Mobile partnership.
 */
namespace SyncDotNet
{
    public class PocketPCTarget : WindowsMobileTarget
    {
        internal PocketPCTarget(uint partnershipId, string name)
            : base(partnershipId, name)
        {
        }
    }
}
