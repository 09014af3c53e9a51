/*
 * A Google Drive account: the account's id (its permission id) is the target's location, its
 * e-mail address its name, and the refresh token that lets the program in is kept in the target's
 * registry key ("RemoteData") with the e-mail address ("Email").
 */
using System;
using Microsoft.Win32;

namespace SyncDotNet
{
    public partial class GDriveTarget
    {
        public GDriveTarget(String permissionId, String refreshToken, String email)
        {
            this.Name = email;
            this.Location = permissionId;
            this.permissionId = permissionId;
            this.refreshToken = refreshToken;
            this.email = email;
        }

        internal override void WriteValues(RegistryKey targetKey)
        {
            base.WriteValues(targetKey);
            targetKey.SetValue("RemoteData", this.refreshToken ?? String.Empty);
            targetKey.SetValue("Email", this.email ?? String.Empty);
        }

        internal static GDriveTarget FromKey(RegistryKey targetKey)
        {
            GDriveTarget target = new GDriveTarget(targetKey.GetValue("RemoteSyncPath") as String, targetKey.GetValue("RemoteData") as String, targetKey.GetValue("Email") as String);
            target.Name = targetKey.GetValue("Name") as String;
            return target;
        }
    }
}
