/*
 * A local wallet linked to a target, with the direction of its next sync. Links sort by wallet
 * path, then by the target's name.
 */
using System;

namespace SyncDotNet
{
    public class WalletTargetLink : IComparable
    {
        public WalletTargetLink(Target target, Direction direction, String walletPath)
        {
            this.target = target;
            this.ckw = direction;
            this.walletPath = walletPath;
        }

        public Target Target
        {
            get { return this.target; }
        }

        public String WalletPath
        {
            get { return this.walletPath; }
        }

        public Direction Direction
        {
            get { return this.ckw; }
        }

        public Int32 CompareTo(Object obj)
        {
            WalletTargetLink other = obj as WalletTargetLink;
            // Anything that is not a WalletTargetLink, null included, gives 1, so this link sorts
            // after it.
            if (other == null)
                return 1;
            // Ordinal and case-insensitive: "C:\W.wlt" and "c:\w.wlt" tie, and the target names
            // decide the order.
            Int32 result = String.Compare(this.walletPath, other.walletPath, StringComparison.OrdinalIgnoreCase);
            if (result != 0)
                return result;
            // A missing target gives a null name, which String.Compare orders before any non-null
            // name.
            return String.Compare(this.target == null ? null : this.target.UserFriendlyName,
                other.target == null ? null : other.target.UserFriendlyName, StringComparison.OrdinalIgnoreCase);
        }

        private Target target;
        private String walletPath;
        /// <summary>
        /// Backs Direction; being internal and not readonly, code in this assembly can change a
        /// link's direction after construction.
        /// </summary>
        internal Direction ckw;
    }
}
