/*
 * Test of copying a card to the clipboard and pasting it into another wallet (needs a display).
 */
using System.IO;
using DBWalletDotNet;
using Xunit;

namespace DBWalletDotNet.Tests
{
    /// <summary>
    /// xUnit builds one TempWallets for this class and disposes it after the last test, so both
    /// wallets made here live in its folder and are deleted with it.
    /// </summary>
    public class ClipboardTests : IClassFixture<TempWallets>
    {
        private readonly TempWallets temp;

        public ClipboardTests(TempWallets temp)
        {
            this.temp = temp;
        }

        [Fact]
        public void CopiedCardPastesIntoAnotherWallet()
        {
            string file = Path.Combine(temp.Folder, "pic.bin");
            // These three bytes are compared after the paste, so the embedded attachment must
            // travel with the card through the clipboard.
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            using (var from = temp.CreateOpen("one"))
            using (var to = temp.CreateOpen("two"))
            {
                var cat = new Category { Name = "A" };
                from.Categories.Add(cat);
                var card = new Card { Kind = CardKind.Password, Name = "Login", CategoryId = cat.Id };
                // The field value must come back from the second wallet, which was made with a
                // different password ("two" rather than "one").
                card.SetFieldValue(32791, "pw!");
                card.SetAttachedFile(file, FileAttachmentSlot.Icon, FileAttachmentKind.Embed);
                from.Cards.Add(card);
                new Card(from, card.Id).CopyToClipboard();
                Assert.Equal(DBWalletDotNet.Clipboard.ContainsKind.Card, DBWalletDotNet.Clipboard.Contains());

                var target = new Category { Name = "B" };
                to.Categories.Add(target);
                // The paste takes a category id from the receiving wallet; the assertion below
                // shows the card lands in "B", not in the category it had in the first wallet.
                long id = to.Cards.AddFromClipboard(target.Id);
                var pasted = new Card(to, id);
                Assert.Equal("Login", pasted.Name);
                Assert.Equal(target.Id, pasted.CategoryId);
                Assert.Equal("pw!", pasted.GetFieldValue(32791));
                Assert.Equal(new byte[] { 1, 2, 3 }, pasted.GetEmbeddedFileData(FileAttachmentSlot.Icon));
            }
        }
    }
}
