/*
 * Constructors and requests of the Google Drive and OneDrive caches. Both services are reached
 * through the CloudStore client (a local-folder stand-in for the services, see stubs/CloudStore),
 * and CloudStoreTransport turns its answers and errors into CloudCacheResult values. Sign-in takes
 * a Func<String, String> as the controller context: it gets the service's sign-in address and
 * returns the code the user was given, or null when the user cancels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CloudStore;

namespace SyncDotNet
{
    public partial class GDriveCacheWrapper
    {
        /// <summary>
        /// Holds only the service name; every request builds a fresh CloudStoreClient for
        /// "GoogleDrive", so no connection state outlives a call.
        /// </summary>
        private readonly CloudStoreTransport transport = new CloudStoreTransport("GoogleDrive");

        public GDriveCacheWrapper(GDriveTarget target)
            : base(target)
        {
            this.target = target;
        }

        /// <summary>
        /// Only on Success are both this.target and the caller's cloudTarget replaced by a target
        /// built from the signed-in account; any other result leaves both as they were.
        /// </summary>
        public override CloudCacheResult verifyLoginWithController(Object controllerContext, ref CloudTarget cloudTarget)
        {
            CloudStoreAccount account;
            CloudCacheResult result = this.transport.SignIn(controllerContext, out account);
            if (result == CloudCacheResult.Success)
            {
                this.target = new GDriveTarget(account.UserId, account.RefreshToken, account.Email);
                cloudTarget = this.target;
            }
            return result;
        }

        /// <summary>
        /// Works on the token of the passed target, not this.target, so an account can be checked
        /// before it becomes this cache's target.
        /// </summary>
        public override CloudCacheResult isCloudAccountAuthorized(CloudTarget cloudTarget, ref Boolean isAuthorized)
        {
            return this.transport.IsAuthorized(Token(cloudTarget), ref isAuthorized);
        }

        public override CloudCacheResult getCloudWalletList(CloudTarget cloudTarget, ref List<String> walletList)
        {
            return this.transport.List(Token(cloudTarget), ref walletList);
        }

        /// <summary>
        /// Download, upload, existence and revision requests all use this.target's token; with a
        /// null target, or one that is not a GDriveTarget, Token yields null.
        /// </summary>
        public override CloudCacheResult downloadWalletWithName(String walletName, String destinationPath, ref String revision)
        {
            return this.transport.Download(Token(this.target), walletName, destinationPath, ref revision);
        }

        public override CloudCacheResult uploadWalletWithName(String walletName, String sourcePath, ref String revision)
        {
            return this.transport.Upload(Token(this.target), walletName, sourcePath, ref revision);
        }

        public override CloudCacheResult doesWalletExistWithName(String walletName, ref Boolean doesExist)
        {
            return this.transport.Exists(Token(this.target), walletName, ref doesExist);
        }

        public override CloudCacheResult getWalletRevisionWithName(String walletName, ref String revision)
        {
            return this.transport.Revision(Token(this.target), walletName, ref revision);
        }

        public override String generateTempDownloadPath()
        {
            return CloudCachePaths.NewTempCloudWalletPath();
        }

        /// <summary>
        /// The as-cast makes a null target or another service's target give a null token instead of
        /// throwing.
        /// </summary>
        private static String Token(CloudTarget cloudTarget)
        {
            GDriveTarget gdrive = cloudTarget as GDriveTarget;
            return gdrive == null ? null : gdrive.RefreshToken;
        }

        /// <summary>
        /// Frees the cache's request state.
        /// </summary>
        private unsafe void BBNPI7P0Vm5e3tTWYn1Jm6X()
        {
            this.nativeCache = null;
        }
    }

    public partial class OneDriveCacheWrapper
    {
        private readonly CloudStoreTransport transport = new CloudStoreTransport("OneDrive");

        public OneDriveCacheWrapper(OneDriveTarget target)
            : base(target)
        {
            this.target = target;
        }

        /// <summary>
        /// Sign-in works as in GDriveCacheWrapper, but it builds an OneDriveTarget from the
        /// account.
        /// </summary>
        public override CloudCacheResult verifyLoginWithController(Object controllerContext, ref CloudTarget cloudTarget)
        {
            CloudStoreAccount account;
            CloudCacheResult result = this.transport.SignIn(controllerContext, out account);
            if (result == CloudCacheResult.Success)
            {
                this.target = new OneDriveTarget(account.UserId, account.RefreshToken, account.Email);
                cloudTarget = this.target;
            }
            return result;
        }

        public override CloudCacheResult isCloudAccountAuthorized(CloudTarget cloudTarget, ref Boolean isAuthorized)
        {
            return this.transport.IsAuthorized(Token(cloudTarget), ref isAuthorized);
        }

        public override CloudCacheResult getCloudWalletList(CloudTarget cloudTarget, ref List<String> walletList)
        {
            return this.transport.List(Token(cloudTarget), ref walletList);
        }

        /// <summary>
        /// As with Google Drive, the stored-target requests take their token from this.target, not
        /// from a passed target.
        /// </summary>
        public override CloudCacheResult downloadWalletWithName(String walletName, String destinationPath, ref String revision)
        {
            return this.transport.Download(Token(this.target), walletName, destinationPath, ref revision);
        }

        public override CloudCacheResult uploadWalletWithName(String walletName, String sourcePath, ref String revision)
        {
            return this.transport.Upload(Token(this.target), walletName, sourcePath, ref revision);
        }

        public override CloudCacheResult doesWalletExistWithName(String walletName, ref Boolean doesExist)
        {
            return this.transport.Exists(Token(this.target), walletName, ref doesExist);
        }

        public override CloudCacheResult getWalletRevisionWithName(String walletName, ref String revision)
        {
            return this.transport.Revision(Token(this.target), walletName, ref revision);
        }

        public override String generateTempDownloadPath()
        {
            return CloudCachePaths.NewTempCloudWalletPath();
        }

        private static String Token(CloudTarget cloudTarget)
        {
            OneDriveTarget oneDrive = cloudTarget as OneDriveTarget;
            return oneDrive == null ? null : oneDrive.RefreshToken;
        }

        /// <summary>
        /// Frees the cache's request state.
        /// </summary>
        private unsafe void BBNPI7P0Vm5e3tTWYn1Jm6X()
        {
            this.nativeCache = null;
        }
    }

    /// <summary>
    /// The requests of a cache on one service of the CloudStore client, as CloudCacheResult values.
    /// </summary>
    internal sealed class CloudStoreTransport
    {
        private readonly String service;

        internal CloudStoreTransport(String service)
        {
            this.service = service;
        }

        /// <summary>
        /// account is cleared first, so every failure path hands back null. Only a successful Run
        /// can set it.
        /// </summary>
        internal CloudCacheResult SignIn(Object controllerContext, out CloudStoreAccount account)
        {
            account = null;
            // The controller context must be exactly a Func<String, String>; anything else, null
            // included, ends as LoginError_InternalError before any client request.
            Func<String, String> getCode = controllerContext as Func<String, String>;
            if (getCode == null)
                return CloudCacheResult.LoginError_InternalError;
            CloudStoreClient client = new CloudStoreClient(this.service, null);
            String code = getCode(client.SignInAddress);
            // A null code from the callback means the user cancelled, while a whitespace-only code
            // such as "   " counts as empty login information.
            if (code == null)
                return CloudCacheResult.Cancelled;
            if (code.Trim().Length == 0)
                return CloudCacheResult.LoginError_EmptyLoginInfo;
            CloudStoreAccount signedIn = null;
            // The code is trimmed before it is sent, and the account comes back through the
            // captured local, because out parameters cannot be assigned inside a lambda.
            CloudCacheResult result = Run(() => signedIn = client.SignIn(code.Trim()));
            account = signedIn;
            return result;
        }

        internal CloudCacheResult IsAuthorized(String token, ref Boolean isAuthorized)
        {
            // The account lookup is used only as a probe; its result is discarded and only whether
            // it threw matters.
            CloudCacheResult result = Run(() => new CloudStoreClient(this.service, token).GetAccount());
            isAuthorized = result == CloudCacheResult.Success;
            // An unauthorized account is a successful check whose answer is false. Any other
            // failure is returned with isAuthorized false. For example, AccountUnauthorized gives
            // Success with false, and Exception gives Exception with false.
            return result == CloudCacheResult.AccountUnauthorized ? CloudCacheResult.Success : result;
        }

        internal CloudCacheResult List(String token, ref List<String> walletList)
        {
            List<String> names = new List<String>();
            CloudCacheResult result = Run(() =>
            {
                // Names are gathered into a local list, since ref parameters cannot be captured by
                // the lambda.
                foreach (CloudStoreFile file in new CloudStoreClient(this.service, token).ListFiles())
                {
                    // The suffix test ignores case, so "Home.CWLT" is listed while "notes.txt" is
                    // skipped.
                    if (file.Name.EndsWith(".cwlt", StringComparison.OrdinalIgnoreCase))
                        names.Add(file.Name);
                }
            });
            // walletList is replaced even on failure, then holding whatever names were gathered
            // before the error, possibly none.
            walletList = names;
            return result;
        }

        internal CloudCacheResult Download(String token, String walletName, String destinationPath, ref String revision)
        {
            String rev = null;
            CloudCacheResult result = Run(() => rev = new CloudStoreClient(this.service, token).Download(walletName, destinationPath));
            // revision is written only on Success, so a failed download leaves the caller's value
            // untouched.
            if (result == CloudCacheResult.Success)
                revision = rev;
            return result;
        }

        /// <summary>
        /// Uploads on revision (null for a new cloud wallet); on success revision becomes the new one.
        /// </summary>
        internal CloudCacheResult Upload(String token, String walletName, String sourcePath, ref String revision)
        {
            // The incoming revision is copied to a local because ref parameters cannot be used in
            // the lambda. It is passed as the parent the upload is based on.
            String parent = revision;
            String rev = null;
            CloudCacheResult result = Run(() => rev = new CloudStoreClient(this.service, token).Upload(walletName, sourcePath, parent));
            if (result == CloudCacheResult.Success)
                revision = rev;
            return result;
        }

        internal CloudCacheResult Exists(String token, String walletName, ref Boolean doesExist)
        {
            Boolean exists = false;
            // doesExist is assigned on every path, and it stays false whenever the request fails.
            CloudCacheResult result = Run(() => exists = new CloudStoreClient(this.service, token).GetFile(walletName) != null);
            doesExist = exists;
            return result;
        }

        internal CloudCacheResult Revision(String token, String walletName, ref String revision)
        {
            CloudStoreFile file = null;
            CloudCacheResult result = Run(() => file = new CloudStoreClient(this.service, token).GetFile(walletName));
            // A successful lookup that finds no file is reported as CloudWalletNotFound, and
            // revision is left unchanged on every non-success path.
            if (result == CloudCacheResult.Success && file == null)
                return CloudCacheResult.CloudWalletNotFound;
            if (result == CloudCacheResult.Success)
                revision = file.Revision;
            return result;
        }

        /// <summary>
        /// Runs one request and maps its outcome to a CloudCacheResult. Catch clauses are tried in
        /// order, so the unauthorized, not-found and conflict results take precedence over the
        /// generic Exception result. Exceptions outside the listed types propagate to the caller.
        /// </summary>
        private static CloudCacheResult Run(Action request)
        {
            try
            {
                request();
                return CloudCacheResult.Success;
            }
            catch (CloudStoreUnauthorizedException)
            {
                return CloudCacheResult.AccountUnauthorized;
            }
            catch (CloudStoreNotFoundException)
            {
                return CloudCacheResult.CloudWalletNotFound;
            }
            catch (CloudStoreConflictException)
            {
                // A conflict means the upload's parent revision no longer matches the cloud
                // wallet.
                return CloudCacheResult.UploadError_NewerCloudWallet;
            }
            catch (Exception ex) when (ex is CloudStoreException || ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
            {
                return CloudCacheResult.Exception;
            }
        }
    }

    internal static class CloudCachePaths
    {
        /// <summary>
        /// A new temporary path ending in .cwlt, with no file there.
        /// </summary>
        internal static String NewTempCloudWalletPath()
        {
            // GetTempFileName creates an empty uniquely named .tmp file, which is deleted so that
            // only its name is reused with the extension changed, for example tmpA1B2.tmp becomes
            // tmpA1B2.cwlt.
            String tempPath = Path.GetTempFileName();
            File.Delete(tempPath);
            return Path.ChangeExtension(tempPath, "cwlt");
        }
    }
}
