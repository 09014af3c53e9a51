/*
 * Adapts Dropbox2FileTransfer to the CloudServiceCache interface used by cloud wallets. Logging in
 * through an authorize or login prompt stores the verified account as the DropboxTarget that later
 * downloads use, so verifyLoginWithController must succeed before downloadWalletWithName. The
 * authorization and listing calls instead take their target as an argument. Each operation turns
 * the transfer layer's integer codes into CloudCacheResult through the same table, and temp paths
 * and the device id come from the file system and Module1.
 */
using System;
using System.Collections.Generic;

using System.IO;

using Dropbox2Wrapper;

namespace SyncDotNet
{
    public partial class DropboxCacheWrapper : CloudServiceCache, IDisposable
    {
        /// <summary>
        /// Set only by a successful verifyLoginWithController; downloadWalletWithName reads its
        /// location and credentials.
        /// </summary>
        DropboxTarget dropboxTarget;

        /// <summary>
        /// Instance calls go through this object, while downloads use the static
        /// Dropbox2FileTransfer methods; both reach the same static client.
        /// </summary>
        private Dropbox2FileTransfer dropboxFileTarget = new Dropbox2FileTransfer();

        public override CloudWalletInterface createCloudWalletWithName(String cloudWalletName)
        {
            // Hands this cache to the wallet, which uses it for existence checks, downloads,
            // uploads, temp paths and the device id.
            return new CloudServiceCloudWallet(this, cloudWalletName);
        }

        public override CloudCacheResult verifyLoginWithController(Object controllerContext, ref CloudTarget target)
        {
            // Exact type comparison: a subclass of either prompt type matches neither branch and
            // yields Not_Implemented.
            if (controllerContext.GetType() == typeof(Dropbox2AuthorizePrompt))
            {
                Dropbox2AuthorizePrompt authorizeInfoProvider = (Dropbox2AuthorizePrompt)controllerContext;
                int error = 0;

                Dropbox2AccountInfo accountInfo = this.dropboxFileTarget.VerifyAuthorizationInfo(string.Empty, string.Empty, authorizeInfoProvider, ref error);
                // target and the stored field change only on success; on any error target keeps
                // its incoming value.
                if (error == 0 && accountInfo != null)
                {
                    DropboxTarget dropboxTargetDest = new DropboxTarget(accountInfo.AccountId, accountInfo.Token, accountInfo.Secret, accountInfo.DisplayName);
                    dropboxTarget = dropboxTargetDest;
                    target = dropboxTargetDest;
                }
                // Mapping: 0 Success, 1 Cancelled, 2 AccountUnauthorized, 3 Exception, 4
                // CloudWalletNotFound, 5 empty login info, 6 internal login error, 7 newer cloud
                // wallet; any other code, e.g. 9, is cast straight to CloudCacheResult.
                switch (error)
                {
                    case 0:
                        return CloudCacheResult.Success;
                    case 1:
                        return CloudCacheResult.Cancelled;
                    case 2:
                        return CloudCacheResult.AccountUnauthorized;
                    case 3:
                        return CloudCacheResult.Exception;
                    case 4:
                        return CloudCacheResult.CloudWalletNotFound;
                    case 5:
                        return CloudCacheResult.LoginError_EmptyLoginInfo;
                    case 6:
                        return CloudCacheResult.LoginError_InternalError;
                    case 7:
                        return CloudCacheResult.UploadError_NewerCloudWallet;
                    default:
                        return (CloudCacheResult)error;
                }
            }
            else if (controllerContext.GetType() == typeof(Dropbox2LoginPrompt))
            {
                Dropbox2LoginPrompt loginProvider = (Dropbox2LoginPrompt)controllerContext;
                int error = 0;

                Dropbox2AccountInfo accountInfo = this.dropboxFileTarget.VerifyLoginInfo(string.Empty, string.Empty, loginProvider, ref error);
                if (error == 0 && accountInfo != null)
                {
                    DropboxTarget dropboxTargetDest = new DropboxTarget(accountInfo.AccountId, accountInfo.Token, accountInfo.Secret, accountInfo.DisplayName);
                    dropboxTarget = dropboxTargetDest;
                    target = dropboxTargetDest;
                }
                switch (error)
                {
                    case 0:
                        return CloudCacheResult.Success;
                    case 1:
                        return CloudCacheResult.Cancelled;
                    case 2:
                        return CloudCacheResult.AccountUnauthorized;
                    case 3:
                        return CloudCacheResult.Exception;
                    case 4:
                        return CloudCacheResult.CloudWalletNotFound;
                    case 5:
                        return CloudCacheResult.LoginError_EmptyLoginInfo;
                    case 6:
                        return CloudCacheResult.LoginError_InternalError;
                    case 7:
                        return CloudCacheResult.UploadError_NewerCloudWallet;
                    default:
                        return (CloudCacheResult)error;
                }
            }
            return CloudCacheResult.Not_Implemented;
        }

