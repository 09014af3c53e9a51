/*
 * A refused OK keeps a dialog open (a taken template or card name); making a second field a Password asks
 * first; dragging a tree node selects it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DBWalletDotNet;
using DevComponents.DotNetBar.Controls;
using Xunit;

namespace eWallet.MainWindow.Tests
{
    public partial class MainWindowTests
    {
        /// <summary>Answers a dialog with a taken name, notes whether it then stays open, and answers again with a free name.</summary>
        private void AnswerTakenThenFree(string type, string box, string taken, string free, List<string> stayedOpen)
        {
            // Answers are keyed by dialog type name. BeginInvoke queues the steps so that they run
            // inside the dialog's own message loop. The inner BeginInvoke runs after the first OK
            // has been handled: if the taken name had been accepted, the dialog would already be
            // closed and Visible false, so only a refusal adds the type to stayedOpen.
            answers[type] = form => form.BeginInvoke((Action)(() =>
            {
                Enter(form, box, taken);
                Press(form, "buttonOK");
                form.BeginInvoke((Action)(() =>
                {
                    if (form.Visible)
                        stayedOpen.Add(type);
                    Enter(form, box, free);
                    Press(form, "buttonOK");
                }));
            }));
        }

        [Fact]
        public void ATakenTemplateOrCardNameKeepsTheDialogOpen()
        {
            // StartOn gives a wallet whose Bank category holds Amex and Visa, so "Amex" is a taken
            // card name; "Password" is used as a taken template name.
            string path = StartOn("Taken");
            Select("Visa");
            string template = "Visa " + Path.GetFileName(folder);
            List<string> stayedOpen = new List<string>();
            AnswerTakenThenFree("EnterTemplateNameDialog", "textBoxTemplateName", "Password", template, stayedOpen);
            Click("buttonSaveAsTemplate");
            AnswerTakenThenFree("NewCardDialog", "textBoxName", "Amex", "Gold", stayedOpen);
            Click("buttonHomeNewCard");
            Assert.Equal(new[] { "EnterTemplateNameDialog", "NewCardDialog" }, stayedOpen);
            Assert.Single(messages);
            Assert.Empty(errors);
            // Only the free name "Gold" was added. The saved template is checked in the template
            // wallet at Templates.Path.
            Assert.Equal(new[] { "Amex", "Gold", "Visa" }, CardNames(path));
            using (Wallet templates = new Wallet())
            {
                templates.Open(Templates.Path, false);
                Assert.Contains(templates.Cards.AllCards, id => new Card(templates, id).Name == template);
            }
        }

        /// <summary>
        /// The Mail card is of kind Password. Giving its "Access Code:" field the Password type
        /// asks first: the first question is answered No and the second Yes.
        /// </summary>
        [Fact]
        public void MakingASecondFieldAPasswordAsksFirst()
        {
            string path = MakeWallet("Fields");
            using (Wallet wallet = OpenWallet(path))
            {
                wallet.Cards.Add(new Card { Kind = CardKind.Password, Name = "Mail", CategoryId = wallet.Categories.IdFromName("Bank") });
                wallet.Commit();
            }
            AnswerPassword("pw");
            Start(path);
            Select("Mail");
            Click("buttonHomeEditCard");
            DataGridView grid = AllControls(window).OfType<CalterioDataView>().Single();
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "Access Code:").Cells[1];
            string[] replies = { "No", "Yes" };
            answers["MessageDialog"] = form =>
            {
                messages.Add(Find<Control>(form, "message").Text);
                // The message has already been added, so the count picks the reply: first message,
                // count 1, gives replies[0] "No"; second, count 2, gives "Yes".
                Press(form, replies[messages.Count - 1]);
            };
            Click("buttonFieldTypePassword");
            Click("buttonFieldTypePassword");
            Assert.All(messages, message => Assert.Contains("\"Password\"", message));
            Assert.Equal(2, messages.Count);
            Assert.Empty(errors);
            // Closing the window writes the change; the field kind is then read back through the
            // engine.
            window.Close();
            Pump();
            using (Wallet wallet = OpenWallet(path))
            using (Card card = new Card(wallet, wallet.Cards.IdFromName(wallet.Categories.IdFromName("Bank"), "Mail")))
                Assert.Equal(FieldKind.Password, card.GetFieldKind(32792));
        }

        /// <summary>
        /// OnItemDrag is protected, so it is called by reflection to raise ItemDrag as a drag start
        /// would. Amex is found three levels down: root, category, then card.
        /// </summary>
        [Fact]
        public void DraggingATreeNodeSelectsIt()
        {
            StartOn("Drag");
            Select("Visa");
            TreeView view = AllControls(Tree).OfType<TreeView>().Single();
            TreeNode amex = view.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => n.Text == "Amex");
            typeof(TreeView).GetMethod("OnItemDrag", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { new ItemDragEventArgs(MouseButtons.Left, amex) });
            Pump();
            Assert.Equal("Amex", Tree.SelectedNode.Text);
            AssertNoErrors();
        }
    }
}
