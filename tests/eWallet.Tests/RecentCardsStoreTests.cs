/*
 * Tests of the recently viewed cards list: newest first, no duplicates, removal, and the limit
 * (HOME points at a temporary folder, see eWallet.Tests.runsettings).
 */
using System.Linq;
using App.History;
using Microsoft.Win32;
using Xunit;

namespace eWallet.Tests
{
    /// <summary>
    /// Shares the "Registry" collection with the form tests, so the two classes never run side by
    /// side.
    /// </summary>
    [Collection("Registry")]
    public class RecentCardsStoreTests
    {
        /// <summary>
        /// A Windows-style and a Unix-style path; both are stored as given.
        /// </summary>
        private const string WalletA = @"C:\Wallets\Home.wlt";
        private const string WalletB = "/home/user/Work.wlt";

        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with no stored list;
        /// passing false means a missing value is no error.
        /// </summary>
        public RecentCardsStoreTests()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Calterio Software\eWallet"))
            {
                key.DeleteValue("RecentCards", false);
            }
        }

        private static string[] Cards()
        {
            // Each entry reads "path:id".
            return RecentCardsStore.GetRecentCards().Cast<string>().ToArray();
        }

        [Fact]
        public void CardsAreKeptNewestFirstWithoutDuplicates()
        {
            Assert.Empty(Cards());

            RecentCardsStore.AddRecentCard(WalletA, 1);
            RecentCardsStore.AddRecentCard(WalletB, 2);
            RecentCardsStore.AddRecentCard(WalletA, 3);
            // Re-adding moves a card to the front: A:1, then B:2 A:1, then A:3 B:2 A:1, then A:1
            // A:3 B:2; the empty path is ignored.
            RecentCardsStore.AddRecentCard(WalletA, 1);
            RecentCardsStore.AddRecentCard(string.Empty, 9);

            Assert.Equal(new[] { WalletA + ":1", WalletA + ":3", WalletB + ":2" }, Cards());
        }

        [Fact]
        public void CardsAreRemovedAndTheOldestDropOff()
        {
            for (long id = 1; id <= 25; id++)
            {
                RecentCardsStore.AddRecentCard(WalletA, id);
            }

            string[] cards = Cards();
            // Only 20 are kept: ids 25 down to 6, and ids 1 to 5 drop off.
            Assert.Equal(20, cards.Length);
            Assert.Equal(WalletA + ":25", cards[0]);
            Assert.Equal(WalletA + ":6", cards[19]);

            // Paths compare without regard to case; unknown cards change nothing.
            RecentCardsStore.RemoveRecentCard(WalletA.ToUpperInvariant(), 25);
            // Card 1 has already dropped off and B:24 never existed, so these two calls change
            // nothing.
            RecentCardsStore.RemoveRecentCard(WalletA, 1);
            RecentCardsStore.RemoveRecentCard(WalletB, 24);

            cards = Cards();
            // Only A:25 was removed, so 19 remain, with A:24 first.
            Assert.Equal(19, cards.Length);
            Assert.Equal(WalletA + ":24", cards[0]);
        }
    }
}
