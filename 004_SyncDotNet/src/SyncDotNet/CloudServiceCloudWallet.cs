/*
 * Wraps one named wallet held by a CloudServiceCache provider and keeps a local temporary copy of
 * its file for native wallet calls. The temp path is made once on first use and then reused.
 * downloadToTempPath fills it only when no file is there yet, and it stores the provider's
 * revision string in md5. uploadFromMD5 later sends that revision back and replaces it with the
 * one the upload returns. Password and device-id operations need downloadToTempPathAndLock to
 * succeed before they touch cloudWalletData.
 */
using System;

using System.IO;

namespace SyncDotNet
{
    public unsafe partial class CloudServiceCloudWallet : CloudWalletInterface, IDisposable
    {
        CloudServiceCache dataProvider;
        String cloudWalletName;
        String tempDownloadPath;
        /// <summary>
        /// Holds the revision string returned by the provider, not a computed hash; it goes out
        /// with each upload and is overwritten with the revision that upload returns.
        /// </summary>
        String md5;

        Module1.CloudWallet* cloudWalletData;

        public virtual Boolean DoesCloudWalletExist()
        {
            Boolean exists = false;
            // A provider failure returns false, the same answer as a wallet that does not exist.
            return (dataProvider.doesWalletExistWithName(cloudWalletName, ref exists) == CloudCacheResult.Success) ? exists : false;
        }

        public override Boolean DoesCloudWalletHavePassword()
        {
            if (!downloadToTempPathAndLock())
            {
                throw InternalIssue.Exceptions.createAccessIssue(156u);
            }
            return Module1.getHasPassword(cloudWalletData);
        }

        public override void RemoveDeviceId(Boolean upload)
        {
            UInt64 deviceId = dataProvider.GetDeviceId();
            // A device id of zero means there is nothing to remove, so neither download nor upload
            // happens.
            if (deviceId != 0)
            {
                if (!downloadToTempPathAndLock())
                {
                    throw InternalIssue.Exceptions.createAccessIssue(156u);
                }
                // Short-circuit order matters: unlock runs only after removal returns 0, and the
                // upload only after both return 0 with upload set; a non-zero native result skips
                // the upload without throwing.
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

        public virtual void DeleteLocalCopy()
        {
            // Delete failures are swallowed, and tempDownloadPath is kept, so a later download
            // reuses the same path and, finding no file, fetches the wallet again.
            try
            {
                if (!String.IsNullOrEmpty(tempDownloadPath) && File.Exists(tempDownloadPath))
                {
                    File.Delete(tempDownloadPath);
                }
            }
            catch (Exception) { }
        }

        public String getDownloadedCloudWalletPath()
        {
            if (tempDownloadPath == null)
            {
                // Generated only on first use; later calls return the same path even after its
                // file is deleted.
                tempDownloadPath = dataProvider.generateTempDownloadPath();
            }
            return tempDownloadPath;
        }

        private Boolean alreadyDownloaded()
        {
            if (!String.IsNullOrEmpty(tempDownloadPath) && File.Exists(getDownloadedCloudWalletPath()))
            {
                return true;
            }
            return false;
        }

        private Boolean downloadToTempPath()
        {
            String cloudWalletNameWithExtension;
            String downloadedRevision = null;
            // An existing local file is reused as is, and md5 keeps the revision from the earlier
            // download.
            if (alreadyDownloaded())
            {
                return true;
            }

            downloadedRevision = null;
            // ChangeExtension replaces any extension, e.g. "home.dat" and "home" both become
            // "home.cwlt".
            cloudWalletNameWithExtension = Path.ChangeExtension(cloudWalletName, "cwlt");
            if (dataProvider.downloadWalletWithName(cloudWalletNameWithExtension, getDownloadedCloudWalletPath(), ref downloadedRevision) == CloudCacheResult.Success)
            {
                md5 = downloadedRevision;
                return true;
            }
            return false;
        }

        private Boolean uploadFromMD5()
        {
            String cloudWalletNameWithExtension;
            String uploadRevision = null;
            // Uploading needs the local file to exist; without it this returns false and the
            // caller raises upload issue 159.
            if (!String.IsNullOrEmpty(tempDownloadPath) && File.Exists(getDownloadedCloudWalletPath()))
            {
                cloudWalletNameWithExtension = Path.ChangeExtension(cloudWalletName, "cwlt");
                uploadRevision = md5;
                if (dataProvider.uploadWalletWithName(cloudWalletNameWithExtension, getDownloadedCloudWalletPath(), ref uploadRevision) == CloudCacheResult.Success)
                {
                    md5 = uploadRevision;
                    return true;
                }
            }
            return false;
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
