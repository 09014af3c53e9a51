/*
 * Each member equals a CloudCacheResult value, so a cast between the two enums keeps its meaning.
 * CloudCacheResult.Not_Implemented (8) has no member here and casts to an unnamed value.
 */
namespace SyncDotNet
{
    public enum DropboxSyncError
    {
        Success = CloudCacheResult.Success,
        Cancelled = CloudCacheResult.Cancelled,
        DropboxUnauthorized = CloudCacheResult.AccountUnauthorized,
        DropboxException = CloudCacheResult.Exception,
        CloudWalletNotFound = CloudCacheResult.CloudWalletNotFound,
        LoginError_EmptyLoginInfo = CloudCacheResult.LoginError_EmptyLoginInfo,
        LoginError_InternalError = CloudCacheResult.LoginError_InternalError,
        UploadError_NewerCloudWallet = CloudCacheResult.UploadError_NewerCloudWallet
    }
}
