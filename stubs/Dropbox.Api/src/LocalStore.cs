/*
 * Stand-in for the Dropbox service behind the Dropbox .NET SDK (Dropbox.Api): nothing here uses the network.
 * The accounts live in a local folder, the stand-in's root, taken from the environment variable DROPBOX_STANDIN_ROOT,
 * else from the appSettings key "DropboxStandInRoot", else <local application data>/DropboxStandIn. In the root:
 *
 *   <account>/                one folder per account, named after the account's e-mail address
 *   <account>/files/...       the account's files as the app sees them ("/a.cwlt" is <account>/files/a.cwlt)
 *   <account>/codes/<code>    authorization codes the user was given and has not exchanged yet; each one is used once.
 *                             The file may hold the app key the code was given to (empty: any app).
 *   <account>/tokens/<token>  the tokens given out for the account; the file holds the app key they were given to
 *
 * A file's revision comes from its content (the first 16 hex digits of its SHA-256), so every change gives a new one.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Dropbox.Api.Auth;

namespace Dropbox.Api
{
    /// <summary>
    /// The local folder that plays the Dropbox service: its accounts, their codes, tokens and files.
    /// </summary>
    internal static class LocalStore
    {
        /// <summary>
        /// Keeps the check and the write of an upload (and the use of a code) together within this process.
        /// </summary>
        internal static readonly object WriteLock = new object();

        /// <summary>
        /// The stand-in's root folder.
        /// </summary>
        internal static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("DROPBOX_STANDIN_ROOT");
                if (string.IsNullOrEmpty(root))
                    root = ConfigurationManager.AppSettings["DropboxStandInRoot"];
                if (string.IsNullOrEmpty(root))
                    root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DropboxStandIn");
                return root;
            }
        }

        /// <summary>
        /// Finds the account whose "codes" or "tokens" folder (<paramref name="kind"/>) holds <paramref name="name"/>
        /// and whose entry was given to <paramref name="appKey"/> (null: any app); null when there is none.
        /// </summary>
        internal static string FindAccount(string kind, string name, string appKey)
        {
            if (string.IsNullOrEmpty(name) || name.StartsWith(".") || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0
                || name.IndexOf('\\') >= 0 || !Directory.Exists(Root))
                return null;

            string account = Directory.GetDirectories(Root).FirstOrDefault(a => File.Exists(Path.Combine(a, kind, name)));
            if (account == null)
                return null;

            string givenTo = File.ReadAllText(Path.Combine(account, kind, name)).Trim();
            return (givenTo.Length == 0 || appKey == null || givenTo == appKey) ? account : null;
        }

        /// <summary>
        /// Exchanges an authorization code for a new token of the same account. The code is used up;
        /// an unknown code, or one given to another app, is refused.
        /// </summary>
        internal static OAuth2Response RedeemCode(string code, string appKey)
        {
            lock (WriteLock)
            {
                string account = FindAccount("codes", code, appKey);
                if (account == null)
                    throw new AuthException("invalid_grant");

                File.Delete(Path.Combine(account, "codes", code));
                string token = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(Path.Combine(account, "tokens"));
                File.WriteAllText(Path.Combine(account, "tokens", token), appKey ?? "");
                return new OAuth2Response { AccessToken = token, RefreshToken = token, Uid = Uid(account) };
            }
        }

        /// <summary>
        /// The account's numeric user id, fixed by its folder name.
        /// </summary>
        internal static string Uid(string account) => BitConverter.ToUInt32(Hash(Encoding.UTF8.GetBytes(Path.GetFileName(account))), 0).ToString();

        /// <summary>
        /// The account id ("dbid:..."), fixed by its folder name.
        /// </summary>
        internal static string AccountId(string account) => "dbid:" + Hex(Hash(Encoding.UTF8.GetBytes(Path.GetFileName(account)))).Substring(0, 40);

        /// <summary>
        /// The revision of a file with the given content.
        /// </summary>
        internal static string Rev(byte[] content) => Hex(Hash(content)).Substring(0, 16);

        /// <summary>
        /// Runs a route's work as the SDK's calls do: the result or the error comes through the task.
        /// A failure of the local folder itself is reported as the service's internal error (500).
        /// </summary>
        internal static Task<T> Call<T>(Func<T> work)
        {
            try
            {
                return Task.FromResult(work());
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return Task.FromException<T>(new HttpException(500, e.Message));
            }
            catch (Exception e)
            {
                return Task.FromException<T>(e);
            }
        }

        private static byte[] Hash(byte[] data)
        {
            using (SHA256 sha = SHA256.Create())
                return sha.ComputeHash(data);
        }

        private static string Hex(byte[] data) => BitConverter.ToString(data).Replace("-", "").ToLowerInvariant();
    }
}
