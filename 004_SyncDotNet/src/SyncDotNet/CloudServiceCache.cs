/*
 * Abstract per-account gateway to a cloud provider's wallet storage: subclasses list, check,
 * download and upload wallets and track revisions and a device ID. Most operations return a
 * CloudCacheResult status and hand their actual output back through ref parameters, so callers
 * should check the status before using the ref value.
 */
using System.Collections.Generic;

namespace SyncDotNet
{
    public abstract class CloudServiceCache
    {
        /// <summary>
        /// Assigned only by the constructor shown here and visible to subclasses.
        /// </summary>
        protected CloudTarget _cloudTarget;

        public abstract CloudWalletInterface createCloudWalletWithName(string cloudWalletName);

        public abstract CloudCacheResult verifyLoginWithController(object controllerContext, ref CloudTarget target);

        public abstract CloudCacheResult isCloudAccountAuthorized(CloudTarget cloudTarget, ref bool isAuthorized);

        public abstract CloudCacheResult getCloudWalletList(CloudTarget cloudTarget, ref List<string> walletList);
        public abstract CloudCacheResult downloadWalletWithName(string walletName, string destinationPath, ref string revision);
        public abstract CloudCacheResult uploadWalletWithName(string walletName, string sourcePath, ref string revision);

        public abstract CloudCacheResult doesWalletExistWithName(string walletName, ref bool doesExist);

        public abstract CloudCacheResult getWalletRevisionWithName(string walletName, ref string revision);

        public abstract string generateTempDownloadPath();

        public abstract void cancelRequests();

        public abstract ulong GetDeviceId();

        public abstract void SetDeviceId(ulong deviceId);

        public CloudServiceCache(CloudTarget cloudTarget)
        {
            _cloudTarget = cloudTarget;
        }
    }
}
