/*
 * Wallet backed directly by a Dropbox account's uid, token and secret, offering the same password
 * and device-id operations as the provider-based wallet. Each operation downloads and locks the
 * file before checking the login. A download failure raises issue 155 and a login failure raises
 * issue 156, both before cloudWalletData is read.
 */
using System;


using SyncDotNet.Cloud_Storage;
using Dropbox2Wrapper;

namespace SyncDotNet
{
    public unsafe partial class DropboxCloudWallet : CloudWalletInterface, IDisposable
    {
        String dropboxUid;
        String userToken;
        String userSecret;
        String cloudWalletName;

        String dropboxCloudWalletPath;
        String tempDownloadPath;

        Module1.CloudWallet* cloudWalletData;
        CloudCloudWallet* dropboxCloudWallet;

        public override Boolean DoesCloudWalletHavePassword()
        {
            if (!downloadToTempPathAndLock())
            {
                throw InternalIssue.Exceptions.createDownloadIssue(155u);
            }
            if (!verifyUserLogin())
            {
                 throw InternalIssue.Exceptions.createAccessIssue(156u);
            }
            return Module1.getHasPassword(cloudWalletData);
        }

        public override void RemoveDeviceId(Boolean upload)
        {
            // Reads the device id straight from Module1; zero skips the whole removal.
            UInt64 deviceId = Module1.getDeviceIDKey();
            if (deviceId != 0)
            {
                if (!downloadToTempPathAndLock())
                {
                    throw InternalIssue.Exceptions.createDownloadIssue(155u);
                }
                if(!verifyUserLogin()){
                     throw InternalIssue.Exceptions.createAccessIssue(156u);
                }
                // The upload runs only when removal and unlock both return 0 and upload is true; a
                // native failure skips it without throwing.
                if (Module1.removeDeviceID(cloudWalletData, deviceId) == 0 &&
                    Module1.unlockCloudWallet(cloudWalletData) == 0 && upload)
                {
                    if (!uploadFromMD5())
                    {
                        throw InternalIssue.Exceptions.createUploadIssue(159u);
                    }
                }
            }
        }
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                releaseResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
