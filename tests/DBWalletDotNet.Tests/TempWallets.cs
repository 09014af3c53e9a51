/*
 * Shared set-up of the engine tests: a temporary folder per test class, one configuration folder
 * for the whole run (where the template wallet lives), and a helper that makes a wallet file.
 */
using System;
using System.IO;
using DBWalletDotNet;

namespace DBWalletDotNet.Tests
{
    /// <summary>A temporary folder removed after the tests of a class.</summary>
    public sealed class TempWallets : IDisposable
    {
        private static readonly string root = Path.Combine(Path.GetTempPath(), "dbwallet-tests-" + Guid.NewGuid().ToString("N"));
        private int next;

        static TempWallets()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "config"));
        }

        public TempWallets()
        {
            Folder = Path.Combine(root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
        }

        public string Folder { get; }

        /// <summary>A new path for a wallet file.</summary>
        public string NewPath()
        {
            return Path.Combine(Folder, "w" + (next++) + ".wlt");
        }

        /// <summary>Creates a wallet with a password and opens it unlocked.</summary>
        public Wallet CreateOpen(string password = "secret", string hint = "the usual")
        {
            string path = NewPath();
            WalletBase.Create(path, password, hint);
            var w = new Wallet();
            w.Open(path, false);
            if (!string.IsNullOrEmpty(password))
                w.ProvidePassword(password);
            return w;
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Folder, true);
                if (Directory.GetDirectories(root).Length <= 1)
                    Directory.Delete(root, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
