/*
 * A Dropbox cloud wallet container as the older DropboxCloudWallet held it in memory.
 */
namespace SyncDotNet.Cloud_Storage
{
    public struct CloudCloudWallet
    {
        internal int locked;
    }
}
