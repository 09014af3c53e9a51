/*
 * Wallet files for the remote sync tests: create one with cards, edit it, read its cards back,
 * and sync links through Main.PerformSync with the wallet's password known. The tests run one
 * class at a time, as they share Main's last result and the private registry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DBWalletDotNet;
using SyncDotNet;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyncDotNet.Tests
{
    internal static class TestWallets
    {
        internal const string Password = "pw-123";
        private const int UserNameField = 32790;

        /// <summary>
        /// A new empty folder under the private HOME.
        /// </summary>
        internal static string NewFolder()
        {
            string folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "remote", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        internal static void Create(string path, params string[] cardNames)
        {
            WalletBase.Create(path, Password, "hint");
            Edit(path, w => { foreach (string name in cardNames) Add(w, name); });
        }

        internal static void Edit(string path, Action<Wallet> edit, string password = Password)
        {
            using (var wallet = new Wallet())
            {
                wallet.Open(path, false);
                Assert.True(wallet.ProvidePassword(password));
                edit(wallet);
                wallet.Commit();
                wallet.Close();
            }
        }

        internal static void Add(Wallet wallet, string name)
        {
            long categoryId = wallet.Categories.IdFromName("Web");
            if (categoryId == 0)
            {
                var category = new Category { Name = "Web" };
                wallet.Categories.Add(category);
                categoryId = category.Id;
            }
            var card = new Card { Name = name, Kind = CardKind.Password, CategoryId = categoryId };
            card.SetFieldValue(UserNameField, name.ToLowerInvariant());
            wallet.Cards.Add(card);
        }

        internal static string[] Cards(string path, string password = Password)
        {
            using (var wallet = new Wallet())
            {
                wallet.Open(path, true);
                Assert.True(wallet.ProvidePassword(password));
                return wallet.Cards.AllCards.Select(id => new Card(wallet, id).Name).OrderBy(n => n, StringComparer.Ordinal).ToArray();
            }
        }

        internal static void Sync(WalletTargetLink link, AskForPassword ask = null)
        {
            Main.PerformSync(new[] { link }, new PerformSyncDelegates(p => false, null, null, null, ask, null),
                new Dictionary<string, string> { { link.WalletPath, Password } });
        }

        internal static string Log()
        {
            return File.ReadAllText(Main.LogPath);
        }
    }
}
