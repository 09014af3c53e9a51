/*
 * A WindowsMobileTarget variant that adds nothing beyond its base constructor.
 */
namespace SyncDotNet
{
    public class SmartphoneTarget : WindowsMobileTarget
    {
        internal SmartphoneTarget(uint PartnershipId, string Name)
            : base(PartnershipId, Name)
        {
        }
    }
}
