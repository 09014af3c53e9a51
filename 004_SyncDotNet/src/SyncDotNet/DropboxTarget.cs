/*
 * A Dropbox account: the account id is its location, the display name its name, and the access
 * token with its secret ("SLT" marks a refresh token) are kept in the target's registry key.
 */
using System;
using Microsoft.Win32;

namespace SyncDotNet
{
    /// <summary>
    /// Location holds the account id and Name the display name. Outside code can read UserToken and
    /// UserSecret but cannot set them.
    /// </summary>
    public class DropboxTarget : CloudTarget
    {
        public DropboxTarget(String accountId, String userToken, String userSecret, String displayName)
        {
            this.Name = displayName;
            this.Location = accountId;
            this.UserToken = userToken;
            this.UserSecret = userSecret;
        }

        public String UserToken { get; private set; }
        public String UserSecret { get; private set; }

        public override void SaveUpdatedAccessInfo()
        {
            // When no key comes back, nothing is saved and no error is raised.
            RegistryKey targetKey = TargetQuickList.BSVFETqnL2TlIuuBHqYd59y(typeof(DropboxTarget), this.Location, true);
            if (targetKey == null)
                return;
            try
            {
                this.WriteValues(targetKey);
            }
            finally
            {
                targetKey.Close();
            }
        }

        public override CloudService getCloudService()
        {
            return new DropboxCloudService();
        }

        public override CloudWalletInterface createCloudWalletWithName(String cloudWalletName)
        {
            // Each call builds a new DropboxCloudService and a new cache for this target, then
            // asks that cache for the wallet.
            return this.getCloudService().createCloudServiceCache(this).createCloudWalletWithName(cloudWalletName);
        }

        internal override void WriteValues(RegistryKey targetKey)
        {
            base.WriteValues(targetKey);
            // A null token or secret is stored as an empty string, so FromKey reads "" back
            // instead of null.
            targetKey.SetValue("RemoteData", this.UserToken ?? String.Empty);
            targetKey.SetValue("RemoteSecret", this.UserSecret ?? String.Empty);
        }

        internal static DropboxTarget FromKey(RegistryKey targetKey)
        {
            // The argument order matches the constructor: account id, token, secret, display name.
            // A value that is missing or not a string becomes null through the as casts.
            return new DropboxTarget(targetKey.GetValue("RemoteSyncPath") as String, targetKey.GetValue("RemoteData") as String,
                targetKey.GetValue("RemoteSecret") as String, targetKey.GetValue("Name") as String);
        }
    }
}
