/*
 * Three cloud services (Google Drive, OneDrive and Dropbox), each returning fixed names for
 * itself, recognizing its own stored key names by prefix and building its matching cache wrapper.
 * A cache is built either around a target of exactly the service's own target type, or, with no
 * argument, around a null target. For the Google Drive and OneDrive wrappers, a null target means
 * their stored-target requests carry a null token until sign-in replaces it.
 */
using System;

namespace SyncDotNet
{
    public class GDriveCloudService : CloudService
    {
        public override CloudServiceType type() { return CloudServiceType.GoogleDrive; }
        public override String name() { return "Google Drive"; }
        public override String shortName() { return "Google"; }
        public override String longName() { return "Google Drive"; }
        public override String resourceRootName() { return "GoogleDrive"; }
        public override String defaultSyncLocationName() { return "My Google Drive"; }
        /// <summary>
        /// The test is a case-insensitive prefix match, so "gdrive_home" matches while "MyGDrive"
        /// does not; a null key throws NullReferenceException.
        /// </summary>
        public override bool doesKeyNameMatch(String targetKeyName)
        {
            return targetKeyName.StartsWith("GDrive", StringComparison.OrdinalIgnoreCase);
        }

        public override CloudServiceCache createCloudServiceCache(CloudTarget cloudTarget)
        {
            // This compares exact runtime types, so a subclass of GDriveTarget or another
            // service's target gives null instead of a cache. A null cloudTarget throws
            // NullReferenceException at GetType.
            if (cloudTarget.GetType() != typeof(GDriveTarget))
            {
                return null;
            }
            return new GDriveCacheWrapper(cloudTarget as GDriveTarget);
        }
        /// <summary>
        /// Used before any account is known; the wrapper starts with a null target that
        /// verifyLoginWithController can replace.
        /// </summary>
        public override CloudServiceCache createCloudServiceCache() { return new GDriveCacheWrapper(null); }
    }

    public class OneDriveCloudService : CloudService
    {
        public override CloudServiceType type() { return CloudServiceType.OneDrive; }
        public override String name() { return "OneDrive"; }
        public override String shortName() { return "OneDrive"; }
        public override String longName() { return "OneDrive"; }
        public override String resourceRootName() { return "OneDrive"; }
        public override String defaultSyncLocationName() { return "My OneDrive"; }
        public override bool doesKeyNameMatch(String targetKeyName)
        {
            // This uses the same case-insensitive prefix rule as the other services, here with
            // "OneDrive".
            return targetKeyName.StartsWith("OneDrive", StringComparison.OrdinalIgnoreCase);
        }

        public override CloudServiceCache createCloudServiceCache(CloudTarget cloudTarget)
        {
            // The exact-type rule is the same as for Google Drive: anything but an OneDriveTarget
            // gives null, and null throws.
            if (cloudTarget.GetType() != typeof(OneDriveTarget))
            {
                return null;
            }
            return new OneDriveCacheWrapper(cloudTarget as OneDriveTarget);
        }
        public override CloudServiceCache createCloudServiceCache() { return new OneDriveCacheWrapper(null); }
    }

    public class DropboxCloudService : CloudService
    {
        public override CloudServiceType type() { return CloudServiceType.Dropbox; }
        public override String name() { return "Dropbox"; }
        public override String shortName() { return "Dropbox"; }
        public override String longName() { return "Dropbox"; }
        public override String resourceRootName() { return "Dropbox"; }
        public override String defaultSyncLocationName() { return "My Dropbox"; }
        public override bool doesKeyNameMatch(String targetKeyName)
        {
            return targetKeyName.StartsWith("Dropbox", StringComparison.OrdinalIgnoreCase);
        }

        public override CloudServiceCache createCloudServiceCache(CloudTarget cloudTarget)
        {
            // The exact-type rule is the same: only a DropboxTarget itself gets a
            // DropboxCacheWrapper.
            if (cloudTarget.GetType() != typeof(DropboxTarget))
            {
                return null;
            }
            return new DropboxCacheWrapper(cloudTarget as DropboxTarget);
        }
        public override CloudServiceCache createCloudServiceCache() { return new DropboxCacheWrapper(null); }
    }
}
