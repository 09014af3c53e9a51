/*
 * New Card gives a card of the kind chosen in its dialog; a new note template opens in the Note Card
 * tab, where its text is typed.
 */
using System.Linq;
using System.Windows.Forms;
using DBWalletDotNet;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Xunit;

namespace eWallet.MainWindow.Tests
{
    public partial class MainWindowTests
    {
        /// <summary>
        /// Registers how the next NewCardDialog is answered: the template whose text matches is
        /// selected, the name is typed and OK is pressed; calling again replaces the earlier answer
        /// under the same key.
        /// </summary>
        private void AnswerNewCard(string template, string name)
        {
            answers["NewCardDialog"] = form =>
            {
                Find<ListView>(form, "listViewTemplates").Items.Cast<ListViewItem>().Single(item => item.Text == template).Selected = true;
                Enter(form, "textBoxName", name);
                Press(form, "buttonOK");
            };
        }

        [Fact]
        public void NewCardHasTheChosenKindAndANewNoteTakesItsTextInTheNoteCardTab()
        {
            string path = StartOn("Kinds");
            Select("Visa");
            AnswerNewCard("Password", "Mail login");
            Click("buttonHomeNewCard");
            Click("buttonHomeTemplates");
            // Taking the folder's own name makes the note's name distinct, so Single below finds
            // just this template among any others in the template wallet.
            string memo = "Memo " + System.IO.Path.GetFileName(folder);
            AnswerNewCard("Note", memo);
            Click("buttonNewTemplate");
            // A new Note template switches the ribbon to the tab named ReportsTab, and the only
            // multiline text box there takes the note's text.
            Assert.Equal("ReportsTab", Find<RibbonControl>(window, "ribbonControl").SelectedRibbonTabItem.Name);
            AllControls(window).OfType<TextBoxX>().Single(box => box.Multiline).Text = "remember";
            Click("HomeTab");
            AssertNoErrors();
            window.Close();
            Pump();
            using (Wallet wallet = OpenWallet(path))
            using (Card login = new Card(wallet, wallet.Cards.IdFromName(wallet.Categories.IdFromName("Bank"), "Mail login")))
                Assert.Equal(CardKind.Password, login.Kind);
            using (Wallet templates = new Wallet())
            {
                templates.Open(Templates.Path, false);
                // The text typed into the note is expected in field 32790 of that template.
                Assert.Equal("remember", templates.Cards.AllCards.Select(id => new Card(templates, id)).Single(card => card.Name == memo).GetFieldValue(32790));
            }
        }
    }
}
