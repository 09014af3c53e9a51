/*
 * A refused OK keeps a dialog open (a taken template name); making a second field a Password asks
 * first; dragging a tree node selects it.
 */
using System;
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
        [Fact]
        public void ATakenTemplateNameKeepsTheDialogOpen()
        {
            StartOn("Template");
            Select("Visa");
            string name = "Visa " + System.IO.Path.GetFileName(folder);
            bool stayed = false;
            answers["EnterTemplateNameDialog"] = form => form.BeginInvoke((Action)(() =>
            {
                Enter(form, "textBoxTemplateName", "Password");
                Press(form, "buttonOK");
                stayed = form.Visible;
                Enter(form, "textBoxTemplateName", name);
                Press(form, "buttonOK");
            }));
            Click("buttonSaveAsTemplate");
            for (int i = 0; i < 40 && !answered.Any(form => form.IsDisposed); i++)
                Pump();
            Assert.True(stayed);
            Assert.Single(messages);
            Assert.Empty(errors);
            window.Close();
            using (Wallet templates = new Wallet())
            {
                templates.Open(Templates.Path, false);
                Assert.Contains(templates.Cards.AllCards, id => new Card(templates, id).Name == name);
            }
        }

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
                Press(form, replies[messages.Count - 1]);
            };
            Click("buttonFieldTypePassword");
            Click("buttonFieldTypePassword");
            Assert.All(messages, message => Assert.Contains("\"Password\"", message));
            Assert.Equal(2, messages.Count);
            Assert.Empty(errors);
            window.Close();
            using (Wallet wallet = OpenWallet(path))
            using (Card card = new Card(wallet, wallet.Cards.IdFromName(wallet.Categories.IdFromName("Bank"), "Mail")))
                Assert.Equal(FieldKind.Password, card.GetFieldKind(32792));
        }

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
