/*
 * Wraps the Dropbox .NET SDK behind a blocking interface that handles PKCE login, reads account
 * info and lists, downloads and uploads files. Login runs in a fixed order: GetTokenAndBuildUrl
 * creates a fresh state value and PKCEOAuthFlow, the user authorizes at the returned URL, and then
 * GetAccessTokenFromAuthCode or GetAccessTokenFromRedirectUri exchanges the result using that same
 * flow object. The exchange stores the refresh token in UserLogin with Secret "SLT". Assigning
 * UserLogin clears the cached SDK client, and getDropboxClient lazily rebuilds it on the next file
 * or account call. Every SDK call is awaited through Task.Run(...).Result, so failures arrive as
 * AggregateException and are translated into this library's DropboxException types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Dropbox.Api;
using Dropbox.Api.Auth;
using Dropbox.Api.Files;
using Dropbox.Api.Team;
using Dropbox.Api.Users;
using NLog;

namespace Dropbox2Wrapper
{
    /// <summary>
    /// Outcome of the login methods: a denied authorization maps to Deny, and URI or state problems
    /// map to UnknownError.
    /// </summary>
    public enum DropboxLoginResult
    {
        Success,
        Cancel,
        Deny,
        UnknownError
    }
    
    public class Dropbox2Client
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private readonly string _apiKey;
        private readonly string _appSecret;
        private UserLogin _userLogin;
        private DropboxClient _sdkClient;

        /// <summary>
        /// Random value generated per authorize URL. It is checked against the state that comes
        /// back in the redirect and in InterpretLoginResult.
        /// </summary>
        private string _oauth2State;
        /// <summary>
        /// Account id string taken from the last successful token exchange. AccountInfo parses it
        /// into a long.
        /// </summary>
        private string _uid;
        /// <summary>
        /// Built by GetTokenAndBuildUrl and cleared after every exchange attempt, so each authorize
        /// URL can be redeemed only once by the instance that created it.
        /// </summary>
        private PKCEOAuthFlow _OAuthFlow;
        public UserLogin UserLogin
        {
            get
            {
                return _userLogin;
            }
            // Any credential change discards the cached SDK client, so the next call builds a
            // client with the new token instead of reusing the old one.
            set
            {
                _userLogin = value;
                _sdkClient = null;
            }
        }

        
        /// <summary>
        /// Goes through the UserLogin setter so that no cached client exists yet. Passing "SLT" as
        /// userSecret marks userToken as a refresh token rather than an access token.
        /// </summary>
        public Dropbox2Client(string appKey, string appSecret, string userToken, string userSecret)
        {
            _apiKey = appKey;
            _appSecret = appSecret;
            this.UserLogin = new UserLogin() { Token = userToken, Secret = userSecret };
            logger.Info("Dropbox2Client: Dropbox initialized");
        }

        /// <summary>
        /// Returns the cached client or builds one from UserLogin. It throws DropboxException when
        /// no usable token is present, for example when UserLogin is null or Token is empty.
        /// </summary>
        private DropboxClient getDropboxClient()
        {
            if (_sdkClient == null)
            {
                if ((this.UserLogin != null) && (!string.IsNullOrEmpty(this.UserLogin.Token)))  //Get new client
                {
                    try
                    {
                        // "SLT" marks a refresh token, so the client is given the app key and
                        // refreshes its own short-lived access tokens. Any other Secret value
                        // makes Token be used directly as an access token.
                        if (this.UserLogin.Secret== "SLT")
                        {

                            logger.Info("getDropboxClient: new client request, SLT");
                            _sdkClient = new DropboxClient(this.UserLogin.Token, _apiKey);// SLT Mode                        
                        } else
                        {
                            logger.Info("getDropboxClient: new client request, OAuth2");
                            _sdkClient = new DropboxClient(this.UserLogin.Token);// OAuth2 Mode
                        }

                    }
                    catch (Dropbox.Api.DropboxException e)
                    {
                        logger.Error(e, "getDropboxClient: Error authorizing");
                        throw new Dropbox2Wrapper.DropboxException(e.ToString());
                    }

                }
                // Reached with a null client only when the token check above failed. Callers get a
                // DropboxException instead of a null client.
                if (_sdkClient == null) 
                {
                    logger.Error("getDropboxClient: Login information is not present");
                    throw new Dropbox2Wrapper.DropboxException("Login information is not present");
                }
            }
            logger.Info("getDropboxClient: new client successful");
            return _sdkClient;
        }

        /// <summary>
        /// Pkce version. Builds URL
        /// to send user to Dropbox
        /// </summary>
        /// <param name="redirectUrl">Have dropbox redirect explicitly (preferred mode)</param>
        /// <returns></returns>
        public string GetTokenAndBuildUrl(string redirectUrl)
        {
  
            // The "N" format gives 32 hex digits with no dashes. GetAccessTokenFromRedirectUri
            // later passes this value to the SDK to match against the state in the redirect.
            _oauth2State = Guid.NewGuid().ToString("N");            
            _OAuthFlow = new PKCEOAuthFlow();          

            
            // The flow object keeps the PKCE verifier paired with this URL, which is why the same
            // instance must later process the code.
            Uri authorizeUri = _OAuthFlow.GetAuthorizeUri(OAuthResponseType.Code, _apiKey, redirectUrl, _oauth2State);
            return authorizeUri.ToString();
        }

        /// <summary>
        /// Pkce version without redirect. Builds URL
        /// to send user to Dropbox
        /// </summary>        
        /// <returns></returns>
        public string GetTokenAndBuildUrl()
        {
            _oauth2State = Guid.NewGuid().ToString("N");
            _OAuthFlow = new PKCEOAuthFlow();

            // No redirect is registered, so the code must come back through
            // GetAccessTokenFromAuthCode, which also passes no redirect URI.
            Uri authorizeUri = _OAuthFlow.GetAuthorizeUri(OAuthResponseType.Code, _apiKey);
            return authorizeUri.ToString();
        }

        /// <summary>
        /// Exchanges a pasted authorization code for a refresh token using the flow from
        /// GetTokenAndBuildUrl(). If no URL was built first, _OAuthFlow is null, and the failure
        /// inside the task surfaces as a DropboxException.
        /// </summary>
        public DropboxLoginResult GetAccessTokenFromAuthCode(string authCode)
        {

            try
            {
                logger.Info("GetAccessTokenFromAuthCode: getting auth PKCE/SLT");
                // Task.Run plus .Result blocks the caller until the exchange finishes, and any
                // failure is wrapped in an AggregateException.
                OAuth2Response oauthresult = Task.Run<OAuth2Response>(() => _OAuthFlow.ProcessCodeFlowAsync(authCode, _apiKey)).Result;
                                
                // The refresh token is stored rather than an access token, and "SLT" tells
                // getDropboxClient to build a self-refreshing client.
                this.UserLogin = new UserLogin()
                {
                    Token = oauthresult.RefreshToken,
                    Secret = "SLT"
                };
                _uid = oauthresult.Uid;
                
            }
            catch (ArgumentException e)
            {
                logger.Error(e, "GetAccessTokenFromAuthCode: Error in URI");
                return DropboxLoginResult.UnknownError;
            }
            catch (AggregateException ae)
            {
                // The first inner exception decides the outcome: AuthException becomes
                // DropboxUnauthorizedException, and anything else becomes DropboxException
                // carrying the original text.
                ae.Handle(e =>
                {
                    if (e is AuthException)
                    {
                        logger.Error(e, "GetAccessTokenFromAuthCode: Error AuthException");          
                        throw new DropboxUnauthorizedException();
                    }
                    logger.Error(e, "GetAccessTokenFromAuthCode:");
                    throw new DropboxException(e.ToString());
                });
                throw;
            }
            catch (AuthException e)
            {
                logger.Error(e, "GetAccessTokenFromAuthCode: Error AuthException/Deny");
                return DropboxLoginResult.Deny;
            }
            finally
            {
                // Runs on success and on failure alike, so a retry needs a new authorize URL.
                _OAuthFlow = null;
            }

            logger.Info("GetAccessTokenFromAuthCode: returning success");
            return DropboxLoginResult.Success;
        }

        /// <summary>
        /// Exchanges the full redirect URI for a refresh token. dropboxOriginalUrl must be the same
        /// redirect URL that was passed to GetTokenAndBuildUrl(redirectUrl).
        /// </summary>
        public DropboxLoginResult GetAccessTokenFromRedirectUri(Uri redirectUri, string dropboxOriginalUrl)
        {
            
            try
            {
                logger.Info("GetAccessTokenFromRedirectUri: Exchanging redirect URI for token");
                // Besides the redirect URI and app key, the SDK receives the original redirect URL
                // and the saved state so it can verify both before exchanging the code.
                OAuth2Response oauthresult =  Task.Run<OAuth2Response>(() => _OAuthFlow.ProcessCodeFlowAsync(redirectUri, _apiKey, dropboxOriginalUrl, _oauth2State)).Result;
                logger.Info("GetAccessTokenFromRedirectUri: Finished Exchanging redirect URI for token");
                this.UserLogin = new UserLogin()
                {
                    Token = oauthresult.RefreshToken,
                    Secret = "SLT"
                };
                _uid = oauthresult.Uid;
            }
            catch (ArgumentException e)
            {
                logger.Error(e, "GetAccessTokenFromRedirectUri: Error in URI");
                return DropboxLoginResult.UnknownError;
            }
            catch (AggregateException ae)
            {
                ae.Handle(e =>
                {
                    if (e is AuthException)
                    {
                        logger.Error(e, "GetAccessTokenFromRedirectUri: Error AuthException");
                        throw new DropboxUnauthorizedException();
                    }
                    logger.Error(e, "GetAccessTokenFromRedirectUri:");
                    throw new DropboxException(e.ToString());
                });
                throw;
            }
            catch (AuthException e)
            {
                logger.Error(e, "GetAccessTokenFromRedirectUri: Error AuthException/Deny");
                return DropboxLoginResult.Deny;
            }
            finally
            {
                _OAuthFlow = null;
            }

            logger.Info("GetAccessTokenFromRedirectUri: returning success");
            return DropboxLoginResult.Success;
        }

        /// <summary>
        /// DEPRECATED - no longer valid for API v2
        /// </summary>
        /// <param name="redirectUrl"></param>
        /// <returns></returns>
        public DropboxLoginResult InterpretLoginResult(string redirectUrl)
        {

            try
            {
                logger.Info("InterpretLoginResult: parsing token");
                // Reads the token from the redirect URI fragment and runs synchronously, so SDK
                // argument and auth errors reach the catch blocks below directly.
                OAuth2Response oauthresult = DropboxOAuth2Helper.ParseTokenFragment(new Uri(redirectUrl));
                // A state that differs from the one created for the last URL is rejected as
                // UnknownError, and no credentials are stored.
                if (oauthresult.State != _oauth2State)
                {
                    logger.Error("InterpretLoginResult: bad result from parsing token");
                    return DropboxLoginResult.UnknownError;
                }
                 

                // An empty Secret makes getDropboxClient treat the token as a plain access token.
                this.UserLogin = new UserLogin() 
                {
                    Token=oauthresult.AccessToken,
                    Secret=""
                };
                _uid = oauthresult.Uid;   

            }
            catch (ArgumentException e)
            {
                logger.Error(e, "InterpretLoginResult: Error in URI");
                return DropboxLoginResult.UnknownError;
            }
            catch (AuthException e)
            {
                logger.Error(e, "InterpretLoginResult: Error AuthException");
                return DropboxLoginResult.Deny;
            }

            logger.Info("InterpretLoginResult: returning success");
            return DropboxLoginResult.Success;
        }

        public UserLogin GetAccessToken() {

            return UserLogin;
        }

        /// <summary>
        /// Fetches the current account and copies its fields. The uid comes from the stored login
        /// result, not from the account response.
        /// </summary>
        public AccountInfo AccountInfo()
        {
            try
            {
                DropboxClient client = getDropboxClient();

                logger.Info("AccountInfo: GetCurrentAccountAsync");
                FullAccount dbAccountInfo = Task.Run(() => client.Users.GetCurrentAccountAsync()).Result;
                logger.Info("AccountInfo: received account info");

                AccountInfo accinfo = new AccountInfo();
                accinfo.country = dbAccountInfo.Country;
                accinfo.display_name = dbAccountInfo.Name.DisplayName;
                accinfo.email = dbAccountInfo.Email;
                accinfo.accountId = dbAccountInfo.AccountId;
                long uid = 0;
                // uid stays 0 when no exchange has run or the id is not numeric. For example,
                // "12345" yields 12345, while "abc" leaves 0.
                if ((_uid != null) && (long.TryParse(_uid, out uid)))
                {
                    accinfo.uid = uid;
                };


                logger.Info("AccountInfo: returning account info");
                return accinfo;

            }
            catch (AggregateException ae)
            {
                ae.Handle(e =>
                {
                    if (e is AuthException)
                    {
                        logger.Error(e, "AccountInfo: Error AuthException");
                        throw new DropboxUnauthorizedException();
                    }
                    logger.Error(e, "AccountInfo: Error");
                    throw new DropboxException(e.ToString());
                });
                throw;
            }

        }

        /// <summary>
        /// Gets the MetaData of the file (does not include contents)
        /// </summary>
        /// <returns></returns>
        public MetaData GetMetaData(string folderPath)
        {

            

            try
            {
                DropboxClient client = getDropboxClient();

                // The folderPath argument may name a file or a folder. Both return metadata.
                Metadata dbMetaData = Task.Run(() => client.Files.GetMetadataAsync(folderPath)).Result;

                logger.Info("GetMetaData: getting meta data");

                MetaData metaData = new MetaData(dbMetaData);                              
                
                logger.Info("GetMetaData: returning meta data");
                return metaData;

            }
            catch (AggregateException ae)
            {
                // Checks run in order: an HTTP failure keeps its status code, an auth failure
                // becomes DropboxUnauthorizedException, and a metadata error is examined further.
                ae.Handle(e =>
                {                    
                    if (e is HttpException)
                    {
                        logger.Error(e, "GetMetaData: Error HttpException");
                        throw new DropboxException((HttpStatusCode)((HttpException)e).StatusCode);
                    }
                    if (e is AuthException)
                    {
                        logger.Error(e, "GetMetaData: Error AuthException");
                        throw new DropboxUnauthorizedException();
                    }
                    if (e is ApiException<GetMetadataError>)
                    {
                        logger.Error(e, "GetMetaData: Error ApiException<GetMetadataError>");
                        GetMetadataError errorResponse = ((StructuredException<GetMetadataError>)e).ErrorResponse;
                                                
                        // Only a path error whose reason is not-found becomes
                        // DropboxFileNotFoundException, whose StatusCode is NotFound. Other
                        // metadata errors become a plain DropboxException.
                        if (errorResponse.IsPath && errorResponse.AsPath.Value.IsNotFound)
                        {
                            throw new DropboxFileNotFoundException();
                        } else {
                            throw new DropboxException(e.ToString());
                        }                        
                    }
                    logger.Error(e, "GetMetaData: Error");
                    throw new DropboxException(e.ToString());
                });
                throw;
            }
        }

        /// <summary>
        /// Gets the MetaData of the files in the root folder (does not include contents or subfolders)
        /// </summary>
        /// <returns></returns>
        public List<MetaData> GetFilesInRootFolder()
        {
            try
            {
                DropboxClient client = getDropboxClient();

                // An empty path names the root folder. The listing may come back in several pages.
                var dbList = Task.Run(() => client.Files.ListFolderAsync("", false, false, false, false,true)).Result;
                var dbEntries = new List<Metadata>(dbList.Entries);
                // Follows the cursor until HasMore is false, so all pages are collected before
                // filtering. For example, three pages of entries are merged into one list.
                while (dbList.HasMore)
                {
                    var cursor = dbList.Cursor;
                    dbList = Task.Run(() => client.Files.ListFolderContinueAsync(cursor)).Result;
                    dbEntries.AddRange(dbList.Entries);
                }

                
                logger.Info("GetFilesInRootFolder: getting list");

                List<MetaData> returnMetaData = new List<MetaData>(); ;
                // Keeps file entries only, so folders and any other entry kinds in the root are
                // left out of the result.
                foreach (var dbMetaData in dbEntries)
                {
                    if (dbMetaData.IsFile)
                    {
                        returnMetaData.Add(new MetaData(dbMetaData));
                    }
                }
                
                logger.Info("GetFilesInRootFolder: returning list");
                return returnMetaData;

            }
            catch (AggregateException ae)
            {
                ae.Handle(e =>
                {
                    if (e is AuthException)
                    {
                        logger.Error(e, "GetFilesInRootFolder: Error AuthException");
                        throw new DropboxUnauthorizedException();
                    }
                    logger.Error(e, "GetFilesInRootFolder: Error");
                    throw new DropboxException(e.ToString());
                });
                throw;
            }
        }

        public byte[] GetFile(string filePath)
        {
            

            try
            {
                DropboxClient client = getDropboxClient();

                // The download response is disposed when the block ends, so the whole body is read
                // into memory first.
                using (var getfileMetadata = Task.Run(() => client.Files.DownloadAsync(filePath)).Result)
                {
                logger.Info("GetFile: getting file");

                
                // The entire file is returned as one byte array, so memory use grows with file
                // size.
                byte[] result = Task.Run(() => getfileMetadata.GetContentAsByteArrayAsync()).Result;  
                
                logger.Info("GetFile: returning");
                return result;
                }

            }
            catch (AggregateException ae)
            {
                ae.Handle(e =>
                {
                    if (e is AuthException)
                    {
                        logger.Error(e, "GetFile: Error AuthException");
                        throw new DropboxUnauthorizedException();
                    }
                    logger.Error(e, "GetFile: Error");
                    throw new DropboxException(e.ToString());
                });
                throw;
            }
        }

        /// <summary>
        /// Uploads a file to the Dropbox. If a parent revision is given the upload updates that revision,
        /// otherwise the file is added.
        /// </summary>
        /// <param name="path">Path to folder to store file in</param>        
        /// <param name="filename">Name of the file.</param>
        /// <param name="stream">Input stream for the file (e.g. FileStream object)</param>
        /// <param name="overwrite">Not used</param>
        /// <param name="parentRevision">Revision the upload is based on; null or empty adds the file</param>
        /// <returns></returns>
        public MetaData UploadFile(string path, string filename, Stream stream, bool overwrite = true, string parentRevision = null)
            
        {
            
            try
            {
                DropboxClient client = getDropboxClient();

                logger.Info("UploadFile: uploading file");
                
                //fullPath=A fully qualified path is required for Dropbox call (i.e. include filename)
                var fullPath = path;
                // Joins folder and name with exactly one slash. For example, "/docs" with "a.txt"
                // gives "/docs/a.txt", "/docs/" gives the same, and "" gives "/a.txt".
                if (!fullPath.EndsWith("/")) fullPath += "/";
                fullPath += filename;

                
                logger.Info("UploadFile: fullPath: {0} parentRevision: {1}", fullPath, parentRevision);

                logger.Info("UploadFile: calling Dropbox.Api.Files.WriteMode methods");
                // With a revision, Update succeeds only if the cloud file is still at that
                // revision. Without one, Add creates the file.
                var mode = (!string.IsNullOrEmpty(parentRevision))
                   ? (WriteMode)new WriteMode.Update(parentRevision)
                   : WriteMode.Add.Instance;

                logger.Info("UploadFile: calling Dropbox.Api UploadAsync");
                // Desktop notifications are muted for this upload. The returned file metadata
                // carries the new revision.
                var _contents = Task.Run(() => client.Files.UploadAsync(fullPath, mode, body: stream, muteDesktopNotifications:true)).Result;
                                
                logger.Info("UploadFile: returning");
                return new MetaData(_contents);
            }
            catch (AggregateException ae)
            {
                ae.Handle(e =>
                {
                    if (e is AuthException)
                    {
                        logger.Error(e, "UploadFile: Error AuthException");
                        throw new DropboxUnauthorizedException();
                    }
                    if (e is ApiException<UploadError>)
                    {
                        logger.Error(e, "UploadFile: ApiException<UploadError>");
                        
                        var errorResponse = ((StructuredException<UploadError>)e).ErrorResponse;
                        
                        // A path conflict becomes DropboxCloudFileNewerException. A path error
                        // with another reason falls through to the generic DropboxException below,
                        // and non-path upload errors throw DropboxException here.
                        if (errorResponse.IsPath)                        
                        {
                            if (errorResponse.AsPath.Value.Reason.IsConflict)                                
                            {
                                throw new DropboxCloudFileNewerException();
                            }
                        }
                        else
                        {
                            throw new DropboxException(e.ToString());
                        }
                    }
                    logger.Error(e, "UploadFile: Error");
                    throw new DropboxException(e.ToString());
                });
                throw;
            }
        }
    }
}
