/*
 * Folder sync end to end: targets and links kept in a private registry (HOME points at a temp
 * folder), real wallets on both sides, and Main.PerformSync in each direction, with a missing
 * local wallet, a cancel, conflicts and the link rules the sync rests on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DBWalletDotNet;
using SyncDotNet;
using Xunit;

namespace SyncDotNet.Tests
{
    /// <summary>
    /// Each test gets its own folder under the private HOME, with a local folder and a target
    /// folder.
    /// </summary>
    public class FolderSyncTests : IDisposable
    {
        private const string Password = "pw-123";
        private const int UserNameField = 32790;
        /// <summary>
        /// Read once, when the class loads, from the environment the runsettings set.
        /// </summary>
        private static readonly string home = Environment.GetEnvironmentVariable("HOME");

        static FolderSyncTests()
        {
            // Mono keeps the registry under HOME: the runsettings give the test host a private one,
            // emptied here so that each run starts with no targets.
            if (home == null || !home.EndsWith("SyncDotNet.Tests.home", StringComparison.Ordinal))
                throw new InvalidOperationException("Run these tests with SyncDotNet.Tests.runsettings (a private HOME).");
            // The whole HOME folder is deleted as the class loads, which empties the registry kept
            // there; the name check above makes this throw rather than run on any other HOME.
            if (Directory.Exists(home))
                Directory.Delete(home, true);
            Directory.CreateDirectory(home);
        }

        private readonly string root;
        private readonly string localPath;
        private readonly string folder;
        /// <summary>
        /// The progress callback in Delegates adds to this list under a lock; one test checks it
        /// reached 100.
        /// </summary>
        private readonly List<int> progress = new List<int>();

        public FolderSyncTests()
        {
            root = Path.Combine(home, Guid.NewGuid().ToString("N"));
            folder = Path.Combine(root, "target");
            Directory.CreateDirectory(Path.Combine(root, "local"));
            Directory.CreateDirectory(folder);
            localPath = Path.Combine(root, "local", "Personal.wlt");
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        [Fact]
        public void BothWaysEachSideEndsWithTheOthersNewChangedAndDeletedCards()
        {
            CreateWallet(localPath, ("Mail", "alice"), ("Bank", "acct-1"), ("Old", "x"));
            WalletTargetLink link = Link(Direction.Bidirectional);
            // The target folder is empty, so the first sync pushes the local wallet.
            Sync(link);
            string copy = Path.Combine(folder, "Personal.wlt");
            Assert.Equal(Cards(localPath), Cards(copy));
            Assert.Equal(LastResult.Pushed, Main.LastResult);

            // Local adds Shop and changes Mail; the copy adds Phone, changes Bank and removes Old.
            Edit(localPath, w => { AddCard(w, "Shop", "bob"); SetUser(w, "Mail", "alice2"); });
            Edit(copy, w => { AddCard(w, "Phone", "555"); SetUser(w, "Bank", "acct-2"); RemoveCard(w, "Old"); });
            Sync(link);

            var expected = new Dictionary<string, string> { { "Bank", "acct-2" }, { "Mail", "alice2" }, { "Phone", "555" }, { "Shop", "bob" } };
            Assert.Equal(expected, Cards(localPath));
            Assert.Equal(expected, Cards(copy));
            Assert.Equal(LastResult.Success, Main.LastResult);
            Assert.True(Main.LastDateTime.Value <= DateTime.UtcNow);
            string log = File.ReadAllText(Main.LogPath);
            // Counting both sides gives 2 added (Shop, Phone), 2 updated (Mail, Bank) and 1
            // deleted (Old).
            Assert.Contains("2 card(s) added, 2 updated, 1 deleted", log);
            Assert.Contains(100, progress);
        }

        [Fact]
        public void CardChangedOnBothSidesKeepsTheLocalVersionWithAWarning()
        {
            CreateWallet(localPath, ("Mail", "alice"));
            WalletTargetLink link = Link(Direction.Bidirectional);
            Sync(link);
            string copy = Path.Combine(folder, "Personal.wlt");
            Edit(localPath, w => SetUser(w, "Mail", "local"));
            Edit(copy, w => SetUser(w, "Mail", "remote"));
            // Mail was changed on both sides: the copy takes the local value, and the result is
            // Complete rather than Success.
            Sync(link);
            Assert.Equal("local", Cards(copy)["Mail"]);
            Assert.Equal(LastResult.Complete, Main.LastResult);
            Assert.Contains("changed on both sides", File.ReadAllText(Main.LogPath));
        }

        [Fact]
        public void OneWayDirectionsReplaceTheOtherSide()
        {
            CreateWallet(localPath, ("Mail", "alice"));
            string copy = Path.Combine(folder, "Personal.wlt");
            CreateWallet(copy, ("Bank", "acct"));
            WalletTargetLink link = Link(Direction.TargetOverwritesLocal);
            // TargetOverwritesLocal replaces the local wallet, so its Mail card gives way to the
            // copy's single Bank card.
            Sync(link);
            Assert.Equal(new[] { "Bank" }, Cards(localPath).Keys);

            Edit(localPath, w => AddCard(w, "Shop", "bob"));
            WalletTargetLinks.SetDirection(link, Direction.LocalOverwritesTarget, null);
            // The link is read back from GetAll after SetDirection, so the sync runs with the
            // stored direction.
            Sync(WalletTargetLinks.GetAll(false).Single(l => l.WalletPath == localPath));
            // The copy now matches local: Bank from the earlier overwrite plus the new Shop.
            Assert.Equal(new[] { "Bank", "Shop" }, Cards(copy).Keys.OrderBy(k => k));
            Assert.Equal(LastResult.Pushed, Main.LastResult);
        }

        [Fact]
        public void MissingLocalWalletIsCreatedFromTheTargetOnlyWhenConfirmed()
        {
            CreateWallet(Path.Combine(folder, "Personal.wlt"), ("Mail", "alice"));
            WalletTargetLink link = Link(Direction.Bidirectional);
            var asked = new List<string>();

            // The callback gets the wallet's file name and the local folder; refusing leaves no
            // local file and the result is Complete.
            Main.PerformSync(new[] { link }, Delegates(create: (name, location) => { asked.Add(name + "|" + location); return false; }), Passwords());
            Assert.False(File.Exists(localPath));
            Assert.Equal(LastResult.Complete, Main.LastResult);

            Main.PerformSync(new[] { link }, Delegates(create: (name, location) => true), Passwords());
            // Only the first call recorded its question; the second callback agrees, and the local
            // wallet is made from the copy.
            Assert.Equal(new[] { "Personal.wlt|" + Path.GetDirectoryName(localPath) }, asked);
            Assert.Equal("alice", Cards(localPath)["Mail"]);
        }

        [Fact]
        public void CancelLeavesBothSidesAsTheyWere()
        {
            CreateWallet(localPath, ("Mail", "alice"));
            WalletTargetLink link = Link(Direction.Bidirectional);
            // The progress callback returns true, which cancels: no copy is written, the result is
            // Error and the log says "cancelled".
            Main.PerformSync(new[] { link }, Delegates(cancel: true), Passwords());
            Assert.False(File.Exists(Path.Combine(folder, "Personal.wlt")));
            Assert.Equal(LastResult.Error, Main.LastResult);
            Assert.Contains("cancelled", File.ReadAllText(Main.LogPath));
        }

        [Fact]
        public void RunningInstancesAreToldAndABusyOneStopsTheSync()
        {
            CreateWallet(localPath, ("Mail", "alice"));
            WalletTargetLink link = Link(Direction.Bidirectional);
            bool ready = false;
            var ended = new ManualResetEventSlim();
            using (var notifier = new Notifier())
            {
                // A running instance answers OnSyncStarting through e.Ready; while ready is false
                // the sync stops with Error and writes no copy.
                notifier.OnSyncStarting += (sender, e) => e.Ready = ready;
                notifier.OnSyncEnded += (sender, e) => ended.Set();
                Sync(link);
                Assert.Equal(LastResult.Error, Main.LastResult);
                Assert.False(File.Exists(Path.Combine(folder, "Personal.wlt")));

                ready = true;
                Sync(link);
                Assert.True(File.Exists(Path.Combine(folder, "Personal.wlt")));
                // Waits up to 5000 ms for OnSyncEnded to be raised.
                Assert.True(ended.Wait(5000));
            }
        }

        [Fact]
        public void FailuresAreLoggedAndCounted()
        {
            CreateWallet(localPath, ("Mail", "alice"));
            WalletTargetLink link = Link(Direction.Bidirectional);
            Sync(link);
            // No password for the merge: the link fails, nothing is written.
            Edit(Path.Combine(folder, "Personal.wlt"), w => AddCard(w, "Shop", "bob"));
            // The copy changed, so the sync must merge, but with no passwords the local wallet
            // cannot be unlocked.
            Main.PerformSync(new[] { link }, Delegates(), null);
            Assert.Equal(LastResult.Error, Main.LastResult);
            Assert.Contains("cannot be unlocked", File.ReadAllText(Main.LogPath));

            // A target copy with another password fails while a good link still syncs.
            string otherLocal = Path.Combine(root, "local", "Other.wlt");
            CreateWallet(otherLocal, ("A", "1"));
            WalletTargetLink other = WalletTargetLinks.CreateWalletTargetLink(Target(), otherLocal, null);
            // The copy under the other link has the password "different", so only that link fails.
            WalletBase.Create(Path.Combine(folder, "Other.wlt"), "different", "");
            Main.PerformSync(new[] { link, other }, Delegates(), Passwords(otherLocal));
            // One failed link and one good link give CompleteWithErrors; Shop, which the first
            // failure left out, now reaches the local wallet.
            Assert.Equal(LastResult.CompleteWithErrors, Main.LastResult);
            Assert.Contains("Shop", Cards(localPath).Keys);
        }

        [Fact]
        public void LinksAreKeptInTheRegistryWithTheirDirection()
        {
            FolderTarget target = Target();
            WalletTargetLink link = WalletTargetLinks.CreateWalletTargetLink(target, localPath, null);
            // A new link starts Bidirectional.
            Assert.Equal(Direction.Bidirectional, Stored().Direction);
            Assert.IsType<FolderTarget>(Stored().Target);
            Assert.Equal(folder, Stored().Target.Location);
            // The name check ignores case, and passing the target itself as the second argument
            // leaves it out of the check.
            Assert.True(TargetQuickList.DoesTargetUserFriendlyNameExist(target.Name.ToUpperInvariant(), null));
            Assert.False(TargetQuickList.DoesTargetUserFriendlyNameExist(target.Name, Stored().Target));
            Assert.Single(TargetQuickList.GetWalletTargetLinksForWallet(localPath));
            Assert.True(WalletTargetLinks.IsWalletSyncingWithAnyTargets(localPath));

            // The same wallet name at another path takes the link over only when the program agrees.
            string moved = Path.Combine(root, "Personal.wlt");
            // Without the callback, linking the same wallet name at another path throws
            // SyncException; the callback below allows the move only from localPath to moved.
            Assert.Throws<SyncException>(() => WalletTargetLinks.CreateWalletTargetLink(target, moved, null));
            WalletTargetLinks.CreateWalletTargetLink(target, moved, (t, current, next) => current == localPath && next == moved);
            Assert.Equal(moved, TargetQuickList.GetWalletTargetLinksForWallet(moved).Single().WalletPath);

            WalletTargetLinks.SetDirection(TargetQuickList.GetWalletTargetLinksForWallet(moved).Single(), Direction.NoSync, null);
            // With NoSync set on its one link, the wallet counts as not syncing.
            Assert.False(WalletTargetLinks.IsWalletSyncingWithAnyTargets(moved));
        }

        private WalletTargetLink Stored()
        {
            return TargetQuickList.GetWalletTargetLinksForWallet(localPath).Single();
        }

        private FolderTarget Target()
        {
            // The name carries the test's own root folder name, so it differs from test to test.
            return new FolderTarget("Folder " + Path.GetFileName(root), folder);
        }

        private WalletTargetLink Link(Direction direction)
        {
            WalletTargetLink link = WalletTargetLinks.CreateWalletTargetLink(Target(), localPath, null);
            if (direction != Direction.Bidirectional)
                WalletTargetLinks.SetDirection(link, direction, null);
            return link;
        }

        private void Sync(WalletTargetLink link)
        {
            Main.PerformSync(new[] { link }, Delegates(), Passwords());
        }

        private Dictionary<string, string> Passwords(params string[] more)
        {
            // Passwords are keyed by the local wallet's path; more adds further paths with the
            // same password.
            var passwords = new Dictionary<string, string> { { localPath, Password } };
            foreach (string path in more)
                passwords[path] = Password;
            return passwords;
        }

        private PerformSyncDelegates Delegates(CreateNonexistentWallet create = null, bool cancel = false)
        {
            // The first delegate reports progress and returns the cancel flag; the other four are
            // passed as null.
            return new PerformSyncDelegates(p => { lock (progress) progress.Add(p); return cancel; }, create, null, null, null, null);
        }

        private static void CreateWallet(string path, params (string name, string user)[] cards)
        {
            // Every wallet gets the same password and hint, which lets Edit and Cards unlock any
            // of them.
            WalletBase.Create(path, Password, "hint");
            Edit(path, w =>
            {
                foreach (var card in cards)
                    AddCard(w, card.name, card.user);
            });
        }

        private static void Edit(string path, Action<Wallet> edit)
        {
            using (var wallet = new Wallet())
            {
                wallet.Open(path, false);
                Assert.True(wallet.ProvidePassword(Password));
                edit(wallet);
                wallet.Commit();
                wallet.Close();
            }
        }

        private static void AddCard(Wallet wallet, string name, string user)
        {
            // Cards go into a "Web" category, made on first use when IdFromName returns 0.
            long categoryId = wallet.Categories.IdFromName("Web");
            if (categoryId == 0)
            {
                var category = new Category { Name = "Web" };
                wallet.Categories.Add(category);
                categoryId = category.Id;
            }
            var card = new Card { Name = name, Kind = CardKind.Password, CategoryId = categoryId };
            card.SetFieldValue(UserNameField, user);
            wallet.Cards.Add(card);
        }

        private static Card Find(Wallet wallet, string name)
        {
            // Single throws unless exactly one card has the name, so the tests keep card names
            // unique.
            return wallet.Cards.AllCards.Select(id => new Card(wallet, id)).Single(c => c.Name == name);
        }

        private static void SetUser(Wallet wallet, string name, string user)
        {
            Card card = Find(wallet, name);
            card.SetFieldValue(UserNameField, user);
            wallet.Cards.Update(card);
        }

        private static void RemoveCard(Wallet wallet, string name)
        {
            wallet.Cards.Remove(Find(wallet, name).Id, true);
        }

        private static Dictionary<string, string> Cards(string path)
        {
            using (var wallet = new Wallet())
            {
                // Opened read-only, and ToDictionary throws if two cards share a name.
                wallet.Open(path, true);
                Assert.True(wallet.ProvidePassword(Password));
                return wallet.Cards.AllCards.Select(id => new Card(wallet, id)).ToDictionary(c => c.Name, c => c.GetFieldValue(UserNameField));
            }
        }
    }
}
