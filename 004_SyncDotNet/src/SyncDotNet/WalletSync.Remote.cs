/*
 * Sync of a wallet with a copy kept on an FTP server or in a cloud account. The copy is downloaded
 * to a temporary file, synced with the local wallet as a folder's copy is, and uploaded again when
 * the sync changed it.
 *   FTP: the copy is <wallet file name> in the target's folder. A user with no saved password, or
 *     whose password the server refuses, is asked for one through AskForPassword; no answer skips
 *     the link.
 *   Cloud: the copy is the cloud wallet <wallet name>.cwlt, uploaded on the revision it was
 *     downloaded at. When the cloud wallet changed meanwhile, the upload is refused and the link
 *     is synced again with the newer cloud wallet (three tries in all).
 */
using System;
using System.IO;
using System.Net;

namespace SyncDotNet
{
    internal sealed partial class WalletSync
    {
        /// <summary>
        /// Counts every download, including the first, so a cloud upload refused as outdated is
        /// retried at most twice before the error is logged.
        /// </summary>
        private const Int32 CloudAttempts = 3;

        /// <summary>
        /// Run calls this only for FtpTarget or CloudTarget links, so the cast of every non-FTP
        /// target to CloudTarget holds.
        /// </summary>
        private Outcome SyncWithRemote(String localPath)
        {
            FtpTarget ftp = this.link.Target as FtpTarget;
            if (ftp != null)
                return this.SyncWithFtp(localPath, ftp);
            return this.SyncWithCloud(localPath, (CloudTarget) this.link.Target);
        }

        private Outcome SyncWithFtp(String localPath, FtpTarget ftp)
        {
            String fileName = Path.GetFileName(localPath);
            String copyPath = CloudCachePaths.NewTempCloudWalletPath();
            String password = ftp.Password;
            // Tells the password prompt that the password just tried was refused, so it can say so
            // to the user.
            Boolean lastWasWrong = false;
            AskForPassword ask = this.delegates.askForPassword;
            // A target with no user name logs in without a password and is never asked for one.
            Boolean needsPassword = !String.IsNullOrEmpty(ftp.UserName);
            try
            {
                while (true)
                {
                    // A saved password is tried first. After a refusal, password is cleared, so
                    // the loop asks again with lastWasWrong set to true.
                    if (needsPassword && String.IsNullOrEmpty(password) && ask != null)
                    {
                        password = ask(ftp.UserFriendlyName, lastWasWrong);
                        if (String.IsNullOrEmpty(password))
                        {
                            this.log.Warning(String.Format("No password was given for {0}; the wallet was not synced with it.", ftp.UserFriendlyName));
                            return Outcome.Skipped;
                        }
                    }
                    try
                    {
                        // Any other download failure, or a refusal when no prompt is available,
                        // leaves the loop through the exception filter below and is logged by Run.
                        ftp.Download(fileName, copyPath, password);
                        break;
                    }
                    catch (WebException ex) when (needsPassword && ask != null && IsLoginRefused(ex))
                    {
                        password = null;
                        lastWasWrong = true;
                    }
                }
                // The upload reuses the password that worked for the download. SyncWithCopy calls
                // it only when the copy was written, and a failed upload throws rather than
                // returning false.
                return this.SyncWithCopy(localPath, copyPath, () =>
                {
                    ftp.Upload(copyPath, fileName, password);
                    return true;
                });
            }
            finally
            {
                // The temporary copy is removed on every exit path: sync, skip or exception.
                if (File.Exists(copyPath))
                    File.Delete(copyPath);
            }
        }

        /// <summary>
        /// FtpStatusCode.NotLoggedIn is the FTP 530 reply, which the server sends when it refuses
        /// the login.
        /// </summary>
        private static Boolean IsLoginRefused(WebException ex)
        {
            FtpWebResponse response = ex.Response as FtpWebResponse;
            return response != null && response.StatusCode == FtpStatusCode.NotLoggedIn;
        }

        private Outcome SyncWithCloud(String localPath, CloudTarget cloud)
        {
            CloudServiceCache cache = cloud.getCloudService().createCloudServiceCache(cloud);
            // For example, a local wallet "Home.wlt" has the cloud wallet "Home.cwlt".
            String cloudWalletName = Path.ChangeExtension(Path.GetFileName(localPath), "cwlt");
            try
            {
                for (Int32 attempt = 1; ; ++attempt)
                {
                    // Each attempt downloads to a fresh temporary path, which its own finally
                    // block deletes.
                    String copyPath = cache.generateTempDownloadPath();
                    try
                    {
                        // The download fills in the revision, and the upload sends it back by
                        // reference so that the service can refuse a cloud wallet that changed in
                        // the meantime.
                        String revision = null;
                        CloudCacheResult result = cache.downloadWalletWithName(cloudWalletName, copyPath, ref revision);
                        // A missing cloud wallet is treated as an empty target. With no file at
                        // copyPath, SyncWithCopy copies the local wallet there, and the upload
                        // then creates the cloud wallet.
                        if (result == CloudCacheResult.CloudWalletNotFound)
                        {
                            revision = null;
                            if (File.Exists(copyPath))
                                File.Delete(copyPath);
                        }
                        else if (result != CloudCacheResult.Success)
                        {
                            this.log.Error(DescribeCloudResult(cloud, result));
                            return Outcome.Failed;
                        }
                        // Starts as Success, so no error is logged when SyncWithCopy does not
                        // upload because the copy was not written.
                        CloudCacheResult uploaded = CloudCacheResult.Success;
                        Outcome outcome = this.SyncWithCopy(localPath, copyPath, () =>
                        {
                            // A false return makes SyncWithCopy fail the link without saving the
                            // base copy.
                            uploaded = cache.uploadWalletWithName(cloudWalletName, copyPath, ref revision);
                            return uploaded == CloudCacheResult.Success;
                        });
                        if (uploaded == CloudCacheResult.UploadError_NewerCloudWallet && attempt < CloudAttempts)
                        {
                            this.log.Info("The cloud wallet was changed elsewhere during the sync; it is synced again.");
                            // Only TargetChanged is reset, so the next attempt reports just its
                            // own copy. LocalChanged is kept because the local wallet may already
                            // have been committed.
                            this.TargetChanged = false;
                            continue;
                        }
                        // Reached after the last refused attempt or after any other upload error.
                        // In either case the outcome is already Failed.
                        if (uploaded != CloudCacheResult.Success)
                            this.log.Error(DescribeCloudResult(cloud, uploaded));
                        return outcome;
                    }
                    finally
                    {
                        if (File.Exists(copyPath))
                            File.Delete(copyPath);
                    }
                }
            }
            finally
            {
                // The cache made at the start is disposed only if it implements IDisposable.
                IDisposable disposable = cache as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
        }

        private static String DescribeCloudResult(CloudTarget cloud, CloudCacheResult result)
        {
            // For example, "ServiceName (My account)", built from the service's name and the
            // target's shown name.
            String account = String.Format("{0} ({1})", cloud.getCloudService().name(), cloud.UserFriendlyName);
            switch (result)
            {
                case CloudCacheResult.AccountUnauthorized:
                    return String.Format("{0} does not let the program in any more: sign in to the account again.", account);
                case CloudCacheResult.UploadError_NewerCloudWallet:
                    return String.Format("The cloud wallet in {0} kept changing during the sync; sync again later.", account);
                case CloudCacheResult.Cancelled:
                    return String.Format("The request to {0} was cancelled.", account);
                default:
                    return String.Format("The request to {0} failed ({1}).", account, result);
            }
        }
    }
}
