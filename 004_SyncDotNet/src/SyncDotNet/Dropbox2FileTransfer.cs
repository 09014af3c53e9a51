/*
 * Talks to Dropbox through one static Dropbox2Client shared by every instance and static method,
 * and reports outcomes as integer codes: 0 success, 2 unauthorized, 3 other Dropbox error, 4
 * wallet missing or deleted, 5 empty uid or token, 6 client not created. The query methods first
 * call verifyUserLogin. It reuses the cached client when its token and secret match the caller's,
 * and otherwise builds a new one and checks it with an account-info request. Wallet files are
 * recognised by the .cwlt extension and addressed as root-level paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using Dropbox2Wrapper;

namespace SyncDotNet
{
    /// <summary>
    /// Read-only holder for one account's identity plus the token and secret it was verified with;
    /// token and secret come from the caller, not from the Dropbox response.
    /// </summary>
    public class Dropbox2AccountInfo
    {
        internal ValueType uid;
        internal String accountId;
        internal String email;

        internal String token;
        internal String secret;
        internal String displayName;

        /// <summary>
        /// The parameter order puts displayName before token and secret, unlike the field order, so
        /// positional callers must follow this signature.
        /// </summary>
        public Dropbox2AccountInfo(ValueType uid, String accountId, String email, String displayName, String token, String secret)
        {
            this.uid = uid;
            this.accountId = accountId;
            this.email = email;
            this.token = token;
            this.secret = secret;
            this.displayName = displayName;
        }

        public ValueType Uid { get { return uid; } }
        public String AccountId { get { return accountId; } }
        public String Email { get { return email; } }
        public String DisplayName { get { return displayName; } }

        public String Token { get { return token; } }
        public String Secret { get { return secret; } }

    }

    public partial class Dropbox2FileTransfer
    {
        private static String dropboxKey = "YOUR_DROPBOX_APP_KEY";
        private static String dropboxSecret = "";

        public String dropboxLoginRedirectUrl = "ewalletwpcd://alnonex.com/authorize";
        private static String redirectUriWithToken;

        /// <summary>
        /// Static, so one client serves everything; verifyUserLogin disposes and replaces it when
        /// different credentials arrive, which changes the client all other callers use too.
        /// </summary>
        private static Dropbox2Client dropbox2Client;

        public Dropbox2FileTransfer()
        {
            
        }

        public Dropbox2AccountInfo GetAccountInfo(String dropboxUid, String userToken, String userSecret, ref int error)
        {
            AccountInfo accountInfo = null;

            // The assignment inside the condition leaves the verify code in error when null is
            // returned.
            if ((error = verifyUserLogin(dropboxUid, userToken, userSecret)) != 0)
            {
                return null;
            }

            try
            {

                accountInfo = dropbox2Client.AccountInfo();

                // Uid, account id, email and display name come from the Dropbox response; token
                // and secret are echoed from the arguments.
                Dropbox2AccountInfo accountInfo2 = new Dropbox2AccountInfo(accountInfo.uid, accountInfo.accountId, accountInfo.email, accountInfo.display_name, userToken, userSecret);
                error = 0;
                return accountInfo2;
            }
            catch (DropboxUnauthorizedException)
            {
                error = 2;
                return null;
            }
            catch (DropboxException)
            {
                // Falls through to the final null return with error 3.
                error = 3;
            }
            return null;
        }

        public List<String> GetDropboxCloudWallets(String dropboxUid, String userToken, String userSecret, ref int error)
        {
            List<MetaData> entryList = null;
            MetaData metaData = null;

            // Created up front so every path, failures included, returns a non-null, possibly
            // empty list.
            List<String> fileList = new List<String>();

            if ((error = verifyUserLogin(dropboxUid, userToken, userSecret)) != 0)
            {
                return fileList;
            }

            try
            {
                entryList = dropbox2Client.GetFilesInRootFolder();

                foreach (var entry in entryList)
                {
                    metaData = entry;
                    if (metaData.Is_Deleted)
                    {
                        continue;
                    }

                    // Exact, case-sensitive comparison, so an entry with extension ".CWLT" is not
                    // listed.
                    if (!String.IsNullOrEmpty(metaData.Extension) && metaData.Extension.Equals(".cwlt"))
                    {
                        fileList.Add(metaData.Name);
                    }

                }
                error = 0;
                return fileList;
            }
            catch (DropboxUnauthorizedException)
            {
                error = 2;
                return fileList;
            }
            catch (DropboxException)
            {
                error = 3;
            }
            return fileList;
        }

        public Boolean IsDropboxAccountUnauthorized(String dropboxUid, String userToken, String userSecret, ref int error)
        {
            int verifyError = verifyUserLogin(dropboxUid, userToken, userSecret);
            error = verifyError;
            // Only code 2 counts as unauthorized, and error is then reset to 0 so the check itself
            // reads as successful; any other non-zero code returns false with that code kept.
            if (verifyError == 2)
            {
                error = 0;
                return true;
            }
            return false;
        }

        
        static internal int downloadWallet(String dropboxUid, String userToken, String userSecret, String cloudWalletName, String downloadPath)
        {
            String nullRev = null;
            // The revision is thrown away; only the status code is returned.
            return downloadWalletWithRev(dropboxUid, userToken, userSecret, cloudWalletName, downloadPath, ref nullRev);
        }

        static internal unsafe int doesCloudWalletExist(String dropboxUid, String userToken, String userSecret, String cloudWalletName, bool* exists)
        {
            MetaData metaData = null;
            int error;

            *exists = false;
            // exists was cleared just above, so every error return leaves it false.
            if ((error = verifyUserLogin(dropboxUid, userToken, userSecret)) != 0)
            {
                return error;
            }
            try
            {
                // Name normalisation: "savings" becomes "/savings.cwlt", "a.txt" becomes
                // "/a.cwlt", and "/x" becomes "/x.cwlt" with its leading slash kept.
                if (!cloudWalletName.EndsWith(".cwlt"))
                {
                    cloudWalletName = Path.ChangeExtension(cloudWalletName, "cwlt");
                }
                String cloudWalletPath;
                if (cloudWalletName.StartsWith("/"))
                {
                    cloudWalletPath = cloudWalletName;
                }
                else
                {
                    cloudWalletPath = String.Format("/{0}", cloudWalletName);
                }

                metaData = dropbox2Client.GetMetaData(cloudWalletPath);

                // A deleted entry still yields metadata, so it is reported as not existing with
                // status 0.
                if (!metaData.Is_Deleted)
                {
                    *exists = true;
                }
                return 0;
            }
            catch (DropboxUnauthorizedException)
            {
                return 2;
            }
            catch (DropboxFileNotFoundException)
            {
                // A missing file is a normal answer: status 0 with exists left false.
                return 0;
            }
            catch (DropboxException)
            {
                return 3;
            }
        }

        static internal int setDauthStateToken(String dropboxUid, String userToken, String userSecret, StringBuilder stateParameter, int stateParameterCount, StringBuilder accountId, int accountIDCount)
        {
            int error = verifyUserLogin(dropboxUid, userToken, userSecret);
            // A null stateParameter skips both the token copy and the account lookup, returning
            // only the verify code.
            if (error == 0 && stateParameter != null)
            {
                UserLogin userLogin = dropbox2Client.GetAccessToken();
                stateParameter.Clear();
                // The copy is capped at stateParameterCount - 1 characters: with a count of 8, a
                // 10-character token keeps its first 7, while a 5-character token is copied whole.
                if (userLogin.Token.Length >= stateParameterCount)
                {
                    stateParameter.Append(userLogin.Token.Substring(0, stateParameterCount - 1));
                }
                else
                {
                    stateParameter.Append(userLogin.Token);
                }

                AccountInfo accountInfo = null;

                try
                {

                    accountInfo = dropbox2Client.AccountInfo();

                }
                catch (DropboxUnauthorizedException)
                {
                    error = 2;
                }
                catch (DropboxException)
                {
                    error = 3;
                }

                // accountId is filled only when the account-info call succeeded; on error its
                // earlier contents stay.
                if (error == 0 && accountId != null)
                {
                    accountId.Clear();
                    if (accountInfo.accountId.Length >= accountIDCount)
                    {
                        accountId.Append(accountInfo.accountId.Substring(0, accountIDCount - 1));
                    }
                    else
                    {
                        accountId.Append(accountInfo.accountId);
                    }
                }
            }
            return error;
        }

        static internal unsafe String getBlockchainInfoRevision(String dropboxUid, String userToken, String userSecret, String cloudWalletName, int* error)
        {
            MetaData metaData = null;
            String walletPath;
            String walletRevision = null;

            walletPath = walletRevision = null;

            int verifyError = verifyUserLogin(dropboxUid, userToken, userSecret);
            if (verifyError != 0)
            {
                *error = verifyError;
                // Failures return String.Empty rather than null, with the reason written through
                // error.
                return String.Empty;
            }
            try
            {
                if (!cloudWalletName.EndsWith(".cwlt"))
                {
                    cloudWalletName = Path.ChangeExtension(cloudWalletName, "cwlt");
                }
                String cloudWalletPath;
                if (cloudWalletName.StartsWith("/"))
                {
                    cloudWalletPath = cloudWalletName;
                }
                else
                {
                    cloudWalletPath = String.Format("/{0}", cloudWalletName);
                }
                walletPath = cloudWalletPath;

                metaData = dropbox2Client.GetMetaData(walletPath);
                // A deleted entry and a missing file both produce code 4.
                if (!metaData.Is_Deleted)
                {
                    walletRevision = metaData.Rev;
                    *error = 0;
                    return walletRevision;
                }

                *error = 4;
                return String.Empty;
            }
            catch (DropboxUnauthorizedException)
            {
                *error = 2;
                return String.Empty;
            }
            catch (DropboxFileNotFoundException)
            {

                *error = 4;
                return String.Empty;
            }
            catch (DropboxException)
            {
                *error = 3;
            }
            return String.Empty;
        }

        static internal String getRedirectUriWithToken() { return redirectUriWithToken; }

        private static int verifyUserLogin(String dropboxUid, String userToken, String userSecret)
        {
            UserLogin userLogin = null;

            // Only uid and token must be non-empty (else code 5); userSecret is not tested.
            if (!String.IsNullOrEmpty(dropboxUid) && !String.IsNullOrEmpty(userToken))
            {
                // A cached client whose token and secret match returns 0 with no network call; a
                // mismatch or Dropbox error disposes it so a fresh client is built below.
                if(dropbox2Client != null) {
                    try
                    {
                        userLogin = dropbox2Client.GetAccessToken();
                        if (userLogin.Token.Equals(userToken) && userLogin.Secret.Equals(userSecret))
                        {
                            return 0;
                        }
                        if (dropbox2Client is IDisposable)
                        {
                            (dropbox2Client as IDisposable).Dispose();
                        }
                        dropbox2Client = null;
                    }
                    catch (DropboxException)
                    {
                        if (dropbox2Client != null)
                        {
                            if (dropbox2Client is IDisposable)
                            {
                                (dropbox2Client as IDisposable).Dispose();
                            }
                            dropbox2Client = null;
                        }
                    }
                }

                // The new client is checked by an account-info request; on failure it is disposed
                // and cleared so the next call starts over.
                dropbox2Client = new Dropbox2Client(dropboxKey, dropboxSecret, userToken, userSecret);
                if (dropbox2Client == null)
                {
                    //couldn't verify login
                    return 6;
                }
                else
                {
                    AccountInfo accountInfo = null;
                    int error = 0;
                    try
                    {
                        accountInfo = dropbox2Client.AccountInfo();
                    }
                    catch (DropboxUnauthorizedException)
                    {
                        error = 2;
                    }
                    catch (DropboxException)
                    {
                        error = 3;
                    }
                    if (error != 0)
                    {
                        if (dropbox2Client is IDisposable)
                        {
                            (dropbox2Client as IDisposable).Dispose();
                        }
                        dropbox2Client = null;
                    }
                    return error;
                }
            }
            return 5; //empty login username or password
        }

    }
}
