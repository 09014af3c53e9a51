/*
 * Google Drive cloud target that keeps a permission id, refresh token and email alongside the base
 * name and location. SaveUpdatedAccessInfo stores the refresh token in the registry under this
 * target's quick-list key. Wallets are created through a new GDriveCloudService and its cache on
 * each call.
 */
using System;

using DBWallet;
using Microsoft.Win32;

using SyncDotNet.Cloud_Storage;

namespace SyncDotNet
{
    public partial class GDriveTarget : CloudTarget
    {
        private String permissionId;
        private String refreshToken;
        private String email;

        public override int GetHashCode()
        {
            // The hash falls back from Name to Location, and is 0 when both are null.
            if (Name == null)
            {
                if (Location == null) { return 0; }
                return Location.GetHashCode();
            }
            return Name.GetHashCode();
        }

        public override String getEmail() { return this.email; }
        public override void setEmail(String email) { this.email = email; }
        public override void SaveUpdatedAccessInfo()
        {
            RegistryKey licenseRegSubKeyRef = LicenseInfo.getLicenseInfoRegistryKeyRef();
            RegistryKey quickTargetsLocationSubKeyRef = null;
            try
            {

                quickTargetsLocationSubKeyRef = TargetQuickList.targetSubKeyRegistryKeyRef(typeof(GDriveTarget), base.Location, true);
                if (quickTargetsLocationSubKeyRef != null)
                {
                    // Written only when the quick-list subkey for this location could be opened;
                    // otherwise nothing is saved.
                    LicenseInfo.writeStringForValueNameInRegistryKeyRef(quickTargetsLocationSubKeyRef, "RemoteData", this.refreshToken);
                }
            }
            finally
            {
                // Both keys are closed even if the write throws.
                if (quickTargetsLocationSubKeyRef != null)
                {
                    quickTargetsLocationSubKeyRef.Close();
                }
                if (licenseRegSubKeyRef != null)
                {
                    licenseRegSubKeyRef.Close();
                }
            }
        }

        public override CloudService getCloudService()
        {
            return new GDriveCloudService();
        }

        public override CloudWalletInterface createCloudWalletWithName(String cloudWalletName)
        {
            // Each call builds a new service and cache for this target.
            return getCloudService().createCloudServiceCache(this).createCloudWalletWithName(cloudWalletName);
        }

        public String RefreshToken { get { return this.refreshToken; } }
        public String PermissionId { get { return this.permissionId; } }
    }
}
