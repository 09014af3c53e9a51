/*
 * The sync at the start of the program, and what a later start or another process hands to the
 * running window: a sync by another process, and the Dropbox authorize address of a sign-in.
 */
using System;
using System.IO;
using System.Linq;
using DBWalletDotNet;
using SyncDotNet;
using Xunit;

namespace eWallet.MainWindow.Tests
{
    public partial class MainWindowTests
    {
        private static void SetFirstInstance(bool first)
        {
            typeof(MainForm).Assembly.GetType("App.Licensing.Program").GetField("IsFirstInstance").SetValue(null, first);
        }

        private static void AddCard(string path, string name)
        {
            using (Wallet wallet = OpenWallet(path))
            using (Card card = new Card { Kind = CardKind.CreditCard, Name = name, CategoryId = wallet.Categories.IdFromName("Bank") })
            {
                wallet.Cards.Add(card);
                wallet.Commit();
            }
        }

        /// <summary>Links the wallet both ways with a folder that holds a copy of it with the card Paypal added; returns the copy.</summary>
        private string LinkToFolderCopy(string path)
        {
            string target = Path.Combine(folder, "target");
            string copy = Path.Combine(target, Path.GetFileName(path));
            Directory.CreateDirectory(target);
            File.Copy(path, copy);
            AddCard(copy, "Paypal");
            WalletTargetLinks.CreateWalletTargetLink(new FolderTarget("Target", target), path, null);
            return copy;
        }

        private static void RemoveLinks()
        {
            foreach (WalletTargetLink link in WalletTargetLinks.GetAll(false))
                WalletTargetLinks.SetDirection(link, Direction.NotSyncing, null);
        }

        [Fact]
        public void SyncOnStartMergesBothWaysTheWalletTheStartOpens()
        {
            string path = MakeWallet("Start");
            string copy = LinkToFolderCopy(path);
            AddCard(path, "Shop");
            // As in a new process, no password of the wallet is known yet.
            Wallet.CachedPasswords.Clear();
            Settings["SyncOnStart"] = true;
            SetFirstInstance(true);
            try
            {
                AnswerPassword("pw");
                Start(path);
                Assert.Contains(AllNodes(Tree.Nodes), node => node.Text == "Paypal");
                AssertNoErrors();
            }
            finally
            {
                Settings["SyncOnStart"] = false;
                SetFirstInstance(false);
                RemoveLinks();
            }
            string[] all = { "Amex", "Paypal", "Shop", "Visa" };
            Assert.Equal(all, CardNames(path));
            Assert.Equal(all, CardNames(copy));
        }
    }
}
