/*
 * The sync at the start of the program, and what a later start or another process hands to the
 * running window: a sync by another process, and the Dropbox authorize address of a sign-in.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CalterioDotNetLibrary;
using DBWalletDotNet;
using SyncDotNet;
using Xunit;

namespace eWallet.MainWindow.Tests
{
    public partial class MainWindowTests
    {
        private static void SetFirstInstance(bool first)
        {
            typeof(MainForm).Assembly.GetType("App.Licensing.Program").GetField("IsFirstInstance").SetValue(null, first);
        }

        private static void AddCard(string path, string name)
        {
            using (Wallet wallet = OpenWallet(path))
            using (Card card = new Card { Kind = CardKind.CreditCard, Name = name, CategoryId = wallet.Categories.IdFromName("Bank") })
            {
                wallet.Cards.Add(card);
                wallet.Commit();
            }
        }

        /// <summary>Copies the wallet into the folder "target" and adds the card Paypal to the copy; returns the copy.</summary>
        private string CopyWithPaypal(string path)
        {
            string copy = Path.Combine(folder, "target", Path.GetFileName(path));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(path, copy);
            AddCard(copy, "Paypal");
            return copy;
        }

        private static void RemoveLinks()
        {
            foreach (WalletTargetLink link in WalletTargetLinks.GetAll(false))
                WalletTargetLinks.SetDirection(link, Direction.NotSyncing, null);
        }

        /// <summary>Makes an account in the Dropbox stand-in, with the sign-in code code1; returns its folder.</summary>
        private string NewDropboxAccount(string email)
        {
            string account = Path.Combine(folder, "dropbox", email);
            Directory.CreateDirectory(Path.Combine(account, "codes"));
            File.WriteAllText(Path.Combine(account, "codes", "code1"), "");
            Environment.SetEnvironmentVariable("DROPBOX_STANDIN_ROOT", Path.GetDirectoryName(account));
            return account;
        }

        /// <summary>The address Dropbox sends the browser back to once the user signs in on the sign-in form's page with code1.</summary>
        private static string DropboxRedirect(Form form)
        {
            // The page the browser is sent to (Mono's WebBrowser has no engine to show it).
            string page = (string)typeof(DropboxLoginForm).GetField("autorizeUrl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            return "ewalletwpcd://alnonex.com/authorize?code=code1&" + page.Split('?', '&').Single(pair => pair.StartsWith("state="));
        }

        [Fact]
        public void SyncOnStartMergesBothWaysTheWalletTheStartOpens()
        {
            string path = MakeWallet("Start");
            string copy = CopyWithPaypal(path);
            WalletTargetLinks.CreateWalletTargetLink(new FolderTarget("Target", Path.GetDirectoryName(copy)), path, null);
            AddCard(path, "Shop");
            // As in a new process, no password of the wallet is known yet.
            Wallet.CachedPasswords.Clear();
            // Stored, as the Options dialog does: the first start of a version reloads the settings.
            Settings["SyncOnStart"] = true;
            Settings.Save();
            SetFirstInstance(true);
            try
            {
                AnswerPassword("pw");
                Start(path);
                Assert.Contains(AllNodes(Tree.Nodes), node => node.Text == "Paypal");
                AssertNoErrors();
            }
            finally
            {
                Settings["SyncOnStart"] = false;
                Settings.Save();
                SetFirstInstance(false);
                RemoveLinks();
            }
            string[] all = { "Amex", "Paypal", "Shop", "Visa" };
            Assert.Equal(all, CardNames(path));
            Assert.Equal(all, CardNames(copy));
        }

        [Fact]
        public void SyncByAnotherProcessClosesAndReopensTheOpenWalletWithTheNewCard()
        {
            string path = MakeWallet("Shared");
            string copy = CopyWithPaypal(path);
            AnswerPassword("pw");
            Start(path);
            // The other process syncs the wallet both ways with the copy through the sync library.
            string script = Path.Combine(folder, "sync.csx");
            File.WriteAllText(script, string.Format("SyncDotNet.Main.PerformSync(new[] {{ new SyncDotNet.WalletTargetLink(new SyncDotNet.FolderTarget(\"Target\", @\"{0}\"), "
                + "SyncDotNet.Direction.Bidirectional, @\"{1}\") }}, new SyncDotNet.PerformSyncDelegates(null, null, null, null, null, null), "
                + "new System.Collections.Generic.Dictionary<string, string> {{ {{ @\"{1}\", \"pw\" }} }});", Path.GetDirectoryName(copy), path));
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            ProcessStartInfo start = new ProcessStartInfo("csharp", string.Format("-r:\"{0}/SyncDotNet.dll\" \"{1}\"", bin, script))
                { UseShellExecute = false, RedirectStandardInput = true };
            start.EnvironmentVariables["MONO_PATH"] = bin;
            using (Process other = Process.Start(start))
            {
                other.StandardInput.Close();
                for (int i = 0; i < 1200 && !other.HasExited; i++)
                {
                    Thread.Sleep(50);
                    Application.DoEvents();
                }
                Assert.Equal(0, other.ExitCode);
            }
            Pump();
            Assert.Contains(AllNodes(Tree.Nodes), node => node.Text == "Paypal");
            AssertNoErrors();
        }

        [Fact]
        public void DropboxAuthorizeAddressGivenToALaterStartLinksTheAccountInTheRunningOne()
        {
            NewDropboxAccount("ann@example.com");
            string name = "eWallet.Tests." + Guid.NewGuid().ToString("N");
            string[] listed = null;
            try
            {
                using (OneApplicationInstance running = new OneApplicationInstance(name))
                {
                    Assert.False(running.BringAlreadyRunningApplicationToForeground(null));
                    string path = MakeWallet("Cloud");
                    AnswerPassword("pw");
                    // As Program.RunApplication starts the first instance.
                    window = new MainForm(new[] { path }, new CustomExceptionHandler(), running);
                    typeof(MainForm).Assembly.GetType("App.Licensing.Program").GetField("MainWindow").SetValue(null, window);
                    window.Show();
                    Pump();
                    answers["DropboxLoginForm"] = form =>
                    {
                        using (OneApplicationInstance later = new OneApplicationInstance(name))
                            Assert.True(later.BringAlreadyRunningApplicationToForeground(DropboxRedirect(form)));
                        for (int i = 0; i < 100 && form.Visible; i++)
                        {
                            Thread.Sleep(50);
                            Application.DoEvents();
                        }
                        form.Close();
                    };
                    // Out of the driver's tick, which must answer the sign-in opened here.
                    answers["SyncManagerForm"] = form => form.BeginInvoke((Action)(() =>
                    {
                        Press(form, "buttonAddDropbox");
                        listed = Find<ListView>(form, "listViewLocations").Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
                        Press(form, "buttonClose");
                    }));
                    Click("buttonSyncManager");
                    AssertNoErrors();
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("DROPBOX_STANDIN_ROOT", null);
                RemoveLinks();
            }
            Assert.Equal(new[] { "Dropbox (ann)" }, listed);
        }
    }
}
