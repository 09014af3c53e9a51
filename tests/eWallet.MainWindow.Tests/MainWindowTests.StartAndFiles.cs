/*
 * Tests of the start and of the wallet files shown in the main window: the debugflags argument,
 * an old-format wallet, a cloud wallet path, the wallet and category information panels, the
 * template wallet and the settings of the older version kept in the registry.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DBWalletDotNet;
using Microsoft.Win32;
using Xunit;

namespace eWallet.MainWindow.Tests
{
    public partial class MainWindowTests
    {
        /// <summary>
        /// Calls the program's internal handler for the DebugFlags argument, with its dialog
        /// answered to tick FixCardErrors and set LogSync to 3, and then checks those values under
        /// the current user's registry key.
        /// </summary>
        [Fact]
        public void DebugFlagsArgumentRunsTheDialogAndItsOkStoresTheFlags()
        {
            answers["DebugFlagsDialog"] = form =>
            {
                CheckedListBox flags = Find<CheckedListBox>(form, "checkedListFlags");
                flags.SetItemChecked(flags.Items.IndexOf("FixCardErrors"), true);
                Find<NumericUpDown>(form, "numericLogSync").Value = 3;
                Press(form, "buttonOK");
            };
            const string key = @"Software\Calterio Software\eWallet Debug Flags";
            try
            {
                // Reflection reaches the non-public static method, and its bool result says
                // whether the argument was taken.
                object ran = typeof(MainForm).Assembly.GetType("App.Licensing.Program")
                    .GetMethod("TryRunDebugFlagsDialog", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                    .Invoke(null, new object[] { new[] { "DebugFlags" } });
                Assert.True((bool)ran);
                using (RegistryKey flags = Registry.CurrentUser.OpenSubKey(key))
                {
                    // A ticked flag is stored as 1.
                    Assert.Equal(1, flags.GetValue("FixCardErrors"));
                    Assert.Equal(3, flags.GetValue("LogSync"));
                }
            }
            finally
            {
                // The key is deleted in finally so that a failed assertion leaves no flags behind;
                // passing false keeps the call from throwing if the key was never made.
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
            }
            Assert.Empty(errors);
        }

        [Fact]
        public void AnOldFormatWalletIsUpgradedAfterYesAndOpened()
        {
            // DefaultDbVersion is lowered to 12 only while MakeWallet runs, which gives a file in
            // the older format; finally restores 13 even if MakeWallet throws, so other tests make
            // current files.
            WalletBase.DefaultDbVersion = 12;
            string path;
            try
            {
                path = MakeWallet("Old");
            }
            finally
            {
                WalletBase.DefaultDbVersion = 13;
            }
            AnswerPassword("pw");
            Start(path);
            // Exactly one message must be shown and it must name the file's path, and the tree
            // then lists the wallet.
            Assert.Contains(path, messages.Single());
            Assert.Equal("Old", Tree.Nodes[0].Text);
            window.Close();
            using (Wallet wallet = OpenWallet(path))
            {
                // Format 13 in the reopened file shows that the upgrade was written to disk.
                Assert.Equal(13, wallet.WalletFormatVersion);
            }
            Assert.Empty(errors);
        }

        [Fact]
        public void ACloudWalletPathShowsTheCloudWalletInformationAndOpensNothing()
        {
            // An empty file with this extension must lead to the cloud information form, and the
            // tree must stay empty.
            string path = Path.Combine(folder, "Cloud.cwlt");
            File.WriteAllText(path, string.Empty);
            bool shown = false;
            answers["CloudWalletInfoForm"] = form =>
            {
                shown = true;
                Press(form, "buttonOK");
            };
            Start(path);
            Assert.True(shown);
            Assert.Empty(Tree.Nodes);
            AssertNoErrors();
        }

        /// <summary>The value beside the given label in an information grid.</summary>
        private string InfoValue(string grid, string label)
        {
            // Single throws when no row, or more than one row, has the label, so a missing or
            // doubled label fails the test.
            return (string)Find<DataGridView>(window, grid).Rows.Cast<DataGridViewRow>().Single(row => (string)row.Cells[0].Value == label).Cells[1].Value;
        }

        [Fact]
        public void TheWalletAndCategoryPanelsShowTheirCounts()
        {
            StartOn("Info");
            // A category named Cards is added under the selected Bank, which gives the expected
            // counts: 2 categories in the wallet and 1 subcategory in Bank.
            AnswerName("NewCategoryDialog", "Cards");
            Select("Bank");
            Click("buttonHomeNewCategory");
            Select("Info");
            Assert.True(Find<Control>(window, "statusPanel").Visible);
            Assert.Equal("2", InfoValue("itemsGrid", "Cards"));
            Assert.Equal("2", InfoValue("itemsGrid", "Categories"));
            Select("Bank");
            Assert.True(Find<Control>(window, "categoryPanel").Visible);
            Assert.Equal("2", InfoValue("categoryInfoGrid", "Cards"));
            Assert.Equal("1", InfoValue("categoryInfoGrid", "Subcategories"));
            AssertNoErrors();
        }

        [Fact]
        public void CardTemplatesOpensTheTemplateWalletAndCloseTemplatesGoesBack()
        {
            StartOn("Templates");
            Click("buttonHomeTemplates");
            ListView templates = Find<ListView>(window, "itemsListView");
            // The expected item text comes from Card.GetDescriptionForCardKind, so the check does
            // not rest on a fixed string.
            Assert.Contains(templates.Items.Cast<ListViewItem>(), item => item.Text == Card.GetDescriptionForCardKind(CardKind.CreditCard));
            Assert.True(templates.Visible);
            Click("buttonCloseTemplates");
            // After the templates close, the tree must show the wallet opened at start again.
            Assert.Equal("Templates", Tree.Nodes[0].Text);
            AssertNoErrors();
        }

        [Fact]
        public void SettingsOfTheOlderVersionAreMigratedFromTheRegistry()
        {
            // Writes the older version's registry values, resets the settings that would skip
            // migration, and starts without a path, so the wallet shown must come from the
            // registry.
            string path = MakeWallet("Migrated");
            RegistryKey old = Registry.CurrentUser.CreateSubKey(@"Software\Calterio Software\eWallet");
            RegistryKey generator = Registry.CurrentUser.CreateSubKey(@"Software\Calterio Software\PasswordGenerator\CPasswordGeneratorDlg");
            try
            {
                old.SetValue("DatabaseFile", path);
                generator.SetValue("Length", 17);
                // false makes the migration run, and an empty DatabaseFile leaves the registry
                // value as the only source of the wallet path.
                Settings["Pre70SettingsMigrated"] = false;
                Settings["DatabaseFile"] = string.Empty;
                AnswerPassword("pw");
                Start();
            }
            finally
            {
                // Only the values are deleted in finally, so the keys themselves remain; Close
                // releases the handles.
                old.DeleteValue("DatabaseFile");
                generator.DeleteValue("Length");
                old.Close();
                generator.Close();
            }
            Assert.Equal("Migrated", Tree.Nodes[0].Text);
            // The generator's Length of 17 must arrive as PassBuilderLength.
            Assert.Equal(17, Settings["PassBuilderLength"]);
            Assert.True((bool)Settings["Pre70SettingsMigrated"]);
            AssertNoErrors();
        }
    }
}
