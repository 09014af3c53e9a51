/*
 * Constructor and the upload, existence and revision requests of the Dropbox cache.
 */
using System;

namespace SyncDotNet
{
    public partial class DropboxCacheWrapper
    {
        /// <summary>
        /// The target is also kept in dropboxTarget, whose Location, UserToken and UserSecret are
        /// passed to each of the three requests below.
        /// </summary>
        public DropboxCacheWrapper(DropboxTarget target)
            : base(target)
        {
            this.dropboxTarget = target;
        }

        public override CloudCacheResult uploadWalletWithName(String walletName, String sourcePath, ref String revision)
        {
            // A wrapper built with a null target answers AccountUnauthorized without contacting
            // Dropbox. The same check opens each request here.
            if (this.dropboxTarget == null)
                return CloudCacheResult.AccountUnauthorized;
            // The int that the transfer call returns is cast straight to CloudCacheResult, so its
            // codes have to match the enum's values. The revision is passed by ref so the call can
            // update it.
            return (CloudCacheResult) Dropbox2FileTransfer.uploadWalletWithRev(this.dropboxTarget.Location, this.dropboxTarget.UserToken, this.dropboxTarget.UserSecret, walletName, sourcePath, ref revision);
        }

        public override unsafe CloudCacheResult doesWalletExistWithName(String walletName, ref Boolean doesExist)
        {
            if (this.dropboxTarget == null)
                return CloudCacheResult.AccountUnauthorized;
            bool exists = false;
            // The call writes the answer through a pointer to the local, which is why the method
            // is unsafe. doesExist is copied out whatever error code comes back.
            int error = Dropbox2FileTransfer.doesCloudWalletExist(this.dropboxTarget.Location, this.dropboxTarget.UserToken, this.dropboxTarget.UserSecret, walletName, &exists);
            doesExist = exists;
            return (CloudCacheResult) error;
        }

        public override unsafe CloudCacheResult getWalletRevisionWithName(String walletName, ref String revision)
        {
            if (this.dropboxTarget == null)
                return CloudCacheResult.AccountUnauthorized;
            int error = 0;
            String rev = Dropbox2FileTransfer.getBlockchainInfoRevision(this.dropboxTarget.Location, this.dropboxTarget.UserToken, this.dropboxTarget.UserSecret, walletName, &error);
            // The revision is replaced only when error stays 0, so after a failure the caller
            // keeps its earlier value.
            if (error == 0)
                revision = rev;
            return (CloudCacheResult) error;
        }
    }
}
