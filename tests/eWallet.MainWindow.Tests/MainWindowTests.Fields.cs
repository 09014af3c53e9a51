/*
 * Tests of the field jobs of the main window: the kind and label of a field in the edit view, the
 * hidden fields of a card, copying a field value from the card's menu and the search box's
 * maintenance commands that report.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DBWalletDotNet;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Xunit;

namespace eWallet.MainWindow.Tests
{
    public partial class MainWindowTests
    {
        /// <summary>A copy of the named card of the category Bank.</summary>
        private static Card BankCard(Wallet wallet, string name)
        {
            // The card id is looked up from the category id and the card name together, so a name
            // only has to be unique within Bank; the returned Card is disposable, which is why
            // every caller wraps it in using.
            return new Card(wallet, wallet.Cards.IdFromName(wallet.Categories.IdFromName("Bank"), name));
        }

        /// <summary>
        /// Tries the Date kind on the field whose value is 4111, which must raise exactly one
        /// message, then sets the Pin kind and a new label; reopening the file checks the stored
        /// kind and label and that the value is still 4111.
        /// </summary>
        [Fact]
        public void EditFieldsChangesAFieldsKindAndLabelAndRefusesAKindItsValueDoesNotFit()
        {
            string path = StartOn("Kinds");
            Select("Visa");
            Click("buttonHomeEditCard");
            DataGridView grid = AllControls(window).OfType<CalterioDataView>().Single();
            // The row is found by its value cell, and setting CurrentCell picks the field that the
            // kind buttons then act on; Pump lets the selection handling run before the first
            // click.
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "4111").Cells[1];
            Pump();
            Click("buttonFieldTypeDate");
            // One message is expected for the refused Date kind, and the list is cleared so that
            // later checks do not count it.
            Assert.Single(messages);
            messages.Clear();
            Click("buttonFieldTypePin");
            Item<TextBoxItem>("textBoxFieldLabel").Text = "Holder";
            Click("buttonDoneEditing");
            AssertNoErrors();
            // The window is closed before the file is opened again, so the checks read what was
            // stored on disk rather than what the window still holds.
            window.Close();
            using (Wallet wallet = OpenWallet(path))
            using (Card card = BankCard(wallet, "Visa"))
            {
                // The first face field is taken to be the edited one, the field that held 4111.
                int field = card.AllFaceFields[0];
                Assert.Equal(FieldKind.Pin, card.GetFieldKind(field));
                Assert.Equal("Holder", card.GetFieldLabel(field));
                Assert.Equal("4111", card.GetFieldValue(field));
            }
        }

        /// <summary>
        /// Field 32795 gets a date and field 32796 is left unset, through the library alone, and
        /// the change is committed so the window finds the card when it starts.
        /// </summary>
        [Fact]
        public void EditingAnEmptyDateAfterAnotherDateLeavesItEmpty()
        {
            string path = MakeWallet("Dates");
            using (Wallet wallet = OpenWallet(path))
            using (Card card = new Card { Kind = CardKind.Cellphone, Name = "Phone", CategoryId = wallet.Categories.IdFromName("Bank") })
            {
                wallet.Cards.Add(card);
                card.SetFieldValue(32795, Card.FieldValueFromDate(new System.DateTime(2020, 5, 1)));
                wallet.Cards.Update(card);
                wallet.Commit();
            }
            AnswerPassword("pw");
            Start(path);
            Select("Phone");
            Click("buttonHomeEditCard");
            DataGridView grid = AllControls(window).OfType<CalterioDataView>().Single();
            foreach (string label in new[] { "Activation Date:", "Expiration Date:" })
            {
                // Each date row is put into edit mode and closed again with nothing typed, with
                // Pump between steps so the grid's edit events run; the check at the end requires
                // field 32796 to still hold the empty string.
                grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == label).Cells[1];
                grid.BeginEdit(false);
                Pump();
                grid.EndEdit();
                Pump();
            }
            Click("buttonDoneEditing");
            AssertNoErrors();
            window.Close();
            using (Wallet wallet = OpenWallet(path))
            using (Card card = BankCard(wallet, "Phone"))
                Assert.Equal("", card.GetFieldValue(32796));
        }

        /// <summary>
        /// The Hide and Show buttons act only on the selected card, so Visa must end with Hide and
        /// Amex with Show, each read back on its own from the reopened file.
        /// </summary>
        [Fact]
        public void HiddenFieldsAreShownOrHiddenForEachCard()
        {
            string path = StartOn("Hidden");
            Select("Visa");
            Click("buttonHideHiddenFields");
            Select("Amex");
            Click("buttonShowHiddenFields");
            AssertNoErrors();
            window.Close();
            using (Wallet wallet = OpenWallet(path))
            {
                using (Card card = BankCard(wallet, "Visa"))
                    Assert.Equal(ShowHide.Hide, card.HiddenFields);
                using (Card card = BankCard(wallet, "Amex"))
                    Assert.Equal(ShowHide.Show, card.HiddenFields);
            }
        }

        [Fact]
        public void TheCardsMenuCopiesAFieldValueToTheClipboard()
        {
            StartOn("Copy");
            // The clipboard is primed with other text, so the check at the end passes only if the
            // copy command wrote 4111.
            System.Windows.Forms.Clipboard.SetText("none");
            Select("Visa");
            // Only the visible card picture takes the clicks, and OnMouseClick is protected, so it
            // is reached through reflection.
            Control picture = AllControls(window).OfType<ReflectionImage>().Single(control => control.Visible);
            MethodInfo mouseClick = typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance);
            ButtonItem copy = Item<ButtonItem>("buttonCopyField");
            // Right-clicks across the card until the click falls on its first field.
            for (int y = 0; y < picture.Height && copy.Text != "Copy Name on Card"; y += 3)
            {
                // Steps of 6 across and 3 down keep the scan short; both loops stop as soon as the
                // menu item reads Copy Name on Card, which marks a right-click on that field.
                for (int x = 0; x < picture.Width && copy.Text != "Copy Name on Card"; x += 6)
                    mouseClick.Invoke(picture, new object[] { new MouseEventArgs(MouseButtons.Right, 1, x, y, 0) });
            }
            Click("buttonCopyField");
            // 4111 is that field's value, and it must have replaced the none set earlier.
            Assert.Equal("4111", System.Windows.Forms.Clipboard.GetText());
            AssertNoErrors();
        }

        /// <summary>
        /// Stores DoNotShow on one card and records the commit count before the window opens; three
        /// commands typed into the search box must then report free space, the commit count, and
        /// one of two cards updated.
        /// </summary>
        [Fact]
        public void SearchBoxCommandsReportSpaceAndCommitsAndFixHiddenFields()
        {
            string path = MakeWallet("Commands");
            int commits;
            using (Wallet wallet = OpenWallet(path))
            using (Card card = BankCard(wallet, "Visa"))
            {
                card.HiddenFields = ShowHide.DoNotShow;
                wallet.Cards.Update(card);
                wallet.Commit();
                // The count is read after Commit, so it includes this change; the fix command is
                // expected to add exactly one more.
                commits = wallet.CommitCount;
            }
            AnswerPassword("pw");
            Start(path);
            foreach (string command in new[] { "::spaceandsections", "::commitcount", "::fixhiddenfields" })
            {
                // Setting Text alone is enough to run a command; Pump lets its handling finish
                // before the next command replaces the text.
                Find<Control>(window, "searchTextBox").Text = command;
                Pump();
            }
            Assert.StartsWith("Free space: ", messages[0]);
            Assert.Equal("Commit Count: " + commits, messages[1]);
            // Messages 0 and 1 belong to the first two commands, while the fix report is taken as
            // the last entry.
            Assert.Equal("Updated 1 of 2 cards in wallet.", messages.Last());
            Assert.Empty(errors);
            window.Close();
            using (Wallet wallet = OpenWallet(path))
            using (Card card = BankCard(wallet, "Visa"))
            {
                // DoNotShow must have become Show, and that change must have cost exactly one
                // commit.
                Assert.Equal(ShowHide.Show, card.HiddenFields);
                Assert.Equal(commits + 1, wallet.CommitCount);
            }
        }
    }
}
