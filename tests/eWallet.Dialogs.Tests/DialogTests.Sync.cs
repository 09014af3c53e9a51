/*
 * Editing a sync location in the sync manager: the FTP location's Test says whether its server
 * (Debian's pyftpdlib on 127.0.0.1, see FtpServer.cs) was reached, and a changed direction or name
 * is kept by the sync library.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DBWalletDotNet;
using SyncDotNet;
using SyncDotNet.Tests;
using Xunit;

namespace eWallet.Dialogs.Tests
{
    public partial class DialogTests
    {
        /// <summary>A new wallet linked to an FTP location on 127.0.0.1, named after the test folder; returns the wallet's path.</summary>
        private string LinkToFtp(int port, string ftpFolder)
        {
            string walletPath = Path.Combine(folder, "Synced.wlt");
            WalletBase.Create(walletPath, "pw", null);
            FtpTarget target = new FtpTarget(Path.GetFileName(folder), ServerType.Ftp, "127.0.0.1", port, ftpFolder, FtpServer.User, FtpServer.Password);
            WalletTargetLinks.CreateWalletTargetLink(target, walletPath, null);
            return walletPath;
        }

        /// <summary>
        /// Presses Edit in the sync manager on the location shown as location; the edit dialog is
        /// given to edit, and message boxes are answered with OK. Returns the messages shown.
        /// </summary>
        private List<string> EditLocation(string walletPath, string location, System.Action<EditDialog> edit)
        {
            List<string> messages = new List<string>();
            HashSet<Form> answered = new HashSet<Form>();
            Timer driver = new Timer { Interval = 50 };
            driver.Tick += (sender, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(open => open.Visible && answered.Add(open)).ToArray())
                {
                    if (open is EditDialog)
                        open.BeginInvoke((System.Action)(() => edit((EditDialog)open)));
                    else if (open.GetType().Name == "MessageDialog")
                    {
                        messages.Add(Find<Control>(open, "message").Text);
                        Click(open, "OK");
                    }
                }
            };
            using (SyncManagerForm manager = new SyncManagerForm(walletPath))
            {
                answered.Add(manager);
                manager.Show();
                driver.Start();
                Find<ListView>(manager, "listViewLocations").Items.Cast<ListViewItem>().Single(item => item.Text == location).Selected = true;
                Click(manager, "buttonEdit");
                driver.Stop();
                driver.Dispose();
            }
            return messages;
        }

        [Fact]
        public void FtpLocationTestSaysWhetherTheServerWasReached()
        {
            List<string> messages;
            using (FtpServer server = new FtpServer())
            {
                messages = EditLocation(LinkToFtp(server.Port, "/"), Path.GetFileName(folder), edit =>
                {
                    Click(edit, "buttonTest");
                    // The server listens on 127.0.0.1 only.
                    Enter(edit, "textBoxHost", "127.0.0.2");
                    Click(edit, "buttonTest");
                    // A port too large for a number is taken as no port, as a blank box is.
                    Enter(edit, "numericTextBoxPort", "99999999999");
                    Click(edit, "buttonTest");
                    Click(edit, "buttonCancel");
                });
            }
            Assert.Equal("The sync location was reached.", messages[0]);
            Assert.StartsWith("The sync location could not be reached:", messages[1]);
            Assert.StartsWith("The sync location could not be reached:", messages[2]);
            Assert.Equal(3, messages.Count);
        }

        [Fact]
        public void EditedDirectionAndNameOfALocationAreKept()
        {
            string name = Path.GetFileName(folder);
            string walletPath = LinkToFtp(21, "/" + name);
            WalletTargetLinks.CreateWalletTargetLink(new FolderTarget("Share " + name, folder), walletPath, null);
            EditLocation(walletPath, "Share " + name, edit =>
            {
                Find<CheckBox>(edit, "checkBoxTargetOverwritesLocal").Checked = true;
                Click(edit, "buttonOk");
            });
            Assert.Empty(EditLocation(walletPath, name, edit =>
            {
                Enter(edit, "textBoxLocationName", "Office " + name);
                Find<CheckBox>(edit, "checkBoxLocalOverwritesTarget").Checked = true;
                Click(edit, "buttonOk");
            }));
            WalletTargetLink[] links = TargetQuickList.GetWalletTargetLinksForWallet(walletPath);
            Assert.Equal(Direction.TargetOverwritesLocal, links.Single(link => link.Target is FolderTarget).Direction);
            WalletTargetLink ftp = links.Single(link => link.Target is FtpTarget);
            Assert.Equal("Office " + name, ftp.Target.Name);
            Assert.Equal(Direction.LocalOverwritesTarget, ftp.Direction);
        }
    }
}
