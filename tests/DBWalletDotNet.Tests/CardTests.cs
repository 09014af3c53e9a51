/*
 * Tests of categories, cards and their fields, attachments, shortcuts, search, the emergency reset
 * card, templates, capacity limits and the converter's raw path of the wallet engine.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DBWalletDotNet;
using Xunit;

namespace DBWalletDotNet.Tests
{
    public class CardTests : IClassFixture<TempWallets>
    {
        private readonly TempWallets temp;

        public CardTests(TempWallets temp)
        {
            this.temp = temp;
        }

        private static long NewCategory(Wallet w, string name, long parent = 0)
        {
            var c = new Category { Name = name, ParentId = parent };
            w.Categories.Add(c);
            return c.Id;
        }

        [Fact]
        public void CategoryTreeAddsRenamesMovesAndDeletes()
        {
            using (var w = temp.CreateOpen())
            {
                long home = NewCategory(w, "Home");
                long bank = NewCategory(w, "Bank", home);
                long work = NewCategory(w, "Work");
                // Only the two top-level categories come back, in the order they were added. Bank
                // was made under Home, so it is not a child of 0; that makes 0 the top level.
                Assert.Equal(new long[] { home, work }, (long[])w.Categories.GetChildCategoryIds(0));
                // The lookup by "bank" finds the category named "Bank", so name lookup ignores
                // case.
                Assert.Equal(bank, w.Categories.IdFromName("bank"));

                // Category(w, id) loads the stored category. The new name, icon and card kind are
                // only stored once Update is called.
                var cat = new Category(w, bank) { Name = "Banks", StandardIcon = StandardIcon.Money, DefaultCardKind = CardKind.Bank };
                w.Categories.Update(cat);
                // The category is loaded again so the asserts read what Update stored. Choosing
                // CardKind.Bank is expected to give the default template name "Bank Account".
                cat = new Category(w, bank);
                Assert.Equal("Banks", cat.Name);
                Assert.Equal("Bank Account", cat.DefaultCardTemplate);
                Assert.Same(w.Categories, cat.Owner);

                // Moving Home under Bank would put Home inside its own child, so Update must
                // refuse it with DBWalletException.
                var moved = new Category(w, home) { ParentId = bank };
                Assert.Throws<DBWalletException>(() => w.Categories.Update(moved));
                // The length check runs in the Name setter, before the category reaches any
                // wallet: 256 characters are refused.
                Assert.Throws<CategoryNameTooLongArgumentException>(() => new Category { Name = new string('x', 256) });

                // The shortcut sits in Work, outside the Home branch, but points at a card inside
                // it. Removing Home then shows what happens to shortcuts whose source goes away.
                long card = AddCard(w, bank, CardKind.Password, "Mail");
                long shortcut = AddShortcut(w, work, card);
                // Remove returns the id of everything it deleted: Home, Bank below it, the card in
                // Bank, and the shortcut in Work. The order is not fixed, so both lists are sorted
                // before comparing.
                var removed = w.Categories.Remove(home);
                Assert.Equal(new[] { home, bank, card, shortcut }.OrderBy(x => x), removed.OrderBy(x => x));
                Assert.Empty(w.Cards.AllCards);
                // A removed category can no longer be loaded: the constructor throws
                // KeyNotFoundException.
                Assert.Throws<KeyNotFoundException>(() => new Category(w, home));
            }
        }

        /// <summary>
        /// The card is disposable, so its Id, set by Add, is read inside the using block before
        /// disposal.
        /// </summary>
        private static long AddCard(Wallet w, long category, CardKind kind, string name)
        {
            using (var card = new Card { Kind = kind, Name = name, CategoryId = category })
            {
                w.Cards.Add(card);
                return card.Id;
            }
        }

        private static long AddShortcut(Wallet w, long category, long source)
        {
            // A card built with the true argument and ShortcutSourceCardId is how this helper
            // makes a shortcut to the card with id source.
            using (var s = new Card(true) { Name = "to " + source, CategoryId = category, ShortcutSourceCardId = source })
            {
                w.Cards.Add(s);
                return s.Id;
            }
        }

        [Fact]
        public void CardFieldsLabelsKindsAndLooksRoundTrip()
        {
            string path;
            long id;
            // The wallet has the password "pw". It is reopened further down with the same password
            // to show that every setting survives Commit.
            using (var w = temp.CreateOpen("pw"))
            {
                path = w.Path;
                long cat = NewCategory(w, "Web");
                using (var card = new Card { Kind = CardKind.Password, Name = "Forum", CategoryId = cat })
                {
                    // A new Password card already lists these five face fields before any value is
                    // set.
                    Assert.Equal(new[] { 32790, 32791, 32792, 32793, 32794 }, (int[])card.AllFaceFields);
                    card.SetFieldValue(32790, "me");
                    card.SetFieldValue(32791, "hunter2");
                    // Field 5 is not among the face fields. It is later read back as the only
                    // details field, marked as custom.
                    card.SetFieldValue(5, "extra");
                    card.SetFieldLabel(5, "Question");
                    card.SetFieldKind(5, FieldKind.Hidden);
                    // The value set on 32868 comes back through card.Notes.
                    card.SetFieldValue(32868, "some notes");
                    card.BackgroundColor = Color.FromArgb(255, 128, 0);
                    card.CornerShape = CornerShape.Edgy;
                    card.ViewKind = ViewKind.Grid;
                    card.CustomIcon = "unicode:X";
                    card.FontSize = -14;
                    w.Cards.Add(card);
                    id = card.Id;
                }
                // Commit writes the changes so that the second wallet opened on the same path sees
                // them.
                w.Commit();
            }
            using (var w = new Wallet())
            {
                w.Open(path, true);
                // The password is given before any field value is read from the reopened wallet.
                w.ProvidePassword("pw");
                var card = new Card(w, id);
                Assert.Equal("hunter2", card.GetFieldValue(32791));
                // Field 32791 reports the Password kind although SetFieldKind was never called for
                // it, so the card kind gives this field its kind.
                Assert.Equal(FieldKind.Password, card.GetFieldKind(32791));
                Assert.Equal(32791, card.FindFirstFieldWithKind(FieldKind.Password));
                Assert.Equal(new[] { 5 }, (int[])card.AllDetailsFields);
                Assert.True(card.IsCustomDetailField(5));
                Assert.False(card.IsDefaultFieldLabel(5));
                Assert.Equal("Question", card.GetFieldLabel(5));
                Assert.Equal(FieldKind.Hidden, card.GetFieldKind(5));
                Assert.Equal("some notes", card.Notes);
                // ValuedFields lists only the fields that got a value: the face fields set, then
                // field 5, then 32868.
                Assert.Equal(new[] { 32790, 32791, 5, 32868 }, (int[])card.ValuedFields);
                Assert.Equal(Color.FromArgb(255, 128, 0).ToArgb(), card.BackgroundColor.Value.ToArgb());
                Assert.Equal(CornerShape.Square, card.CornerShape);
                // Setting CustomIcon makes IconKind CustomIcon, while StandardIcon still reports
                // Passwords for this card.
                Assert.Equal(IconKind.CustomIcon, card.IconKind);
                Assert.Equal(StandardIcon.Passwords, card.StandardIcon);
                Assert.Equal((short)-14, card.FontSize);
                // The card's only ancestor is its own category, which is a top-level one.
                Assert.Equal(new[] { card.CategoryId }, card.AncestorCategories);
                // A null label drops the custom label, so field 5 reports its default label again.
                card.SetFieldLabel(5, null);
                Assert.True(card.IsDefaultFieldLabel(5));
                // 32001 characters is one over the 32000 that SpaceLimitsAreEnforced stores per
                // field without error, so the setter itself refuses it.
                Assert.Throws<FieldTooLongArgumentException>(() => card.SetFieldValue(32790, new string('a', 32001)));
            }
        }

        [Fact]
        public void ShortcutsSearchNamesAndOrphans()
        {
            using (var w = temp.CreateOpen())
            {
                long cat = NewCategory(w, "Main");
                long card = AddCard(w, cat, CardKind.Bank, "Savings");
                using (var c = new Card(w, card))
                {
                    c.SetFieldValue(32792, "ACC-991");
                    w.Cards.Update(c);
                }
                long s1 = AddShortcut(w, cat, card);
                Assert.Equal(new[] { s1 }, w.Cards.GetAllShortcutsWithSourceCardId(card));
                // The search text "acc-9" finds the card through the field value "ACC-991", so
                // search matches part of a value and ignores case.
                Assert.Equal(new[] { card }, w.Cards.Search("acc-9"));
                Assert.Equal(card, w.Cards.IdFromName(cat, "savings"));
                // The probe card is never added. EnsureUniqueName sees "Savings" already taken in
                // that category and proposes "Savings (2)".
                Assert.Equal("Savings (2)", w.Cards.EnsureUniqueName(new Card { Name = "Savings", CategoryId = cat }));
                // A shortcut whose source id names no card is refused when it is added.
                Assert.Throws<DBWalletException>(() => AddShortcut(w, cat, 9999));

                // With false, shortcuts pointing at the card are kept: s1 survives its source.
                w.Cards.Remove(card, false);
                Assert.True(w.Cards.Contains(s1));
                long again = AddCard(w, cat, CardKind.Bank, "Other");
                AddShortcut(w, cat, again);
                // With true, the shortcut just made to "again" goes as well, so only s1 remains.
                w.Cards.Remove(again, true);
                Assert.Equal(new[] { s1 }, w.Cards.AllCards);

                var orphan = new Card { Kind = CardKind.Notes, Name = "Lost", CategoryId = 777 };
                // RawAdd stores the card under the given id 500. It skips the category check that
                // Add makes, since category 777 does not exist.
                w.Cards.RawAdd(orphan, 500);
                // The orphan card loads, but reading its ancestors fails on the missing category.
                Assert.Throws<KeyNotFoundException>(() => new Card(w, 500).AncestorCategories);
                Assert.Throws<DBWalletException>(() => AddCard(w, 777, CardKind.Notes, "x"));
                // Ids given out later come after the highest raw id, so 500 cannot be handed out
                // again.
                Assert.True(NewCategory(w, "After") > 500);
            }
        }

        [Fact]
        public void AttachmentsEmbedLinkAndDelete()
        {
            string file = Path.Combine(temp.Folder, "logo.bin");
            File.WriteAllBytes(file, new byte[] { 9, 8, 7, 6 });
            string path;
            long id;
            using (var w = temp.CreateOpen("pw"))
            {
                path = w.Path;
                long cat = NewCategory(w, "Files");
                // The count of free embedding slots is taken before the card is added, for
                // comparison after the Add.
                int slots = w.NumberOfEmbeddedFileSlotsFree;
                using (var card = new Card { Kind = CardKind.FreeForm, Name = "Doc", CategoryId = cat })
                {
                    // Embedding stores the file's bytes in the wallet and uses one slot. A linked
                    // file stores only a path and uses none, so the count drops by exactly one.
                    card.SetAttachedFile(file, FileAttachmentSlot.Image1, FileAttachmentKind.Embed);
                    card.SetAttachedFile(@"C:\store.pws", FileAttachmentSlot.PasswordStorePath, FileAttachmentKind.File);
                    w.Cards.Add(card);
                    id = card.Id;
                }
                Assert.Equal(slots - 1, w.NumberOfEmbeddedFileSlotsFree);
                w.Commit();
            }
            using (var w = new Wallet())
            {
                w.Open(path, false);
                var card = new Card(w, id);
                // The slot written as Image1 is read here as TrunkImage and later as Icon; the one
                // written as PasswordStorePath is read as Primary. The asserts only hold if each
                // pair names the same slot.
                Assert.Equal(FileAttachmentKind.EmbeddedFile, card.GetAttachedFileType(FileAttachmentSlot.TrunkImage));
                Assert.Equal(FileAttachmentKind.LinkedFile, card.GetAttachedFileType(FileAttachmentSlot.Primary));
                Assert.Equal(@"C:\store.pws", card.GetAttachedPath(FileAttachmentSlot.Primary));
                // Without ProvidePassword the embedded bytes can't be read, and PasswordException
                // is thrown.
                Assert.Throws<PasswordException>(() => card.GetEmbeddedFileData(FileAttachmentSlot.Icon));
                w.ProvidePassword("pw");
                Assert.Equal(new byte[] { 9, 8, 7, 6 }, card.GetEmbeddedFileData(FileAttachmentSlot.Icon));
                // Asking for embedded data from a slot that holds a linked path is an error.
                Assert.Throws<DBWalletException>(() => card.GetEmbeddedFileData(FileAttachmentSlot.Primary));
                card.DeleteAttachedFile(FileAttachmentSlot.Icon);
                w.Cards.Update(card);
                // After the delete is stored with Update, a freshly loaded card has no embedded
                // data in that slot.
                Assert.Null(new Card(w, id).GetEmbeddedFileData(FileAttachmentSlot.Icon));
            }
        }

        [Fact]
        public void SpaceLimitsAreEnforced()
        {
            using (var w = temp.CreateOpen())
            {
                long cat = NewCategory(w, "Big");
                int free = w.NumberOfBytesFree;
                using (var card = new Card { Kind = CardKind.Notes, Name = "Huge", CategoryId = cat })
                {
                    // Each of the nine values stays within the per-field limit, but together they
                    // are more than a card may hold. So Add fails with CardOutOfSpaceException and
                    // nothing is stored.
                    for (int i = 1; i <= 9; i++)
                        card.SetFieldValue(i, new string('z', 32000));
                    Assert.Throws<CardOutOfSpaceException>(() => w.Cards.Add(card));
                }
                Assert.Empty(w.Cards.AllCards);
                AddCard(w, cat, CardKind.Notes, "Small");
                // Even a small empty card uses some of the wallet's free bytes.
                Assert.True(w.NumberOfBytesFree < free);
            }
        }

        [Fact]
        public void EmergencyResetCardIsFoundWhileLocked()
        {
            string path;
            long id;
            using (var w = temp.CreateOpen("pw"))
            {
                path = w.Path;
                long cat = NewCategory(w, "Safe");
                long plain = AddCard(w, cat, CardKind.Notes, "n");
                id = w.Cards.CreateEmergencyResetCard(cat, "desk drawer", "today", "keep it");
                var card = new Card(w, id);
                Assert.True(card.IsEmergencyResetCard);
                Assert.Equal(ViewKind.Cloud, card.ViewKind);
                // The reset card carries keys of length 8, and Key1 differs from Key4.
                Assert.Equal(8, card.Key1.Length);
                Assert.NotEqual(card.Key1, card.Key4);
                Assert.Equal("desk drawer", card.PaperCopySafeLocation);
                // An ordinary card has no Key1.
                Assert.Null(new Card(w, plain).Key1);
                w.Commit();
            }
            using (var w = new Wallet())
            {
                // Opened without a password, the wallet can still find the reset card;
                // ProvidePassword then returns true for the right password.
                w.Open(path, false);
                Assert.Equal(id, w.Cards.FindEmergencyResetCard());
                Assert.True(w.ProvidePassword("pw"));
            }
        }

        [Fact]
        public void TemplatesCreateListMakeCardsAndSaveNewOnes()
        {
            // The last argument decides, for each reason, whether the template wallet may be
            // deleted; here it always agrees.
            using (var t = new Templates(temp.Folder, (p, h, n) => null, r => true))
            {
                t.Create();
                Assert.True(Templates.IsTemplateWallet(Templates.Path));
                var items = t.GetListItems();
                // A freshly created template wallet lists 32 templates, one of them of the Bank
                // kind.
                Assert.Equal(32, items.Count);
                var bank = items.Single(i => i.CardKind == CardKind.Bank);
                using (var w = temp.CreateOpen())
                {
                    long cat = NewCategory(w, "Mine");
                    var card = t.NewCard(bank.Id);
                    Assert.Equal(bank.Name, card.TemplateName);
                    card.Name = "My bank";
                    card.CategoryId = cat;
                    card.SetFieldValue(32792, "123");
                    card.SetFieldLabel(32792, "Account");
                    w.Cards.Add(card);

                    Assert.False(t.DoesNameExist("Custom Bank"));
                    // The stored card becomes a new template named "Custom Bank". The name check
                    // ignores case.
                    t.Add(new Card(w, card.Id), "Custom Bank");
                    Assert.True(t.DoesNameExist("custom bank"));
                    var made = t.NewCard(t.GetListItems().Single(i => i.Name == "Custom Bank").Id);
                    // A card made from the new template keeps the field's label but not its value,
                    // which comes back as an empty string.
                    Assert.Equal("Account", made.GetFieldLabel(32792));
                    Assert.Equal(string.Empty, made.GetFieldValue(32792));
                }
            }
        }

        [Fact]
        public void DamagedTemplateWalletIsRecreatedOnlyWhenAllowed()
        {
            // The callback refuses every reason, so the damaged file is left as it is and listing
            // throws NoCardsInTemplateWalletException.
            using (var t = new Templates(temp.Folder, (p, h, n) => null, r => false))
            {
                t.Create();
                File.WriteAllText(Templates.Path, "garbage");
                Assert.Throws<NoCardsInTemplateWalletException>(() => t.GetListItems());
            }
            // Allowing deletion only for DeleteTemplateReason.InvalidFile is enough for the
            // damaged file to be replaced, and the 32 templates come back.
            using (var t = new Templates(temp.Folder, (p, h, n) => null, r => r == DeleteTemplateReason.InvalidFile))
                Assert.Equal(32, t.GetListItems().Count);
        }

        [Fact]
        public void RawCopyIntoWalletMadeFromHashKeepsCardsReadable()
        {
            string copyPath = temp.NewPath();
            using (var w = temp.CreateOpen("pw", "h"))
            {
                long cat = NewCategory(w, "Root");
                long a = AddCard(w, cat, CardKind.Notes, "Same");
                long b = AddCard(w, cat, CardKind.Notes, "Same");
                // Two cards with the same content get equal EncryptedDataHash values but different
                // EncryptedData bytes.
                Assert.Equal(new Card(w, a).EncryptedDataHash, new Card(w, b).EncryptedDataHash);
                Assert.NotEqual(new Card(w, a).EncryptedData, new Card(w, b).EncryptedData);
                using (var c = new Card(w, a))
                {
                    c.SetFieldValue(32790, "raw text");
                    w.Cards.Update(c);
                }

                // The copy is made from the password hash and hint rather than the password. That
                // is why the copied encrypted bytes can be read later with "pw".
                Wallet.CreateUsingHash(copyPath, w.PasswordHash, false, w.Hint, 1000);
                using (var copy = new Wallet())
                {
                    copy.Open(copyPath, false);
                    var rawCat = new Category { Name = "Root" };
                    // The raw category keeps the source's id, so the copied card's CategoryId
                    // still points at an existing category.
                    copy.Categories.RawAdd(rawCat, cat);
                    var source = new Card(w, a);
                    var card = new Card { CategoryId = cat, Name = source.Name, RawKind = source.RawKind };
                    // The encrypted bytes and their hash are copied unchanged; they are not
                    // decrypted and encrypted again.
                    card.EncryptedData = source.EncryptedData;
                    card.EncryptedDataHash = source.EncryptedDataHash;
                    copy.Cards.RawAdd(card, a);
                    // The linked path is set and stored with Update although the copy has had no
                    // password. It reads back after reopening.
                    card.SetAttachedFile("x.pws", FileAttachmentSlot.PasswordStorePath, FileAttachmentKind.File);
                    copy.Cards.Update(card);
                    // RawCommit sets the commit count to the given value, 7, which CommitCount
                    // reports after reopening.
                    copy.RawCommit(7);
                }
            }
            using (var copy = new Wallet())
            {
                copy.Open(copyPath, false);
                Assert.Equal(7, copy.CommitCount);
                Assert.Equal("h", copy.Hint);
                Assert.True(copy.ProvidePassword("pw"));
                var id = copy.Cards.AllCards.Single();
                Assert.Equal("raw text", new Card(copy, id).GetFieldValue(32790));
                Assert.Equal("x.pws", new Card(copy, id).GetAttachedPath(FileAttachmentSlot.PasswordStorePath));
            }
        }

        [Fact]
        public void DateFieldTextRoundTripsAndToleratesGarbage()
        {
            var day = new DateTime(2024, 2, 29);
            // Turning a date into field text and back gives the same DateTime. Text that is not a
            // date gives DateTime.MinValue instead of throwing.
            Assert.Equal(day, Card.DateFromFieldValue(Card.FieldValueFromDate(day)));
            Assert.Equal(DateTime.MinValue, Card.DateFromFieldValue("not a date"));
        }
    }
}
