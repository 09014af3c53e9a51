/*
 * A OneDrive account: the account's user id is the target's location, its e-mail address its
 * name, and the refresh token that lets the program in is kept in the target's registry key
 * ("RemoteData") with the e-mail address ("Email").
 */
using System;
using Microsoft.Win32;

namespace SyncDotNet
{
    public partial class OneDriveTarget
    {
        public OneDriveTarget(String userId, String refreshToken, String email)
        {
            this.Name = email;
            this.Location = userId;
            this.userId = userId;
            this.refreshToken = refreshToken;
            this.email = email;
        }

        internal override void WriteValues(RegistryKey targetKey)
        {
            base.WriteValues(targetKey);
            targetKey.SetValue("RemoteData", this.refreshToken ?? String.Empty);
            targetKey.SetValue("Email", this.email ?? String.Empty);
        }

        internal static OneDriveTarget FromKey(RegistryKey targetKey)
        {
            OneDriveTarget target = new OneDriveTarget(targetKey.GetValue("RemoteSyncPath") as String, targetKey.GetValue("RemoteData") as String, targetKey.GetValue("Email") as String);
            target.Name = targetKey.GetValue("Name") as String;
            return target;
        }
    }
}
