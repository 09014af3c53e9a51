/*
 * FTP sync against a real FTP server on this machine: Debian's pyftpdlib, started on 127.0.0.1 with
 * a free port, one user and a temporary folder, and stopped when the tests end. Both directions of
 * a two-way sync, a password the server refuses, and the connection test of the set-up dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using SyncDotNet;
using Xunit;

namespace SyncDotNet.Tests
{
    public sealed class FtpServer : IDisposable
    {
        internal const string User = "walletuser";
        internal const string Password = "ftp-secret";
        private const string Script = "import sys, logging\n"
            + "from pyftpdlib.authorizers import DummyAuthorizer\n"
            + "from pyftpdlib.handlers import FTPHandler\n"
            + "from pyftpdlib.servers import FTPServer\n"
            + "logging.basicConfig(level=logging.ERROR)\n"
            + "a = DummyAuthorizer()\n"
            + "a.add_user(sys.argv[1], sys.argv[2], sys.argv[3], perm='elradfmw')\n"
            + "FTPHandler.authorizer = a\n"
            + "s = FTPServer(('127.0.0.1', 0), FTPHandler)\n"
            + "print(s.socket.getsockname()[1], flush=True)\n"
            + "s.serve_forever()\n";
        private readonly Process process;

        public FtpServer()
        {
            Folder = TestWallets.NewFolder();
            string python = File.Exists("/usr/bin/python3") ? "/usr/bin/python3" : "python3";
            var start = new ProcessStartInfo(python, string.Format("-c \"{0}\" {1} {2} \"{3}\"", Script.Replace("\"", "\\\""), User, Password, Folder))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            process = Process.Start(start);
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            string line = process.StandardOutput.ReadLine();
            if (line == null)
                throw new InvalidOperationException("The FTP server (python3-pyftpdlib) did not start.");
            Port = int.Parse(line.Trim());
        }

        public string Folder { get; }
        public int Port { get; }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit(5000);
            process.Dispose();
        }
    }

    public class FtpSyncTests : IClassFixture<FtpServer>
    {
        private readonly FtpServer server;
        private readonly string localPath;
        private readonly string serverFolder;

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
            string copy = Path.Combine(serverFolder, Path.GetFileName(localPath));
            Assert.Equal(new[] { "Mail" }, TestWallets.Cards(copy));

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
            Assert.Equal(new[] { true, true }, asked);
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
            Assert.True(string.IsNullOrEmpty(FtpTarget.TestConnection(ServerType.Ftp, "127.0.0.1", server.Port, folder, FtpServer.User, FtpServer.Password, null)));

            var asked = new List<bool>();
            Assert.True(string.IsNullOrEmpty(FtpTarget.TestConnection(ServerType.Ftp, "127.0.0.1", server.Port, folder, FtpServer.User, null,
                (name, wrong) => { asked.Add(wrong); return asked.Count == 1 ? "bad" : FtpServer.Password; })));
            Assert.Equal(new[] { false, true }, asked);

            Assert.False(string.IsNullOrEmpty(FtpTarget.TestConnection(ServerType.Ftp, "127.0.0.1", server.Port, folder, FtpServer.User, "bad", null)));
            Assert.False(string.IsNullOrEmpty(FtpTarget.TestConnection(ServerType.Ftp, "127.0.0.1", server.Port, folder, FtpServer.User, null, (n, w) => "")));
        }
    }
}
