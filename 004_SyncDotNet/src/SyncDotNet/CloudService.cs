/*
 * Abstract base for a cloud storage provider: each subclass reports its names and resource roots,
 * tells whether a registry target key name belongs to it, and creates the CloudServiceCache for
 * its transfers. A static factory maps a CloudServiceType to a new provider object.
 */
using System.Runtime.InteropServices;

namespace SyncDotNet
{
    public abstract partial class CloudService
    {
        public abstract CloudServiceType type();
        public abstract string name();
        public abstract string shortName();
        public abstract string longName();
        public abstract string resourceRootName();
        public abstract string defaultSyncLocationName();
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool doesKeyNameMatch(string targetKeyName);
        public abstract CloudServiceCache createCloudServiceCache(CloudTarget cloudTarget);
        public abstract CloudServiceCache createCloudServiceCache();
        /// <summary>
        /// Every call returns a fresh instance. A type other than Dropbox, GoogleDrive or OneDrive
        /// falls through the switch and yields null.
        /// </summary>
        public static CloudService getCloudServiceWithType(CloudServiceType type)
        {
            CloudService a = null;
            switch (type)
            {
                case CloudServiceType.Dropbox:
                    a = new DropboxCloudService();
                    break;
                case CloudServiceType.GoogleDrive:
                    a = new GDriveCloudService();
                    break;
                case CloudServiceType.OneDrive:
                    a = new OneDriveCloudService();
                    break;
            }
            return a;
        }

        public CloudService()
        {
        }
    }
}
