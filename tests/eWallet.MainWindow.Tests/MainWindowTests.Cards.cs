/*
 * Tests of the card jobs of the main window: cut, copy and paste, shortcuts, templates, deleting a
 * category, restoring orphan cards, the recently viewed cards and the layout kept for the next start.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DBWalletDotNet;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using Xunit;

namespace eWallet.MainWindow.Tests
{
    public partial class MainWindowTests
    {
        /// <summary>Adds a top-level category through the window.</summary>
        private void AddCategory(string wallet, string name)
        {
            // The answer is registered before the click, because the click opens the name dialog.
            // Selecting the wallet node first makes the new category top-level.
            AnswerName("NewCategoryDialog", name);
            Select(wallet);
            Click("buttonHomeNewCategory");
        }

        /// <summary>Closes the window and gives the cards of the wallet as "category/card", sorted.</summary>
        private string[] CardPaths(string path)
        {
            // The window is closed and pumped first so its changes are written before the wallet
            // is read through the engine.
            window.Close();
            Pump();
            using (Wallet wallet = OpenWallet(path))
            {
                return wallet.Cards.AllCards.Select(id => new Card(wallet, id))
                    .Select(card => new Category(wallet, card.CategoryId).Name + "/" + card.Name).OrderBy(n => n).ToArray();
            }
        }

        /// <summary>
        /// A copy leaves Bank/Visa in place, while a cut takes Amex out of the tree at once, before
        /// any paste. The copied card keeps its field value "4111".
        /// </summary>
        [Fact]
        public void CutCopyAndPasteMoveAndCopyCardsBetweenCategories()
        {
            string path = StartOn("Paste");
            AddCategory("Paste", "Mail");
            Select("Visa");
            Click("buttonHomeCopy");
            Select("Mail");
            Click("buttonHomePaste");
            Select("Amex");
            Click("buttonHomeCut");
            Assert.DoesNotContain(AllNodes(Tree.Nodes), node => node.Text == "Amex");
            Select("Mail");
            Click("buttonHomePaste");
            AssertNoErrors();
            Assert.Equal(new[] { "Bank/Visa", "Mail/Amex", "Mail/Visa" }, CardPaths(path));
            using (Wallet wallet = OpenWallet(path))
            using (Card card = new Card(wallet, wallet.Cards.IdFromName(wallet.Categories.IdFromName("Mail"), "Visa")))
            {
                Assert.Equal("4111", card.GetFieldValue(card.AllFaceFields[0]));
            }
        }

        /// <summary>
        /// The second shortcut of the same card gets " (2)". Each shortcut points back to Visa
        /// through ShortcutSourceCardId.
        /// </summary>
        [Fact]
        public void CreateShortcutTwiceNumbersTheSecond()
        {
            string path = StartOn("Shortcut");
            Select("Visa");
            Click("buttonCreateShortcut");
            Select("Visa");
            Click("buttonCreateShortcut");
            AssertNoErrors();
            Assert.Equal(new[] { "Amex", "Visa", "Visa - Shortcut", "Visa - Shortcut (2)" }, CardNames(path));
            using (Wallet wallet = OpenWallet(path))
            using (Card shortcut = new Card(wallet, wallet.Cards.IdFromName(wallet.Categories.IdFromName("Bank"), "Visa - Shortcut (2)")))
            {
                Assert.Equal(wallet.Cards.IdFromName(shortcut.CategoryId, "Visa"), shortcut.ShortcutSourceCardId);
            }
        }

        /// <summary>
        /// The template saved from Visa is picked by its list text in the new card dialog. The new
        /// card records the template's name and its CreditCard kind.
        /// </summary>
        [Fact]
        public void SaveAsTemplateIsOfferedByNewCard()
        {
            string path = StartOn("Template");
            answers["EnterTemplateNameDialog"] = form =>
            {
                Enter(form, "textBoxTemplateName", "My Visa");
                Press(form, "buttonOK");
            };
            Select("Visa");
            Click("buttonSaveAsTemplate");
            answers["NewCardDialog"] = form =>
            {
                ListView list = Find<ListView>(form, "listViewTemplates");
                list.Items.Cast<ListViewItem>().Single(item => item.Text == "My Visa").Selected = true;
                Enter(form, "textBoxName", "Gold");
                Press(form, "buttonOK");
            };
            Select("Bank");
            Click("buttonHomeNewCard");
            AssertNoErrors();
            window.Close();
            using (Wallet wallet = OpenWallet(path))
            using (Card card = new Card(wallet, wallet.Cards.IdFromName(wallet.Categories.IdFromName("Bank"), "Gold")))
            {
                Assert.Equal("My Visa", card.TemplateName);
                Assert.Equal(CardKind.CreditCard, card.Kind);
            }
        }

        /// <summary>
        /// Deleting Bank asks once, naming the category. It removes Bank and its cards and leaves
        /// Mail.
        /// </summary>
        [Fact]
        public void DeleteCategoryRemovesItsCardsAfterYes()
        {
            string path = StartOn("DeleteCategory");
            AddCategory("DeleteCategory", "Mail");
            Select("Bank");
            Click("buttonDelete");
            Assert.Contains("Bank", messages.Single());
            Assert.DoesNotContain(AllNodes(Tree.Nodes), node => node.Text == "Bank" || node.Text == "Visa");
            Assert.Empty(errors);
            Assert.Empty(CardNames(path));
            using (Wallet wallet = OpenWallet(path))
            {
                // IdFromName gives 0 for a category that does not exist.
                Assert.Equal(0, wallet.Categories.IdFromName("Bank"));
                Assert.NotEqual(0, wallet.Categories.IdFromName("Mail"));
            }
        }

        /// <summary>
        /// RawAdd stores two "Lost" cards under the ids 500 and 501 in category 777, which has no
        /// category record. A search for "lost" in lower case finds both; its message reports the
        /// count 2, the second card is renamed "Lost (1)", and both end up in "Restored Cards".
        /// </summary>
        [Fact]
        public void SearchRestoresOrphanCardsIntoTheirCategory()
        {
            string path = MakeWallet("Orphans");
            using (Wallet wallet = OpenWallet(path))
            {
                foreach (long id in new long[] { 500, 501 })
                    wallet.Cards.RawAdd(new Card { Kind = CardKind.Notes, Name = "Lost", CategoryId = 777 }, id);
                wallet.Commit();
            }
            AnswerPassword("pw");
            Start(path);
            Find<Control>(window, "searchTextBox").Text = "lost";
            Pump();
            Assert.Contains("2", messages.Single());
            Assert.Equal(new[] { "Lost", "Lost (1)" }, AllNodes(Find<AdvTree>(window, "cardTree").Nodes).Select(node => node.Text).OrderBy(n => n));
            Assert.Empty(errors);
            Assert.Equal(new[] { "Bank/Amex", "Bank/Visa", "Restored Cards/Lost", "Restored Cards/Lost (1)" }, CardPaths(path));
        }

        /// <summary>
        /// The cards viewed are listed newest first. Selecting the second entry, Visa, opens it,
        /// and its name shows as the panel title.
        /// </summary>
        [Fact]
        public void RecentlyViewedListsTheViewedCardsNewestFirstAndOpensThem()
        {
            StartOn("Recent");
            Select("Visa");
            Select("Amex");
            Click("recentCardsButton");
            AdvTree recent = Find<AdvTree>(window, "cardTree3");
            Assert.Equal(new[] { "Amex", "Visa" }, recent.Nodes.Cast<Node>().Select(node => node.Text));
            recent.SelectNode(recent.Nodes[1], eTreeAction.Mouse);
            Pump();
            Assert.Equal("Visa", Find<ExpandablePanel>(window, "expandablePanel").TitleText);
            AssertNoErrors();
        }

        /// <summary>
        /// The window is closed and disposed before Start, so the second window has to read the
        /// position, size and pane width kept from the first.
        /// </summary>
        [Fact]
        public void WindowAndNavigationPaneLayoutAreRestoredAtTheNextStart()
        {
            string path = StartOn("Layout");
            window.Location = new Point(40, 30);
            window.Size = new Size(900, 650);
            Find<NavigationPane>(window, "navigationPane").Width = 300;
            window.Close();
            window.Dispose();
            Start(path);
            Assert.Equal(new Rectangle(40, 30, 900, 650), window.Bounds);
            Assert.Equal(300, Find<NavigationPane>(window, "navigationPane").Width);
            AssertNoErrors();
        }
    }
}
