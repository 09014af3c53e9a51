/*
 * Dropbox login (by pasted code or by redirect) and the download and upload of a cloud wallet
 * together with its revision. Error codes as in the rest of the class: 0 ok, 1 cancelled,
 * 2 unauthorized, 3 exception, 4 not found, 5 empty login, 6 internal error, 7 newer cloud wallet.
 */
using System;
using System.IO;
using Dropbox2Wrapper;

namespace SyncDotNet
{
    public partial class Dropbox2FileTransfer
    {
        /// <summary>
        /// The login has five possible outcomes: a missing prompt or callback gives 6, a null code
        /// gives 1, a blank code gives 5, and otherwise the trimmed code is exchanged in
        /// FinishLogin, which sets the final error.
        /// </summary>
        public Dropbox2AccountInfo VerifyAuthorizationInfo(String userToken, String userSecret, Dropbox2AuthorizePrompt authorizePrompt, ref int error)
        {
            if (authorizePrompt == null || authorizePrompt.GetAuthorizationCode == null)
            {
                error = 6;
                return null;
            }
            // The client starts with only the app key and secret and no user credentials, which
            // come from the exchange later.
            Dropbox2Client client = new Dropbox2Client(dropboxKey, dropboxSecret, null, null);
            String code = authorizePrompt.GetAuthorizationCode(client.GetTokenAndBuildUrl());
            if (code == null)
            {
                error = 1;
                return null;
            }
            if (code.Trim().Length == 0)
            {
                error = 5;
                return null;
            }
            // The lambda defers the exchange so that FinishLogin can apply one error mapping to
            // both login styles.
            return FinishLogin(client, () => client.GetAccessTokenFromAuthCode(code.Trim()), ref error);
        }

        public Dropbox2AccountInfo VerifyLoginInfo(String userToken, String userSecret, Dropbox2LoginPrompt loginPrompt, ref int error)
        {
            if (loginPrompt == null || loginPrompt.GetRedirectUri == null)
            {
                error = 6;
                return null;
            }
            Dropbox2Client client = new Dropbox2Client(dropboxKey, dropboxSecret, null, null);
            // The same redirect address is used to build the authorize address, handed to the
            // prompt, and checked during the exchange.
            String authorizeUrl = client.GetTokenAndBuildUrl(this.dropboxLoginRedirectUrl);
            String redirectUri = loginPrompt.GetRedirectUri(authorizeUrl, this.dropboxLoginRedirectUrl);
            if (redirectUri == null)
            {
                error = 1;
                return null;
            }
            Uri uri;
            // Anything that is not an absolute URI counts as empty login information, so "" or
            // "abc" gives 5 while a full https address passes.
            if (!Uri.TryCreate(redirectUri, UriKind.Absolute, out uri))
            {
                error = 5;
                return null;
            }
            return FinishLogin(client, () => client.GetAccessTokenFromRedirectUri(uri, this.dropboxLoginRedirectUrl), ref error);
        }

        /// <summary>
        /// Exchanges the code (through exchange) for a token and reads the account; a refused code gives 2.
        /// </summary>
        private static Dropbox2AccountInfo FinishLogin(Dropbox2Client client, Func<DropboxLoginResult> exchange, ref int error)
        {
            DropboxLoginResult result;
            try
            {
                result = exchange();
            }
            catch (DropboxUnauthorizedException)
            {
                // A refused code is treated like the Deny result, so it ends as 2 in the switch
                // below; any other DropboxException gives 3 at once.
                result = DropboxLoginResult.Deny;
            }
            catch (DropboxException)
            {
                error = 3;
                return null;
            }
            // Only Success continues; Cancel maps to 1, Deny maps to 2, and any other result value
            // maps to 6.
            switch (result)
            {
                case DropboxLoginResult.Success:
                    break;
                case DropboxLoginResult.Cancel:
                    error = 1;
                    return null;
                case DropboxLoginResult.Deny:
                    error = 2;
                    return null;
                default:
                    error = 6;
                    return null;
            }
            try
            {
                // The token and account are read after a successful exchange. error becomes 0 only
                // once both reads succeed, and a failure here gives 2 or 3.
                UserLogin login = client.GetAccessToken();
                AccountInfo account = client.AccountInfo();
                error = 0;
                return new Dropbox2AccountInfo(account.uid, account.accountId, account.email, account.display_name, login.Token, login.Secret);
            }
            catch (DropboxUnauthorizedException)
            {
                error = 2;
            }
            catch (DropboxException)
            {
                error = 3;
            }
            return null;
        }

        /// <summary>
        /// Downloads a cloud wallet from the account's root to destPath and returns its revision.
        /// </summary>
        static internal int downloadWalletWithRev(String dropboxUid, String userToken, String userSecret, String cloudWalletName, String destPath, ref String revision)
        {
            // The stored login is checked first, and any non-zero code from it is returned
            // unchanged.
            int error = verifyUserLogin(dropboxUid, userToken, userSecret);
            if (error != 0)
                return error;
            // The name is rooted at the account's top folder, so "Home.cwlt" becomes "/Home.cwlt"
            // while "/Home.cwlt" is kept as it is.
            String path = cloudWalletName.StartsWith("/") ? cloudWalletName : "/" + cloudWalletName;
            try
            {
                MetaData metaData = dropbox2Client.GetMetaData(path);
                // A name whose metadata marks it deleted is reported as not found (4) without
                // downloading anything.
                if (metaData.Is_Deleted)
                    return 4;
                File.WriteAllBytes(destPath, dropbox2Client.GetFile(path));
                // revision is set only after the file is written, so on any error the caller's
                // revision is unchanged.
                revision = metaData.Rev;
                return 0;
            }
            catch (DropboxUnauthorizedException)
            {
                return 2;
            }
            catch (DropboxFileNotFoundException)
            {
                return 4;
            }
            catch (DropboxException)
            {
                return 3;
            }
            catch (IOException)
            {
                return 3;
            }
        }

        /// <summary>
        /// Uploads sourcePath as the cloud wallet, based on revision (none adds the file); on success
        /// revision becomes the new one. A newer cloud wallet gives 7.
        /// </summary>
        static internal int uploadWalletWithRev(String dropboxUid, String userToken, String userSecret, String cloudWalletName, String sourcePath, ref String revision)
        {
            // The same login check as for download runs before the upload.
            int error = verifyUserLogin(dropboxUid, userToken, userSecret);
            if (error != 0)
                return error;
            try
            {
                // The using block closes the source file even when the upload throws.
                using (FileStream stream = File.OpenRead(sourcePath))
                {
                    // The folder is always "/" and the name is stripped of leading slashes, so
                    // "/Home.cwlt" is uploaded as "Home.cwlt". The caller's revision is passed as
                    // the base.
                    MetaData metaData = dropbox2Client.UploadFile("/", cloudWalletName.TrimStart('/'), stream, true, revision);
                    // The new revision replaces the old one only when UploadFile returns; a
                    // conflict (7) or any other error leaves it as it was.
                    revision = metaData.Rev;
                }
                return 0;
            }
            catch (DropboxUnauthorizedException)
            {
                return 2;
            }
            catch (DropboxCloudFileNewerException)
            {
                return 7;
            }
            catch (DropboxException)
            {
                return 3;
            }
            catch (IOException)
            {
                return 3;
            }
        }
    }
}
