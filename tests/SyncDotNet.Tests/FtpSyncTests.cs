/*
 * FTP sync against a real FTP server on this machine (FtpServer.cs), stopped when the tests end.
 * Both directions of a two-way sync, a password the server refuses, and the connection test of the
 * set-up dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SyncDotNet;
using Xunit;

namespace SyncDotNet.Tests
{
    /// <summary>
    /// xUnit makes one FtpServer for the whole class before its first test and disposes it after
    /// the last, so every test here shares one server process and port.
    /// </summary>
    public class FtpSyncTests : IClassFixture<FtpServer>
    {
        private readonly FtpServer server;
        private readonly string localPath;
        private readonly string serverFolder;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own server subfolder
        /// named by a 32-digit GUID, and a local wallet named Ftp plus that GUID's first six
        /// digits.
        /// </summary>
        public FtpSyncTests(FtpServer server)
        {
            this.server = server;
            string sub = Guid.NewGuid().ToString("N");
            serverFolder = Path.Combine(server.Folder, sub);
            Directory.CreateDirectory(serverFolder);
            localPath = Path.Combine(TestWallets.NewFolder(), "Ftp" + sub.Substring(0, 6) + ".wlt");
        }

        private WalletTargetLink Link(string password)
        {
            // The server's home is server.Folder, so the remote path "/" plus the subfolder name
            // lands in serverFolder.
            string folder = Path.GetFileName(serverFolder);
            var target = new FtpTarget("Server " + folder, ServerType.Ftp, "127.0.0.1", server.Port, "/" + folder, FtpServer.User, password);
            return WalletTargetLinks.CreateWalletTargetLink(target, localPath, null);
        }

        [Fact]
        public void WalletSyncsBothWaysThroughTheServer()
        {
            TestWallets.Create(localPath, "Mail");
            WalletTargetLink link = Link(FtpServer.Password);
            TestWallets.Sync(link);
            // The first sync pushes the wallet into the server folder under the same file name.
            string copy = Path.Combine(serverFolder, Path.GetFileName(localPath));
            Assert.Equal(new[] { "Mail" }, TestWallets.Cards(copy));

            // Each side then gets a card the other lacks, so only a merge in both directions
            // leaves both files with all three cards, which are listed in ordinal order.
            TestWallets.Edit(copy, w => TestWallets.Add(w, "Bank"));
            TestWallets.Edit(localPath, w => TestWallets.Add(w, "Shop"));
            // The saved password comes back from the registry with the link.
            TestWallets.Sync(TargetQuickList.GetWalletTargetLinksForWallet(localPath)[0]);
            Assert.Equal(LastResult.Success, Main.LastResult);
            Assert.Equal(new[] { "Bank", "Mail", "Shop" }, TestWallets.Cards(localPath));
            Assert.Equal(new[] { "Bank", "Mail", "Shop" }, TestWallets.Cards(copy));
        }

        [Fact]
        public void RefusedPasswordIsAskedForAgainUntilRightOrCancelled()
        {
            TestWallets.Create(localPath, "Mail");
            WalletTargetLink link = Link("wrong");
            var asked = new List<bool>();
            var answers = new Queue<string>(new[] { "still-wrong", FtpServer.Password });
            TestWallets.Sync(link, (name, lastWasWrong) => { asked.Add(lastWasWrong); return answers.Dequeue(); });
            // The stored "wrong" is refused, so the callback is asked with true and answers
            // "still-wrong". That is refused too, so it is asked again with true and gives the
            // right password. A third request would throw, because the queue is empty.
            Assert.Equal(new[] { true, true }, asked);
            // The result is Pushed because the server folder held no copy yet.
            Assert.Equal(LastResult.Pushed, Main.LastResult);
            Assert.True(File.Exists(Path.Combine(serverFolder, Path.GetFileName(localPath))));

            // No answer skips the link; no callback at all fails it with the server's reason.
            TestWallets.Sync(link, (name, lastWasWrong) => "");
            Assert.Equal(LastResult.Complete, Main.LastResult);
            Assert.Contains("No password was given", TestWallets.Log());
            TestWallets.Sync(link);
            Assert.Equal(LastResult.Error, Main.LastResult);
        }

        [Fact]
        public void NameAndPasswordSetOnASavedTargetAreKept()
        {
            TestWallets.Create(localPath);
            // No sync runs here, so the password "old" is never sent; the rename is made on the
            // link's target and read back through TargetQuickList.
            Link("old").Target.Name = "Renamed";
            Target stored = TargetQuickList.GetWalletTargetLinksForWallet(localPath)[0].Target;
            Assert.Equal("Renamed", stored.Name);
            ((FtpTarget) stored).Password = FtpServer.Password;
            Assert.Equal(FtpServer.Password, ((FtpTarget) TargetQuickList.GetWalletTargetLinksForWallet(localPath)[0].Target).Password);
            Assert.True(TargetQuickList.DoesTargetUserFriendlyNameExist("Renamed", null));
        }

        [Fact]
        public void TestConnectionReportsWhatIsWrong()
        {
            string folder = "/" + Path.GetFileName(serverFolder);
            // TestConnection returns null or empty on success and a message otherwise.
            Assert.True(string.IsNullOrEmpty(FtpTarget.TestConnection(ServerType.Ftp, "127.0.0.1", server.Port, folder, FtpServer.User, FtpServer.Password, null)));

            var asked = new List<bool>();
            Assert.True(string.IsNullOrEmpty(FtpTarget.TestConnection(ServerType.Ftp, "127.0.0.1", server.Port, folder, FtpServer.User, null,
                (name, wrong) => { asked.Add(wrong); return asked.Count == 1 ? "bad" : FtpServer.Password; })));
            // With no password given, the callback is first asked with false because nothing has
            // been refused yet. "bad" is then refused, so it is asked again with true.
            Assert.Equal(new[] { false, true }, asked);

            Assert.False(string.IsNullOrEmpty(FtpTarget.TestConnection(ServerType.Ftp, "127.0.0.1", server.Port, folder, FtpServer.User, "bad", null)));
            // An empty answer from the callback counts as a failure, not as success.
            Assert.False(string.IsNullOrEmpty(FtpTarget.TestConnection(ServerType.Ftp, "127.0.0.1", server.Port, folder, FtpServer.User, null, (n, w) => "")));
        }
    }
}
