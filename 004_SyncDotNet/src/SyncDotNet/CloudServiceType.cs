/*
 * Cloud storage services that can be chosen as sync targets.
 */
namespace SyncDotNet
{
    public enum CloudServiceType
    {
        Dropbox,
        GoogleDrive,
        OneDrive,
        None
    }
}
