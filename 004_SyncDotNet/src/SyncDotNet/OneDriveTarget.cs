/*
 * A cloud target that holds account data (user id, refresh token and email), can store its refresh
 * token in its registry key, and reaches wallets through a new OneDriveCloudService.
 */
#pragma warning disable
using System;

namespace SyncDotNet
{
    public partial class OneDriveTarget : CloudTarget
    {
        public override int GetHashCode()
        {
            // Hashes by Name, else by Location, else returns 0; a target with a null Name and
            // Location "x" hashes like the string "x".
            if (this.Name == null)
                return this.Location == null ? 0 : this.Location.GetHashCode();
            return this.Name.GetHashCode();
        }

        public override String getEmail()
        {
            return this.email;
        }

        public override void setEmail(String email)
        {
            this.email = email;
        }

        public override void SaveUpdatedAccessInfo()
        {
            // The root key is opened first and held until the finally block, which closes it on
            // every exit, including the early return when the target has no key.
            Microsoft.Win32.RegistryKey registryKey1 = ka6g7JAJlU9XWPxvYacJa1Ic.wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BVd1IThWfFfMiJcwpB89JUi();
            Microsoft.Win32.RegistryKey registryKey2 = (Microsoft.Win32.RegistryKey) null;
            try
            {
                // The target key is opened writable; if the target has no key, nothing is saved.
                registryKey2 = TargetQuickList.BSVFETqnL2TlIuuBHqYd59y(typeof (OneDriveTarget), base.BSVFETqnL2TlIuuBHqYd59y, true);
                if (registryKey2 == null)
                    return;
                ka6g7JAJlU9XWPxvYacJa1Ic.wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BwQ41Y9QPvmmfriQ7KLZ(registryKey2, "RemoteData", this.refreshToken);
            }
            finally
            {
                if (registryKey2 != null)
                    registryKey2.Close();
                if (registryKey1 != null)
                    registryKey1.Close();
            }
        }

        public override CloudService getCloudService()
        {
            return (CloudService) new OneDriveCloudService();
        }

        public override CloudWalletInterface createCloudWalletWithName(String cloudWalletName)
        {
            // Each call makes a new service and a new cache for this target, then asks that cache
            // for the wallet.
            return (CloudWalletInterface)this.getCloudService().createCloudServiceCache((CloudTarget)this).createCloudWalletWithName(cloudWalletName);
        }

        public String RefreshToken
        {
            get
            {
                return this.refreshToken;
            }
        }

        public String UserId
        {
            get
            {
                return this.userId;
            }
        }

        private String userId;
        private String refreshToken;
        private String email;
    }
}
