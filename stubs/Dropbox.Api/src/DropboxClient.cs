/*
 * Stand-in for Dropbox.Api.DropboxClient of the Dropbox .NET SDK: a client for one account of the
 * local-folder service (see LocalStore.cs). The token is checked on each call, as the service checks it:
 * a token the stand-in's folder does not know, or one given to another app, is refused with an AuthException.
 */
using Dropbox.Api.Auth;
using Dropbox.Api.Files.Routes;
using Dropbox.Api.Users.Routes;

namespace Dropbox.Api
{
    /// <summary>
    /// A client of one Dropbox account, reached through its token.
    /// </summary>
    public class DropboxClient
    {
        private readonly string _token;
        private readonly string _appKey;

        /// <summary>
        /// A client that uses an access token.
        /// </summary>
        public DropboxClient(string oauth2AccessToken) : this(oauth2AccessToken, null)
        {
        }

        /// <summary>
        /// A client that uses a refresh token given to the app <paramref name="appKey"/>.
        /// </summary>
        public DropboxClient(string oauth2RefreshToken, string appKey)
        {
            _token = oauth2RefreshToken;
            _appKey = appKey;
            Files = new FilesUserRoutes(this);
            Users = new UsersUserRoutes(this);
        }

        /// <summary>
        /// The routes on the account's files.
        /// </summary>
        public FilesUserRoutes Files { get; }

        /// <summary>
        /// The routes on the account itself.
        /// </summary>
        public UsersUserRoutes Users { get; }

        /// <summary>
        /// The folder of the account this client's token belongs to.
        /// </summary>
        /// <exception cref="AuthException">The token is unknown or was given to another app.</exception>
        internal string Account()
        {
            string account = LocalStore.FindAccount("tokens", _token, _appKey);
            if (account == null)
                throw new AuthException("invalid_access_token");
            return account;
        }
    }
}
