/*
 * Stand-in for the users part of the Dropbox .NET SDK (Dropbox.Api.Users): the signed-in account of the
 * local-folder service (see LocalStore.cs). The account folder's name is the e-mail address; the display name
 * is the part before the '@'. The stand-in knows no country.
 */
using System.IO;
using System.Threading.Tasks;
using Dropbox.Api.Users;

namespace Dropbox.Api.Users
{
    /// <summary>
    /// The names of a user.
    /// </summary>
    public class Name
    {
        public string DisplayName { get; internal set; }
    }

    /// <summary>
    /// The signed-in account.
    /// </summary>
    public class FullAccount
    {
        public string AccountId { get; internal set; }
        public Name Name { get; internal set; }
        public string Email { get; internal set; }
        public string Country { get; internal set; }
    }
}

namespace Dropbox.Api.Users.Routes
{
    /// <summary>
    /// The routes on the account itself.
    /// </summary>
    public class UsersUserRoutes
    {
        private readonly DropboxClient _client;

        internal UsersUserRoutes(DropboxClient client)
        {
            _client = client;
        }

        /// <summary>
        /// Reads the account of the client's token.
        /// </summary>
        public Task<FullAccount> GetCurrentAccountAsync()
        {
            return LocalStore.Call(() =>
            {
                string account = _client.Account();
                string email = Path.GetFileName(account);
                int at = email.IndexOf('@');
                return new FullAccount
                {
                    AccountId = LocalStore.AccountId(account),
                    Email = email,
                    Name = new Name { DisplayName = at > 0 ? email.Substring(0, at) : email }
                };
            });
        }
    }
}
