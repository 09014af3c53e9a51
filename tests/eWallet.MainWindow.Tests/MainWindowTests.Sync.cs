/*
 * Syncing from the main window: Sync Now with a folder location and the sync log it writes, and a
 * wallet set up from a wallet kept in a Dropbox account (the stand-in), with the sync report.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SyncDotNet;
using Xunit;

namespace eWallet.MainWindow.Tests
{
    public partial class MainWindowTests
    {
        [Fact]
        public void SyncNowMergesCardsAddedOnBothSidesAndTheSyncLogShowsIt()
        {
            string path = MakeWallet("Merged");
            string copy = CopyWithPaypal(path);
            AddCard(path, "Shop");
            string shown = null;
            try
            {
                // Sync Now syncs every link: only this one.
                RemoveLinks();
                WalletTargetLinks.CreateWalletTargetLink(new FolderTarget(Path.GetFileName(folder), Path.GetDirectoryName(copy)), path, null);
                AnswerPassword("pw");
                Start(path);
                answers["SyncConfirmationForm"] = form => Press(form, "buttonSynchronize");
                answers["SyncErrorForm"] = form =>
                {
                    errors.Add(new Exception(Find<Control>(form, "labelMessage").Text));
                    Press(form, "buttonNo");
                };
                Click("buttonSyncNow");
                Assert.Contains(AllNodes(Tree.Nodes), node => node.Text == "Paypal");
                answers["SyncLogForm"] = form =>
                {
                    // The page the browser shows (Mono's WebBrowser has no engine to show it).
                    shown = (string)typeof(SyncLogForm).GetField("logPath", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    Press(form, "buttonClose");
                };
                Click("buttonSyncLog");
                AssertNoErrors();
            }
            finally
            {
                RemoveLinks();
            }
            Assert.Contains("Merged.wlt", File.ReadAllText(shown));
            string[] all = { "Amex", "Paypal", "Shop", "Visa" };
            Assert.Equal(all, CardNames(path));
            Assert.Equal(all, CardNames(copy));
        }

        [Fact]
        public void WalletSetUpFromADropboxWalletIsCopiedLinkedAndOpenedAndTheSyncReportNamesIt()
        {
            // Names of their own: a recent wallet of the same name would be offered as the place, and
            // a known account keeps the token of its first sign-in.
            string name = "Trip" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string account = NewDropboxAccount(name + "@example.com");
            Directory.CreateDirectory(Path.Combine(account, "files"));
            File.Move(MakeWallet(name), Path.Combine(account, "files", name + ".cwlt"));
            string local = Path.Combine(folder, "local", name + ".wlt");
            string report = null;
            try
            {
                StartOn("Before");
                Click("appButtonClose");
                answers["SyncManagerForm"] = form => form.BeginInvoke((Action)(() =>
                {
                    Press(form, "buttonAddDropbox");
                    Press(form, "buttonClose");
                }));
                answers["DropboxLoginForm"] = form => ((DropboxLoginForm)form).TakeRedirect(DropboxRedirect(form));
                answers["AddCloudWalletSyncSetupForm"] = form =>
                {
                    Enter(form, "passwordTextbox", "pw");
                    Enter(form, "walletLocationLabel", Directory.CreateDirectory(Path.GetDirectoryName(local)).FullName);
                    Press(form, "okButton");
                };
                Click("buttonSyncManager");
                Assert.Equal(name, Tree.Nodes[0].Text);
                Assert.IsType<DropboxTarget>(TargetQuickList.GetWalletTargetLinksForWallet(local).Single().Target);
                Assert.Equal(new[] { string.Format("Set up the wallet {0} from the cloud on this computer?", name) }, messages);
                messages.Clear();
                answers["SyncReportForm"] = form =>
                {
                    // The wait cursor shows while the report asks every known account (those of other tests are gone and say so).
                    if (form.Cursor == Cursors.WaitCursor)
                        answered.Remove(form);
                    else
                    {
                        report = Find<Control>(form, "textBoxReport").Text;
                        Press(form, "buttonClose");
                    }
                };
                Find<Control>(window, "searchTextBox").Text = "::syncreport";
                Pump();
                Assert.Empty(errors);
            }
            finally
            {
                Environment.SetEnvironmentVariable("DROPBOX_STANDIN_ROOT", null);
                RemoveLinks();
            }
            Assert.Contains("Cloud Sync (Dropbox)", report);
            Assert.Contains("  " + local + " - Sync", report);
            Assert.Contains(name + ".cwlt", report);
            Assert.Equal(new[] { "Amex", "Visa" }, CardNames(local));
        }
    }
}
