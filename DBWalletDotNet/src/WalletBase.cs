/*
 * The part of a wallet that holds the open file: its path, whether it is open read-only, the file
 * handle kept for the session, the in-memory image and the last committed bytes. It also creates
 * new wallet files and names the standard icons. Writes go to a temporary file beside the wallet
 * that then replaces it, so a failed write never leaves half a wallet.
 */
using System;
using System.IO;
using DBWalletDotNet.Internal;

namespace DBWalletDotNet
{
    /// <summary>Base of Wallet: the open file and the format version.</summary>
    public class WalletBase : IDisposable
    {
        /// <summary>The newest format version this engine reads and writes.</summary>
        public const int DatabaseVersion = 13;

        /// <summary>The oldest format version that opens without an upgrade.</summary>
        internal const int OldestVersion = 12;

        private static int defaultDbVersion = DatabaseVersion;

        private static readonly string[] iconDescriptions = {
            "Wallet", "Category", "Card", "Credit Cards", "Money", "Free Form", "Contact", "Passwords",
            "Passport", "Car", "Health", "Social Security", "Driver's License", "Library", "Membership",
            "Calling Card", "Voting", "Insurance", "Phone", "Clothes", "General Purpose", "Notes",
            "Serial Number", "Pictures", "Visa", "MasterCard", "Finances", "Travel", "Government",
            "Important", "Buildings", "Web", "Combination Lock", "Software", "Personal", "Work",
            "Lens Prescription", "Info", "Prescription", "Identification", "Computer", "Mobile Phone",
            "American Express", "Euro", "Pound", "Star", "iPhone", "iPod" };

        internal string path;
        internal bool readOnly;
        internal FileStream stream;
        internal WalletModel model;
        internal byte[] committedImage;

        /// <summary>The version new or upgraded wallets are written in (12 or 13).</summary>
        public static int DefaultDbVersion
        {
            get { return defaultDbVersion; }
            set
            {
                if (value < OldestVersion || value > DatabaseVersion)
                    throw new ArgumentOutOfRangeException(nameof(value));
                defaultDbVersion = value;
            }
        }

        /// <summary>True when the wallet was opened read-only.</summary>
        public bool IsReadOnly
        {
            get { return readOnly; }
        }

        /// <summary>Full path of the open or last opened wallet; kept after Close.</summary>
        public string Path
        {
            get { return path; }
        }

        /// <summary>Creates a new, empty wallet file; a null or empty password makes a wallet without password.</summary>
        public static void Create(string path, string password, string hint)
        {
            bool noPassword = string.IsNullOrEmpty(password);
            using (var key = DataKey.NewRandom())
            {
                var model = NewModel(WalletCrypto.MakeEnvelope(key, noPassword ? string.Empty : password, null), noPassword, noPassword ? null : hint,
                        DateTimeOffset.UtcNow.ToUnixTimeSeconds());
                WriteNew(path, model);
            }
        }

        /// <summary>Display name of a standard icon.</summary>
        public static string GetStandardIconDescription(StandardIcon icon)
        {
            int i = (int)icon;
            return i >= 0 && i < iconDescriptions.Length ? iconDescriptions[i] : icon.ToString();
        }

        /// <summary>Closes the wallet and wipes its key.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Releases the file; Wallet also wipes its key.</summary>
        protected virtual void Dispose(bool disposing)
        {
            ReleaseFile();
        }

        /// <summary>A model for a new wallet.</summary>
        internal static WalletModel NewModel(byte[] envelope, bool noPassword, string hint, long passwordSetTime)
        {
            return new WalletModel
            {
                Version = DefaultDbVersion,
                Envelope = envelope,
                IsNoPassword = noPassword,
                Hint = hint,
                PasswordSetTime = passwordSetTime
            };
        }

        /// <summary>Writes a new wallet file; an existing file is never overwritten.</summary>
        internal static void WriteNew(string path, WalletModel model)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException(nameof(path));
            try
            {
                using (var fs = new FileStream(path, FileMode.CreateNew, FileAccess.Write, FileShare.None))
                {
                    var bytes = model.ToBytes();
                    fs.Write(bytes, 0, bytes.Length);
                    fs.Flush(true);
                }
            }
            catch (IOException ex)
            {
                throw new DBWalletException(ex.Message, ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new DBWalletException(ex.Message, ex);
            }
        }

        /// <summary>Opens the file handle for the session and reads the whole file.</summary>
        internal byte[] AcquireFile(string fullPath, bool openReadOnly)
        {
            if (!File.Exists(fullPath))
                throw new FileNotFoundException("The wallet file was not found.", fullPath);
            try
            {
                if (!openReadOnly && (File.GetAttributes(fullPath) & FileAttributes.ReadOnly) != 0)
                    throw new AccessDeniedIOException();
                stream = openReadOnly
                        ? new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)
                        : new FileStream(fullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                var data = new byte[stream.Length];
                int read = 0;
                while (read < data.Length)
                {
                    int n = stream.Read(data, read, data.Length - read);
                    if (n <= 0)
                        throw new WalletCorruptException();
                    read += n;
                }
                return data;
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new AccessDeniedIOException(ex.Message, ex);
            }
            catch (IOException ex) when (IsSharingViolation(ex))
            {
                throw new SharingViolationIOException(ex.Message, ex);
            }
        }

        /// <summary>True for the IO errors that mean another handle holds the file.</summary>
        private static bool IsSharingViolation(IOException ex)
        {
            int code = ex.HResult & 0xFFFF;
            return !(ex is FileNotFoundException) && !(ex is DirectoryNotFoundException) && !(ex is AccessDeniedIOException)
                    && (code == 32 || code == 33 || ex.Message.IndexOf("sharing violation", StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>Closes the session's file handle.</summary>
        internal void ReleaseFile()
        {
            stream?.Dispose();
            stream = null;
        }

        /// <summary>Replaces the wallet file with new bytes through a temporary file, then takes the handle again.</summary>
        internal void WriteImage(byte[] bytes)
        {
            if (!File.Exists(path))
                throw new WalletFileNoLongerExistsIOException();
            string tmp = path + ".tmp";
            using (var fs = new FileStream(tmp, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                fs.Write(bytes, 0, bytes.Length);
                fs.Flush(true);
            }
            ReleaseFile();
            try
            {
                File.Replace(tmp, path, null);
            }
            catch (Exception ex) when (ex is PlatformNotSupportedException || ex is IOException)
            {
                File.Copy(tmp, path, true);
                File.Delete(tmp);
            }
            finally
            {
                stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
            }
            committedImage = bytes;
        }
    }
}
