/*
 * Stand-in for the Google Drive and OneDrive services (which can't be had here): nothing here uses the
 * network. Each service's accounts live in a local folder, the stand-in's root, taken from the environment
 * variable CLOUDSTORE_STANDIN_ROOT, else <local application data>/CloudStoreStandIn. In the root:
 *
 *   <service>/<account>/             one folder per account of a service ("GoogleDrive", "OneDrive"), named after
 *                                    the account's e-mail address
 *   <service>/<account>/files/<name> the files the app keeps in the account
 *   <service>/<account>/codes/<code> sign-in codes the user was given and has not used yet; each one is used once
 *   <service>/<account>/tokens/<t>   the refresh tokens given out for the account
 *
 * A file's revision comes from its content (the first 16 hex digits of its SHA-256), so every change gives a
 * new one. An upload names the revision it was based on; when the file has changed since, it is refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CloudStore
{
    /// <summary>
    /// The account a sign-in gave access to.
    /// </summary>
    public sealed class CloudStoreAccount
    {
        internal CloudStoreAccount(string folder, string refreshToken)
        {
            Email = Path.GetFileName(folder);
            UserId = CloudStoreClient.Hex(CloudStoreClient.Hash(Encoding.UTF8.GetBytes(Email))).Substring(0, 20);
            RefreshToken = refreshToken;
        }

        public string Email { get; }

        /// <summary>
        /// The account's fixed id.
        /// </summary>
        public string UserId { get; }

        public string RefreshToken { get; }
    }

    /// <summary>
    /// A file kept in an account.
    /// </summary>
    public sealed class CloudStoreFile
    {
        internal CloudStoreFile(string name, string revision)
        {
            Name = name;
            Revision = revision;
        }

        public string Name { get; }
        public string Revision { get; }
    }

    /// <summary>
    /// A client of one service of the stand-in: sign-in, and the files of the account its refresh token belongs to.
    /// </summary>
    public sealed class CloudStoreClient
    {
        private static readonly object writeLock = new object();
        private readonly string service;
        private readonly string refreshToken;

        /// <summary>
        /// A client of the service's account that refreshToken belongs to (null before sign-in).
        /// </summary>
        public CloudStoreClient(string service, string refreshToken)
        {
            this.service = service;
            this.refreshToken = refreshToken;
        }

        /// <summary>
        /// The stand-in's root folder.
        /// </summary>
        public static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("CLOUDSTORE_STANDIN_ROOT");
                if (string.IsNullOrEmpty(root))
                    root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CloudStoreStandIn");
                return root;
            }
        }

        /// <summary>
        /// The address of the service's sign-in page: the service's folder under the root.
        /// </summary>
        public string SignInAddress
        {
            get { return new Uri(Path.GetFullPath(Path.Combine(Root, service))).AbsoluteUri; }
        }

        /// <summary>
        /// Uses up a sign-in code and gives a new refresh token of its account.
        /// </summary>
        /// <exception cref="CloudStoreUnauthorizedException">The code is unknown or used.</exception>
        public CloudStoreAccount SignIn(string code)
        {
            lock (writeLock)
            {
                string account = FindAccount("codes", code);
                if (account == null)
                    throw new CloudStoreUnauthorizedException("The sign-in code is not valid.");
                File.Delete(Path.Combine(account, "codes", code));
                string token = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(Path.Combine(account, "tokens"));
                File.WriteAllText(Path.Combine(account, "tokens", token), string.Empty);
                return new CloudStoreAccount(account, token);
            }
        }

        /// <summary>
        /// The account of the client's token.
        /// </summary>
        public CloudStoreAccount GetAccount()
        {
            return new CloudStoreAccount(Account(), refreshToken);
        }

        /// <summary>
        /// The files in the account.
        /// </summary>
        public IList<CloudStoreFile> ListFiles()
        {
            string files = Path.Combine(Account(), "files");
            if (!Directory.Exists(files))
                return new List<CloudStoreFile>();
            return Directory.GetFiles(files).Where(f => !f.EndsWith(".part", StringComparison.Ordinal)).OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
                .Select(f => new CloudStoreFile(Path.GetFileName(f), Rev(File.ReadAllBytes(f)))).ToList();
        }

        /// <summary>
        /// The file of that name, or null when the account has none.
        /// </summary>
        public CloudStoreFile GetFile(string name)
        {
            string path = FilePath(name);
            return File.Exists(path) ? new CloudStoreFile(Path.GetFileName(path), Rev(File.ReadAllBytes(path))) : null;
        }

        /// <summary>
        /// Downloads the file to destinationPath and returns its revision.
        /// </summary>
        /// <exception cref="CloudStoreNotFoundException">The account has no such file.</exception>
        public string Download(string name, string destinationPath)
        {
            string path = FilePath(name);
            if (!File.Exists(path))
                throw new CloudStoreNotFoundException("The file " + name + " does not exist.");
            byte[] content = File.ReadAllBytes(path);
            File.WriteAllBytes(destinationPath, content);
            return Rev(content);
        }

        /// <summary>
        /// Uploads sourcePath as the file, based on parentRevision (null: a new file), and returns the new revision.
        /// </summary>
        /// <exception cref="CloudStoreConflictException">The file exists (for a new one) or has another revision.</exception>
        public string Upload(string name, string sourcePath, string parentRevision)
        {
            byte[] content = File.ReadAllBytes(sourcePath);
            lock (writeLock)
            {
                string path = FilePath(name);
                string current = File.Exists(path) ? Rev(File.ReadAllBytes(path)) : null;
                if (current != parentRevision)
                    throw new CloudStoreConflictException("The file " + name + " was changed since revision " + (parentRevision ?? "(none)") + ".");
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                string temp = path + ".part";
                File.WriteAllBytes(temp, content);
                if (File.Exists(path))
                    File.Delete(path);
                File.Move(temp, path);
                return Rev(content);
            }
        }

        private string FilePath(string name)
        {
            name = (name ?? string.Empty).TrimStart('/');
            if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.StartsWith(".", StringComparison.Ordinal))
                throw new ArgumentException("Not a file name: " + name, "name");
            return Path.Combine(Account(), "files", name);
        }

        /// <summary>
        /// The folder of the account the client's token belongs to.
        /// </summary>
        private string Account()
        {
            string account = FindAccount("tokens", refreshToken);
            if (account == null)
                throw new CloudStoreUnauthorizedException("The refresh token is not valid.");
            return account;
        }

        private string FindAccount(string kind, string name)
        {
            string folder = Path.Combine(Root, service);
            if (string.IsNullOrEmpty(name) || name.StartsWith(".", StringComparison.Ordinal) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0
                || !Directory.Exists(folder))
                return null;
            return Directory.GetDirectories(folder).FirstOrDefault(a => File.Exists(Path.Combine(a, kind, name)));
        }

        internal static string Rev(byte[] content)
        {
            return Hex(Hash(content)).Substring(0, 16);
        }

        internal static byte[] Hash(byte[] data)
        {
            using (SHA256 sha = SHA256.Create())
                return sha.ComputeHash(data);
        }

        internal static string Hex(byte[] data)
        {
            return BitConverter.ToString(data).Replace("-", string.Empty).ToLowerInvariant();
        }
    }
}
