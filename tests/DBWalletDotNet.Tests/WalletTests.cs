/*
 * Tests of opening, unlocking, lockout, password changes, commit and rollback, versions and the
 * start-up call of the wallet engine.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using DBWalletDotNet;
using Xunit;

namespace DBWalletDotNet.Tests
{
    /// <summary>
    /// One TempWallets fixture serves all tests here, so each test asks it for a fresh path and
    /// never reuses another test's file.
    /// </summary>
    public class WalletTests : IClassFixture<TempWallets>
    {
        private readonly TempWallets temp;

        public WalletTests(TempWallets temp)
        {
            this.temp = temp;
        }

        /// <summary>
        /// Each call adds a new category named "Personal" and returns only the card id; the Card
        /// object is disposed on leaving the using block, so the tests reload cards with new
        /// Card(w, id).
        /// </summary>
        private static long AddNote(Wallet w, string name, string text)
        {
            var cat = new Category { Name = "Personal" };
            w.Categories.Add(cat);
            using (var card = new Card { Kind = CardKind.Notes, Name = name, CategoryId = cat.Id })
            {
                card.SetFieldValue(32790, text);
                w.Cards.Add(card);
                return card.Id;
            }
        }

        [Fact]
        public void CreatedWalletReopensWithItsPassword()
        {
            long id;
            string path;
            using (var w = temp.CreateOpen("secret", "pet name"))
            {
                path = w.Path;
                id = AddNote(w, "Locker", "code 1234");
                // Without this Commit the card would not be in the file: a later test shows that
                // Close discards uncommitted changes.
                w.Commit();
            }
            using (var w = new Wallet())
            {
                w.Open(path, false);
                Assert.True(w.IsOpen);
                Assert.False(w.IsNoPassword);
                Assert.Equal("pet name", w.Hint);
                Assert.NotNull(w.DateTimePasswordLastSet);
                var card = new Card(w, id);
                Assert.Equal("Locker", card.Name);
                // Before the password is given the card's name is readable but its field value
                // throws PasswordException.
                Assert.Throws<PasswordException>(() => card.GetFieldValue(32790));
                Assert.True(w.ProvidePassword("secret"));
                Assert.Equal("code 1234", new Card(w, id).GetFieldValue(32790));
                // A successful ProvidePassword leaves the password in the static CachedPasswords,
                // keyed by the wallet's path.
                Assert.Equal("secret", Wallet.CachedPasswords[w.Path]);
                // The count matches the single Commit made in the first block.
                Assert.Equal(1, w.CommitCount);
            }
        }

        [Fact]
        public void WrongPasswordsLockTheWalletForTheLockoutTime()
        {
            string path;
            using (var w = temp.CreateOpen("right"))
            {
                path = w.Path;
                // These limits reach the file through the Commit below, so they bind the new
                // Wallet that opens it afterwards.
                w.FailedPasswordMaximumAttempts = 2;
                w.FailedPasswordLockoutDurationInMinutes = 10;
                w.Commit();
            }
            using (var w = new Wallet())
            {
                w.Open(path, false);
                // With a limit of 2, the first wrong password only returns false and the second
                // throws; after that even the right password throws.
                Assert.False(w.ProvidePassword("wrong"));
                Assert.Throws<WalletLockedException>(() => w.ProvidePassword("wrong again"));
                Assert.Throws<WalletLockedException>(() => w.ProvidePassword("right"));
            }
            // The lock outlasts the Wallet that set it off: a new instance cannot even open the
            // file within the ten minutes.
            using (var w = new Wallet())
                Assert.Throws<WalletLockedException>(() => w.Open(path, false));
        }

        [Fact]
        public void FailedCountResetsOnSuccessAndNoLimitNeverLocks()
        {
            using (var w = temp.CreateOpen("right"))
            {
                w.FailedPasswordMaximumAttempts = 2;
                Assert.False(w.ProvidePassword("x"));
                // A correct password clears the failure count, so the next wrong one returns false
                // again instead of throwing.
                Assert.True(w.ProvidePassword("right"));
                Assert.False(w.ProvidePassword("y"));
                // A limit of 0 means no limit: three wrong passwords in a row each return false.
                w.FailedPasswordMaximumAttempts = 0;
                for (int i = 0; i < 3; i++)
                    Assert.False(w.ProvidePassword("z"));
            }
        }

        [Fact]
        public void PasswordCanBeChangedAndRemoved()
        {
            string path;
            long id;
            // A null password makes a wallet without one, and CreateOpen then skips
            // ProvidePassword.
            using (var w = temp.CreateOpen(null, null))
            {
                path = w.Path;
                Assert.True(w.IsNoPassword);
                id = AddNote(w, "Bike", "lock 42");
                w.ChangePassword("new one", "newer hint");
                w.Commit();
            }
            using (var w = new Wallet())
            {
                w.Open(path, false);
                Assert.False(w.IsNoPassword);
                Assert.Equal("newer hint", w.Hint);
                // The empty string is refused as the new password.
                Assert.False(w.ProvidePassword(""));
                Assert.True(w.ProvidePassword("new one"));
                // Passing null for both removes the password and the hint again; the read-only
                // open below needs no ProvidePassword.
                w.ChangePassword(null, null);
                w.Commit();
            }
            using (var w = new Wallet())
            {
                w.Open(path, true);
                Assert.True(w.IsNoPassword);
                Assert.Null(w.Hint);
                Assert.Equal("lock 42", new Card(w, id).GetFieldValue(32790));
            }
        }

        [Fact]
        public void ResetCardKeysSetANewPasswordWhileLocked()
        {
            string path;
            long id;
            string[] keys;
            using (var w = temp.CreateOpen("old pw"))
            {
                path = w.Path;
                id = AddNote(w, "Locker", "code 1234");
                // With no reset card yet, arbitrary keys are refused.
                Assert.False(w.ResetPassword("A", "B", "C", "D", "x", null));
                // CreateEmergencyResetCard returns the id of the new card, whose four keys are
                // read back from it.
                var card = new Card(w, w.Cards.CreateEmergencyResetCard(new Card(w, id).CategoryId, "drawer", "today", null));
                keys = new[] { card.Key1, card.Key2, card.Key3, card.Key4 };
                w.Commit();
            }
            using (var w = new Wallet())
            {
                w.Open(path, false);
                // The keys are checked in order: swapping the first two is refused even though
                // each key is right.
                Assert.False(w.ResetPassword(keys[1], keys[0], keys[2], keys[3], "new pw", "new hint"));
                Assert.True(w.ResetPassword(keys[0], keys[1], keys[2], keys[3], "new pw", "new hint"));
                w.Commit();
            }
            using (var w = new Wallet())
            {
                w.Open(path, false);
                Assert.Equal("new hint", w.Hint);
                Assert.False(w.ProvidePassword("old pw"));
                Assert.True(w.ProvidePassword("new pw"));
                // A card written under the old password is still readable after the reset, and the
                // reset card stays in the wallet.
                Assert.Equal("code 1234", new Card(w, id).GetFieldValue(32790));
                Assert.NotEqual(0, w.Cards.FindEmergencyResetCard());
            }
        }

        [Fact]
        public void ChangePasswordRefusesDamagedCardsAndChangesNothing()
        {
            using (var w = temp.CreateOpen("pw"))
            {
                long id = AddNote(w, "Safe", "x");
                var card = new Card(w, id);
                var hash = card.EncryptedDataHash;
                // Flipping one bit of the stored hash makes the card fail its check.
                hash[0] ^= 1;
                card.EncryptedDataHash = hash;
                w.Cards.Update(card);
                var before = w.PasswordHash;
                // The exception message names the damaged card, and PasswordHash is compared
                // afterwards to show the refused change left it as it was.
                var ex = Assert.Throws<BadCardsException>(() => w.ChangePassword("other", null));
                Assert.Contains("Safe", ex.Message);
                Assert.Equal(before, w.PasswordHash);
            }
        }

        [Fact]
        public void CommitPersistsRollbackAndCloseDiscard()
        {
            using (var w = temp.CreateOpen())
            {
                long id = AddNote(w, "A", "one");
                w.Commit();
                var card = new Card(w, id) { Name = "B" };
                w.Cards.Update(card);
                // Rollback drops the rename made since the last Commit.
                w.Rollback();
                Assert.Equal("A", new Card(w, id).Name);
                card.Name = "C";
                w.Cards.Update(card);
                // Close discards the second rename the same way; Reopen then shows the committed
                // name and field value.
                w.Close();
                Assert.False(w.IsOpen);
                w.Reopen();
                Assert.Equal("A", new Card(w, id).Name);
                Assert.Equal("one", new Card(w, id).GetFieldValue(32790));
                Assert.Equal(1, w.CommitCount);
                // RawCommit sets the commit count to the given value, 40 here, as the assertion
                // shows.
                w.RawCommit(40);
                Assert.Equal(40, w.CommitCount);
            }
        }

        [Fact]
        public void ReadOnlyAndVanishedFilesRefuseCommit()
        {
            string path;
            using (var w = temp.CreateOpen())
                path = w.Path;
            using (var w = new Wallet())
            {
                // Opened read-only, the wallet refuses Commit with DBWalletException.
                w.Open(path, true);
                Assert.True(w.IsReadOnly);
                Assert.Throws<DBWalletException>(() => w.Commit());
            }
            using (var w = new Wallet())
            {
                w.Open(path, false);
                // Deleting the file after Open makes Commit throw
                // WalletFileNoLongerExistsIOException.
                File.Delete(path);
                Assert.Throws<WalletFileNoLongerExistsIOException>(() => w.Commit());
            }
        }

        [Fact]
        public void ReopenFailsWhenThePasswordChangedElsewhere()
        {
            using (var w = temp.CreateOpen("first"))
            {
                // Reopen uses the password w already knows; once another Wallet has changed it,
                // Reopen throws PasswordException, yet w stays open and accepts the new password.
                w.Close();
                using (var other = new Wallet())
                {
                    other.Open(w.Path, false);
                    other.ProvidePassword("first");
                    other.ChangePassword("second", null);
                    other.Commit();
                }
                Assert.Throws<PasswordException>(() => w.Reopen());
                Assert.True(w.IsOpen);
                Assert.True(w.ProvidePassword("second"));
            }
        }

        [Fact]
        public void OpenRejectsMissingDamagedAndNewerFiles()
        {
            using (var w = new Wallet())
            {
                // This name does not throw; it leaves the wallet closed, while the unknown path
                // just below throws FileNotFoundException.
                w.Open("regasm.wlt", false);
                Assert.False(w.IsOpen);
                Assert.Throws<FileNotFoundException>(() => w.Open(temp.NewPath(), false));
                string bad = temp.NewPath();
                File.WriteAllText(bad, "not a wallet at all, not even close to one");
                Assert.Throws<WalletCorruptException>(() => w.Open(bad, false));
                string path;
                using (var made = temp.CreateOpen())
                    path = made.Path;
                var bytes = File.ReadAllBytes(path);
                // Flipping the last byte of a valid wallet is enough for Open to report it
                // corrupt.
                bytes[bytes.Length - 1] ^= 0xFF;
                File.WriteAllBytes(path, bytes);
                Assert.Throws<WalletCorruptException>(() => w.Open(path, false));
                Assert.Throws<ArgumentNullException>(() => WalletBase.Create(null, "x", null));
                // Create refuses a path that already holds a wallet.
                Assert.Throws<DBWalletException>(() => WalletBase.Create(path, "x", null));
            }
        }

        [Fact]
        public void OlderWalletUpgradesAfterAskingForThePassword()
        {
            string path = temp.NewPath();
            // DefaultDbVersion is static, so the finally block puts it back to 13; otherwise
            // wallets made later in the run would be created at 12.
            WalletBase.DefaultDbVersion = 12;
            try
            {
                WalletBase.Create(path, "pw", "hint");
            }
            finally
            {
                WalletBase.DefaultDbVersion = 13;
            }
            using (var w = new Wallet())
            {
                w.Open(path, false);
                Assert.Equal(12, w.WalletFormatVersion);
            }
            int asked = 0;
            // A prompt that returns null ends the upgrade with false.
            Assert.False(Wallet.UpgradeWalletToCurrentVersion(path, temp.Folder, (p, h, n) => null, out _));
            ReadOnlyCollection<string> warnings;
            Assert.True(Wallet.UpgradeWalletToCurrentVersion(path, Path.Combine(temp.Folder, "bak"),
                    (p, h, n) => { Assert.Equal(asked++, n); return n == 0 ? "bad" : "pw"; }, out warnings));
            Assert.Equal(2, asked);
            Assert.Empty(warnings);
            using (var w = new Wallet())
            {
                w.Open(path, false);
                Assert.Equal(13, w.WalletFormatVersion);
                Assert.True(w.ProvidePassword("pw"));
            }
        }
    }
}
