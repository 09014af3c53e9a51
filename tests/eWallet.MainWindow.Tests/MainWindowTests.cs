/*
 * Tests of the main window, driven as a user would (under Xvfb): ribbon items are found by name and
 * clicked, the tree is clicked, and the dialogs a click opens are answered from a timer that finds
 * the open form and fills in and presses its controls. What the window did is then read back from
 * the wallet file through the engine. HOME points at a temporary folder (see the .runsettings file).
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DBWalletDotNet;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Xunit;

namespace eWallet.MainWindow.Tests
{
    public partial class MainWindowTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own temporary folder under a new 32-digit Guid name; the
        /// constructor creates it and Dispose deletes it with everything inside.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "mwtests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Keys are the short type name of a form, from GetType().Name; assigning the same key
        /// again replaces the answer, so a test can change an answer partway through.
        /// </summary>
        private readonly Dictionary<string, Action<Form>> answers = new Dictionary<string, Action<Form>>();
        /// <summary>
        /// Forms already answered; the tick drops every form that is no longer visible, so a
        /// visible form is answered once and a form shown again is answered again.
        /// </summary>
        private readonly HashSet<Form> answered = new HashSet<Form>();
        /// <summary>
        /// Texts of the message boxes answered by default; AssertNoErrors requires this list to be
        /// empty, so a test that expects a message checks it and then clears it.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        private readonly List<Exception> errors = new List<Exception>();
        /// <summary>
        /// A System.Windows.Forms timer ticks on the UI thread whenever messages are pumped,
        /// including inside a modal dialog's own loop, so it can answer a dialog that ShowDialog is
        /// waiting on.
        /// </summary>
        private readonly Timer driver = new Timer { Interval = 50 };
        /// <summary>
        /// Stays null until Start or a test assigns it; Dispose closes it if it is still open.
        /// </summary>
        private MainForm window;

        /// <summary>
        /// xUnit makes a new instance for each test, so each test starts with empty answers,
        /// messages and errors; the handlers are attached before the timer starts.
        /// </summary>
        public MainWindowTests()
        {
            Directory.CreateDirectory(folder);
            driver.Tick += OnDriverTick;
            Application.ThreadException += OnThreadException;
            MessageBoxEx.DefaultStartPosition = FormStartPosition.CenterScreen;
            driver.Start();
        }

        /// <summary>
        /// xUnit calls this after each test; it closes a window the test left open, then stops the
        /// timer and detaches the static ThreadException handler so later instances do not feed
        /// this one's lists.
        /// </summary>
        public void Dispose()
        {
            if (window != null && !window.IsDisposed)
            {
                window.Close();
                window.Dispose();
            }
            driver.Stop();
            driver.Dispose();
            Application.ThreadException -= OnThreadException;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The exception is recorded instead of shown, so a failure in the window's code surfaces
        /// in AssertNoErrors.
        /// </summary>
        private void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            errors.Add(e.Exception);
        }

        /// <summary>Answers each newly shown dialog: by the answer set for its type, else a message box with Yes or OK.</summary>
        private void OnDriverTick(object sender, EventArgs e)
        {
            // A dialog shown again (a file dialog in a loop) is answered again.
            answered.RemoveWhere(form => !form.Visible);
            // ToArray takes a snapshot because answering can open or close forms, and changing
            // OpenForms during enumeration would throw InvalidOperationException.
            foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
            {
                // HashSet.Add returns false for a form already in the set, so one call both tests
                // and records it.
                if (open == window || !open.Visible || !answered.Add(open))
                    continue;
                string type = open.GetType().Name;
                // A test's own answer comes before the defaults, so a test can answer
                // MessageDialog itself, as the delete test does.
                if (answers.TryGetValue(type, out Action<Form> answer))
                    answer(open);
                else if (type == "MessageDialog")
                {
                    messages.Add(Find<Control>(open, "message").Text);
                    // Yes is pressed when the dialog has a Yes button, otherwise OK.
                    Find<Button>(open, open.Controls.Find("Yes", true).Any() ? "Yes" : "OK").PerformClick();
                }
                else if (open is ThreadExceptionDialog)
                {
                    // The dialog's caption is kept as the error before the dialog is closed.
                    errors.Add(new Exception(open.Text));
                    open.Close();
                }
            }
        }

        /// <summary>
        /// The search covers all descendants; Single throws when no control or more than one
        /// control has the name, and the cast throws when the type differs, so either case fails
        /// the test at once.
        /// </summary>
        private static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        private static void Enter(Control form, string name, string text)
        {
            Find<Control>(form, name).Text = text;
        }

        private static void Press(Control form, string name)
        {
            Find<Button>(form, name).PerformClick();
        }

        /// <summary>The items of every bar, menu and tab in the window, with their sub-items.</summary>
        private static IEnumerable<BaseItem> AllItems(Control control)
        {
            // The properties are looked up by reflection on any control type; a property that is
            // missing gives null through ?. and fails the is test, and that control is skipped.
            foreach (string property in new[] { "Items", "QuickToolbarItems", "Tabs" })
            {
                if (control.GetType().GetProperty(property)?.GetValue(control) is SubItemsCollection items)
                {
                    // Each top item is flattened depth-first, with the item before its sub-items.
                    foreach (BaseItem item in items.Cast<BaseItem>().SelectMany(WithSubItems))
                        yield return item;
                }
            }
            foreach (Control child in control.Controls)
            {
                foreach (BaseItem item in AllItems(child))
                    yield return item;
            }
        }

        /// <summary>
        /// Descendants come in pre-order, and the root control itself is left out.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(AllControls(child)));
        }

        private static IEnumerable<BaseItem> WithSubItems(BaseItem item)
        {
            return new[] { item }.Concat(item.SubItems.Cast<BaseItem>().SelectMany(WithSubItems));
        }

        /// <summary>
        /// The whole tree is walked again on each call, so items made after a style change are
        /// found; First throws when no item has the name and takes the earliest in walk order when
        /// several share it.
        /// </summary>
        private T Item<T>(string name) where T : BaseItem
        {
            return AllItems(window).OfType<T>().First(item => item.Name == name);
        }

        /// <summary>Clicks a ribbon or menu item, which must be enabled, as the user would.</summary>
        private void Click(string name)
        {
            BaseItem item = Item<BaseItem>(name);
            // A disabled item fails the test by name and is not clicked.
            Assert.True(item.Enabled, name + " is disabled");
            // When the handler shows a modal dialog, RaiseClick returns only after that dialog
            // closes, because the driver timer answers it inside the dialog's loop.
            item.RaiseClick();
            Pump();
        }

        private static void Pump()
        {
            // Five rounds let messages that were posted while earlier ones were handled run too,
            // such as BeginInvoke calls; each round only processes what is already queued and does
            // not wait.
            for (int i = 0; i < 5; i++)
                Application.DoEvents();
        }

        private AdvTree Tree
        {
            // The tree is looked up again on each access, so it follows the window that the latest
            // Start made.
            get { return Find<AdvTree>(window, "cardTree2"); }
        }

        private static IEnumerable<Node> AllNodes(NodeCollection nodes)
        {
            return nodes.Cast<Node>().SelectMany(node => new[] { node }.Concat(AllNodes(node.Nodes)));
        }

        /// <summary>Selects the tree node with the given text, expanding its parents, as a click would.</summary>
        private void Select(string text)
        {
            // Every node is expanded from a snapshot first, and the tree is walked again
            // afterwards; First throws when no node has the text.
            foreach (Node node in AllNodes(Tree.Nodes).ToArray())
                node.Expand();
            Tree.SelectNode(AllNodes(Tree.Nodes).First(node => node.Text == text), eTreeAction.Mouse);
            Pump();
        }

        private static ApplicationSettingsBase Settings
        {
            // This is the program's own Default settings object, so changes reach a window started
            // afterwards; they are kept on disk only when Save is called.
            get { return (ApplicationSettingsBase)typeof(MainForm).Assembly.GetType("eWallet.Properties.Settings").GetProperty("Default").GetValue(null); }
        }

        /// <summary>Opens the main window as the program does, with the given command line.</summary>
        private void Start(params string[] args)
        {
            // Null is passed as the single-instance object, unlike the start in the sync hand-over
            // test.
            window = new MainForm(args, new CustomExceptionHandler(), null);
            // As Program.RunApplication does before Application.Run.
            typeof(MainForm).Assembly.GetType("App.Licensing.Program").GetField("MainWindow").SetValue(null, window);
            window.Show();
            // Pump lets the messages that follow showing run, after any start-up dialogs have been
            // answered.
            Pump();
        }

        private void AnswerPassword(string password)
        {
            answers["EnterPasswordForm"] = form =>
            {
                Enter(form, "textBoxPassword", password);
                Press(form, "buttonOK");
            };
        }

        /// <summary>Makes a wallet with the category Bank and the cards Visa and Amex through the engine; returns its path.</summary>
        private string MakeWallet(string name)
        {
            string path = Path.Combine(folder, name + ".wlt");
            // The password is always "pw", and OpenWallet asserts that it works.
            WalletBase.Create(path, "pw", "hint");
            using (Wallet wallet = OpenWallet(path))
            {
                Category category = new Category { Name = "Bank", DefaultCardKind = CardKind.CreditCard };
                wallet.Categories.Add(category);
                foreach (string cardName in new[] { "Visa", "Amex" })
                {
                    using (Card card = new Card { Kind = CardKind.CreditCard, Name = cardName, CategoryId = category.Id })
                    {
                        // The card is added before its field is set, and Update writes the value;
                        // "4111" is the Visa value that the edit and export tests look for.
                        wallet.Cards.Add(card);
                        card.SetFieldValue(card.AllFaceFields[0], cardName == "Visa" ? "4111" : "3400");
                        wallet.Cards.Update(card);
                    }
                }
                // One Commit stores the category and both cards.
                wallet.Commit();
            }
            return path;
        }

        private static Wallet OpenWallet(string path)
        {
            Wallet wallet = new Wallet();
            // The caller owns the opened wallet and must dispose it.
            wallet.Open(path, false);
            Assert.True(wallet.ProvidePassword("pw"));
            return wallet;
        }

        /// <summary>Closes the window (which closes the wallet) and gives the names of the wallet's cards.</summary>
        private string[] CardNames(string path)
        {
            // Closing first lets the window give up the wallet file; window must already be set,
            // so CardNames works only after a start.
            window.Close();
            Pump();
            using (Wallet wallet = OpenWallet(path))
            {
                // The names are sorted, so callers compare against alphabetical arrays.
                return wallet.Cards.AllCards.Select(id => new Card(wallet, id).Name).OrderBy(n => n).ToArray();
            }
        }

        /// <summary>Starts the window on a wallet made by MakeWallet and unlocks it.</summary>
        private string StartOn(string name)
        {
            string path = MakeWallet(name);
            AnswerPassword("pw");
            Start(path);
            // Either the card or its category counts as a sign that the wallet opened and shows
            // its contents.
            Assert.Contains(AllNodes(Tree.Nodes), node => node.Text == "Visa" || node.Text == "Bank");
            return path;
        }

        private void AssertNoErrors()
        {
            // An unexpected message box fails the test just like an exception does.
            Assert.Empty(errors);
            Assert.Empty(messages);
        }

        /// <summary>Answers a wallet wizard (the welcome wizard or the new-wallet wizard) with a wallet in the test folder.</summary>
        private void AnswerWizard(string type, string name)
        {
            // The new wallet ends up at the folder plus the name plus ".wlt", which the wizard
            // tests read back.
            answers[type] = form =>
            {
                Enter(form, "textBoxName", name);
                Enter(form, "textBoxFolder", folder);
                Enter(form, "textBoxPassword", "pw");
                Enter(form, "textBoxConfirm", "pw");
                Press(form, "buttonOK");
            };
        }

        private void AnswerName(string type, string name)
        {
            answers[type] = form =>
            {
                Enter(form, "textBoxName", name);
                Press(form, "buttonOK");
            };
        }

        [Fact]
        public void FirstStartCreatesAndOpensTheWalletOfTheWelcomeWizard()
        {
            Settings["DatabaseFile"] = string.Empty;
            AnswerWizard("WelcomeWizardForm", "First");
            AnswerPassword("pw");
            // Cancelling the first-card dialog leaves the new wallet with no cards, which the last
            // assertion checks.
            answers["NewCardDialog"] = form => Press(form, "buttonCancel");
            Start();
            string path = Path.Combine(folder, "First.wlt");
            Assert.Equal("First", Tree.Nodes[0].Text);
            // After the first start, the stored path points at the new wallet.
            Assert.Equal(path, Settings["DatabaseFile"]);
            AssertNoErrors();
            Assert.Empty(CardNames(path));
        }

        [Fact]
        public void NewWalletFromTheMenuIsCreatedAndOpened()
        {
            StartOn("Old");
            AnswerWizard("NewWalletWizardForm", "Second");
            Click("appButtonNew");
            Assert.Equal("Second", Tree.Nodes[0].Text);
            AssertNoErrors();
            Assert.Empty(CardNames(Path.Combine(folder, "Second.wlt")));
        }

        [Fact]
        public void NewCategoryAndNewCardGoIntoTheTreeAndTheWallet()
        {
            string path = StartOn("Add");
            // The wallet's root node is selected before the category is added, and the new
            // category before the card is added.
            Select("Add");
            AnswerName("NewCategoryDialog", "Mail");
            Click("buttonHomeNewCategory");
            Select("Mail");
            AnswerName("NewCardDialog", "Inbox");
            Click("buttonHomeNewCard");
            Select("Inbox");
            AssertNoErrors();
            Assert.Equal("Inbox", Find<ExpandablePanel>(window, "expandablePanel").TitleText);
            Assert.Equal(new[] { "Amex", "Inbox", "Visa" }, CardNames(path));
        }

        [Fact]
        public void EditCardSavesAChangedFieldValue()
        {
            string path = StartOn("Edit");
            Select("Visa");
            Click("buttonHomeEditCard");
            // There is exactly one CalterioDataView; its row whose column 1 holds "4111" is the
            // face field set by MakeWallet.
            DataGridView grid = AllControls(window).OfType<CalterioDataView>().Single();
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "4111");
            grid.CurrentCell = row.Cells[1];
            // BeginEdit runs only when the cell is not already in edit mode; the assertion fails
            // if neither holds.
            Assert.True(grid.IsCurrentCellInEditMode || grid.BeginEdit(true));
            grid.EditingControl.Text = "5500";
            // EndEdit commits the editing control's text to the cell before Done Editing saves.
            Assert.True(grid.EndEdit());
            Click("buttonDoneEditing");
            AssertNoErrors();
            window.Close();
            Pump();
            using (Wallet wallet = OpenWallet(path))
            using (Card card = new Card(wallet, wallet.Cards.IdFromName(wallet.Categories.IdFromName("Bank"), "Visa")))
            {
                Assert.Equal("5500", card.GetFieldValue(card.AllFaceFields[0]));
            }
        }

        [Fact]
        public void RenameCardInTheRibbonRenamesItAndRefusesANameTakenInItsCategory()
        {
            string path = StartOn("Rename");
            Select("Visa");
            // A name already used in the category is refused with exactly one message, which the
            // default answer confirms and the test then clears.
            Item<TextBoxItem>("textBoxCardName").Text = "Amex";
            Assert.Single(messages);
            messages.Clear();
            Item<TextBoxItem>("textBoxCardName").Text = "Visa Gold";
            Assert.Contains(AllNodes(Tree.Nodes), node => node.Text == "Visa Gold");
            AssertNoErrors();
            Assert.Equal(new[] { "Amex", "Visa Gold" }, CardNames(path));
        }

        [Fact]
        public void DeleteCardAsksFirstAndKeepsTheCardOnNo()
        {
            string path = StartOn("Delete");
            Queue<string> replies = new Queue<string>(new[] { "No", "Yes" });
            // The first delete is answered No and the second Yes; a third dialog would make
            // Dequeue throw, and an empty queue proves exactly two were shown.
            answers["MessageDialog"] = form => Press(form, replies.Dequeue());
            Select("Visa");
            Click("buttonCardDelete");
            Assert.Contains(AllNodes(Tree.Nodes), node => node.Text == "Visa");
            Click("buttonCardDelete");
            Assert.DoesNotContain(AllNodes(Tree.Nodes), node => node.Text == "Visa");
            Assert.Empty(replies);
            AssertNoErrors();
            Assert.Equal(new[] { "Amex" }, CardNames(path));
        }

        [Fact]
        public void SearchListsTheMatchingCardsOrSaysThereAreNone()
        {
            StartOn("Search");
            AdvTree results = Find<AdvTree>(window, "cardTree");
            Find<Control>(window, "searchTextBox").Text = "vis";
            Pump();
            // Only nodes with a Tag are counted as result cards.
            Assert.Equal(new[] { "Visa" }, AllNodes(results.Nodes).Where(node => node.Tag != null).Select(node => node.Text));
            Find<Control>(window, "searchTextBox").Text = "nothing like it";
            Pump();
            Assert.DoesNotContain(AllNodes(results.Nodes), node => node.Text == "Visa" || node.Text == "Amex");
            // With no match the results tree is still not empty, while neither card appears in it.
            Assert.NotEmpty(results.Nodes);
            TextBoxX box = Find<TextBoxX>(window, "searchTextBox");
            Assert.True(box.ButtonCustom.Visible);
            // The first Button among the text box's child controls clears the search, and the
            // results empty.
            box.Controls.OfType<Button>().First().PerformClick();
            Pump();
            Assert.Equal("", box.Text);
            Assert.Empty(results.Nodes);
            AssertNoErrors();
        }

        [Fact]
        public void AMissingWalletOrACancelledPasswordLeavesNoWalletOpen()
        {
            Start(Path.Combine(folder, "Gone.wlt"));
            Assert.Contains("Gone.wlt", messages.Single());
            Assert.Empty(Tree.Nodes);
            Assert.False(new[] { "CardsTab", "CategoriesTab", "DesignTab", "ReportsTab", "AdvancedTab" }.Any(TabShown));
            window.Close();
            // A wallet whose folder is gone too is reported the same way.
            messages.Clear();
            // The path is a folder that was never created.
            Start(Path.Combine(folder, "Moved", "Gone.wlt"));
            Assert.Contains("Gone.wlt", messages.Single());
            Assert.Empty(Tree.Nodes);
            window.Close();
            string path = MakeWallet("Cancelled");
            answers["EnterPasswordForm"] = form => Press(form, "buttonCancel");
            Start(path);
            Assert.Empty(Tree.Nodes);
            Assert.False(Item<BaseItem>("buttonHomeNewCard").Enabled);
            // Cancelling the password shows one message, which is allowed here; only errors must
            // stay empty.
            Assert.Single(messages);
            Assert.Empty(errors);
        }

        [Fact]
        public void LockedWalletReopensFromTheRecentListOnlyWithTheRightPassword()
        {
            StartOn("Lock");
            // Locking empties the tree.
            Click("buttonHomeLockWallet");
            Assert.Empty(Tree.Nodes);
            bool refused = false;
            answers["EnterPasswordForm"] = form =>
            {
                Enter(form, "textBoxPassword", "wrong");
                Press(form, "buttonOK");
                // After the wrong password, the dialog must still be visible with its error label
                // shown; the right password is then entered in the same dialog.
                refused = form.Visible && Find<Control>(form, "errorLabel").Visible;
                Enter(form, "textBoxPassword", "pw");
                Press(form, "buttonOK");
            };
            // The start menu is expanded so that its recent-wallet items can be clicked.
            Item<ButtonItem>("startButton").Expanded = true;
            Pump();
            Click("recentWallet1");
            Item<ButtonItem>("startButton").Expanded = false;
            Assert.True(refused);
            Assert.Equal("Lock", Tree.Nodes[0].Text);
            AssertNoErrors();
        }

        /// <summary>Answers the save-file dialog with the given path, typed into its file name box.</summary>
        private void AnswerSaveAs(string path)
        {
            answers["DialogForm"] = form =>
            {
                // The file-name box is the only ComboBox with DropDown style, and the Save button
                // is found by its text.
                AllControls(form).OfType<ComboBox>().Single(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                AllControls(form).OfType<Button>().Single(button => button.Text == "Save").PerformClick();
            };
        }

        [Fact]
        public void ExportWritesTheCategoriesCardsAndFieldsAsText()
        {
            StartOn("Export");
            string target = Path.Combine(folder, "out.txt");
            AnswerSaveAs(target);
            Click("appButtonExport");
            AssertNoErrors();
            string text = File.ReadAllText(target);
            Assert.Contains("Bank", text);
            Assert.Contains("Visa", text);
            Assert.Contains("4111", text);
        }

        [Fact]
        public void BackupCopiesTheWallet()
        {
            StartOn("Backup");
            string copy = Path.Combine(folder, "copy.wlt");
            AnswerSaveAs(copy);
            Click("appButtonBackup");
            AssertNoErrors();
            // The backup is opened through the engine with "pw" and must hold the same two cards.
            Assert.Equal(new[] { "Amex", "Visa" }, CardNames(copy));
        }
    }
}
