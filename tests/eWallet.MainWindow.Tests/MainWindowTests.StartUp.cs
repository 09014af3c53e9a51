/*
 * Tests of the start-up: the welcome wizard's first card and its cloud choice, and the start
 * page's list of recently used wallets.
 */
using System.IO;
using System.Linq;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.SuperGrid;
using Xunit;

namespace eWallet.MainWindow.Tests
{
    public partial class MainWindowTests
    {
        /// <summary>
        /// Clearing the stored wallet path leaves nothing to open, so the start goes through the
        /// welcome wizard; every answer is registered before Start because the driver timer answers
        /// dialogs while the window is shown and pumped.
        /// </summary>
        [Fact]
        public void WelcomeWizardAddsTheFirstCardToTheNewWallet()
        {
            Settings["DatabaseFile"] = string.Empty;
            AnswerWizard("WelcomeWizardForm", "Starter");
            AnswerPassword("pw");
            AnswerName("NewCardDialog", "Visa");
            Start();
            AssertNoErrors();
            // CardNames closes the window first and then reads the wizard's file, which is the
            // folder plus the name plus ".wlt".
            Assert.Equal(new[] { "Visa" }, CardNames(Path.Combine(folder, "Starter.wlt")));
        }

        [Fact]
        public void CloudChoiceOfTheWelcomeWizardLeavesAWorkingWindowAfterTheSyncManager()
        {
            Settings["DatabaseFile"] = string.Empty;
            answers["WelcomeWizardForm"] = form =>
            {
                Find<CheckBoxX>(form, "radioCloud").Checked = true;
                Press(form, "buttonOK");
            };
            // The flag is set only inside the sync manager's answer, so it proves that dialog was
            // shown and closed.
            bool closed = false;
            answers["SyncManagerForm"] = form =>
            {
                Press(form, "buttonClose");
                closed = true;
            };
            Start();
            Assert.True(closed);
            Assert.True(window.Visible);
            AssertNoErrors();
        }

        [Fact]
        public void StartPageListsTheRecentWalletAndOpensIt()
        {
            string path = StartOn("Recent");
            Click("appButtonClose");
            GridPanel grid = Find<SuperGridControl>(window, "detailGrid").PrimaryGrid;
            // FindIndex gives -1 when no row's Tag equals the path, and the next assertion catches
            // that case.
            int row = grid.Rows.Cast<GridRow>().ToList().FindIndex(r => (string)r.Tag == path);
            Assert.True(row >= 0);
            // All rows are deselected first, so the Open button acts on the found row alone.
            grid.SetSelectedRows(0, grid.Rows.Count, false);
            grid.SetSelectedRows(row, 1, true);
            Press(window, "openButton");
            Pump();
            Assert.Equal("Recent", Tree.Nodes[0].Text);
            AssertNoErrors();
        }
    }
}
