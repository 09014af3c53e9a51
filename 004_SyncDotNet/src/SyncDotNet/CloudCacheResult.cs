/*
 * Results of cloud cache operations, numbered 0 to 8, and DropboxSyncError mirrors every value
 * except Not_Implemented.
 */
namespace SyncDotNet
{
    public enum CloudCacheResult
    {
        Success,
        Cancelled,
        AccountUnauthorized,
        Exception,
        CloudWalletNotFound,
        LoginError_EmptyLoginInfo,
        LoginError_InternalError,
        UploadError_NewerCloudWallet,
        Not_Implemented,
        Unauthorized = AccountUnauthorized
    }
}