        public override CloudCacheResult isCloudAccountAuthorized(CloudTarget cloudTarget, ref Boolean isAuthorized)
        {
            // This local hides the field, so the passed target is checked, not the logged-in one.
            DropboxTarget dropboxTarget = cloudTarget as DropboxTarget;
            int error = 0;
            // IsDropboxAccountUnauthorized turns code 2 into 0, so an unauthorized account gives
            // Success with isAuthorized false.
            isAuthorized = !this.dropboxFileTarget.IsDropboxAccountUnauthorized(dropboxTarget.Location, dropboxTarget.UserToken, dropboxTarget.UserSecret, ref error);
            switch (error)
            {
                case 0:
                    return CloudCacheResult.Success;
                case 1:
                    return CloudCacheResult.Cancelled;
                case 2:
                    return CloudCacheResult.AccountUnauthorized;
                case 3:
                    return CloudCacheResult.Exception;
                case 4:
                    return CloudCacheResult.CloudWalletNotFound;
                case 5:
                    return CloudCacheResult.LoginError_EmptyLoginInfo;
                case 6:
                    return CloudCacheResult.LoginError_InternalError;
                case 7:
                    return CloudCacheResult.UploadError_NewerCloudWallet;
                default:
                    return (CloudCacheResult)error;
            }
        }

        public override CloudCacheResult getCloudWalletList(CloudTarget cloudTarget, ref List<String> walletList)
        {
            DropboxTarget dropboxTarget = cloudTarget as DropboxTarget;
            int error = 0;
            // walletList is always replaced with a non-null list, which is empty when the call
            // failed.
            walletList = this.dropboxFileTarget.GetDropboxCloudWallets(dropboxTarget.Location, dropboxTarget.UserToken, dropboxTarget.UserSecret, ref error);
            switch (error)
            {
                case 0:
                    return CloudCacheResult.Success;
                case 1:
                    return CloudCacheResult.Cancelled;
                case 2:
                    return CloudCacheResult.AccountUnauthorized;
                case 3:
                    return CloudCacheResult.Exception;
                case 4:
                    return CloudCacheResult.CloudWalletNotFound;
                case 5:
                    return CloudCacheResult.LoginError_EmptyLoginInfo;
                case 6:
                    return CloudCacheResult.LoginError_InternalError;
                case 7:
                    return CloudCacheResult.UploadError_NewerCloudWallet;
                default:
                    return (CloudCacheResult)error;
            }
        }

        public override CloudCacheResult downloadWalletWithName(String walletName, String destinationPath, ref String revision)
        {
            String rev = null;
            int error = Dropbox2FileTransfer.downloadWalletWithRev(this.dropboxTarget.Location, this.dropboxTarget.UserToken, this.dropboxTarget.UserSecret, walletName, destinationPath, ref rev);
            // revision is assigned even when the download fails, so it may become null.
            revision = rev;
            switch (error)
            {
                case 0:
                    return CloudCacheResult.Success;
                case 1:
                    return CloudCacheResult.Cancelled;
                case 2:
                    return CloudCacheResult.AccountUnauthorized;
                case 3:
                    return CloudCacheResult.Exception;
                case 4:
                    return CloudCacheResult.CloudWalletNotFound;
                case 5:
                    return CloudCacheResult.LoginError_EmptyLoginInfo;
                case 6:
                    return CloudCacheResult.LoginError_InternalError;
                case 7:
                    return CloudCacheResult.UploadError_NewerCloudWallet;
                default:
                    return (CloudCacheResult)error;
            }
        }

        public override String generateTempDownloadPath()
        {
            // GetTempFileName creates an empty file; it is deleted, and any file at the .cwlt
            // variant is deleted too, so "tmp12.tmp" yields a free path "tmp12.cwlt".
            String tempPath = Path.GetTempFileName();
            File.Delete(tempPath);
            tempPath = Path.ChangeExtension(tempPath, "cwlt");

            File.Delete(tempPath);

            return tempPath;
        }

        public override void cancelRequests()
        {
            // Does nothing; this cache keeps no pending requests to cancel.
            return;
        }

        public override UInt64 GetDeviceId()
        {
            // The device id lives in Module1, not in this cache; SetDeviceId writes the same key.
            return Module1.getDeviceIDKey();
        }

        public override void SetDeviceId(UInt64 deviceId)
        {
            Module1.setDeviceIDKey(deviceId);
        }

        #region IDisposable Members

        /// <summary>
        /// Releases nothing; this class owns no resources to free.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
