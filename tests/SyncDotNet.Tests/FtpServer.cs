/*
 * A real FTP server on this machine for the tests: Debian's pyftpdlib, started on 127.0.0.1 with
 * a free port, one user and a temporary folder, and stopped when disposed. Also built into the
 * dialog tests, whose FTP location test reaches it.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace SyncDotNet.Tests
{
    public sealed class FtpServer : IDisposable
    {
        internal const string User = "walletuser";
        internal const string Password = "ftp-secret";
        /// <summary>
        /// Python script passed with -c. argv[1..3] are the user, the password and the home folder,
        /// and the permission string gives that user full read and write rights. Binding port 0
        /// lets the system pick a free port, which is printed and flushed before serve_forever
        /// blocks, so the constructor can read it.
        /// </summary>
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
            Folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "remote", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            string python = File.Exists("/usr/bin/python3") ? "/usr/bin/python3" : "python3";
            // Double quotes in the script are escaped so the whole script stays one -c argument,
            // and the folder is quoted in case its path holds spaces.
            var start = new ProcessStartInfo(python, string.Format("-c \"{0}\" {1} {2} \"{3}\"", Script.Replace("\"", "\\\""), User, Password, Folder))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            process = Process.Start(start);
            // Standard error is read and thrown away in the background, so the server cannot stall
            // on a full pipe.
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            // Blocks until the server prints its port; null means standard output closed first, as
            // when python3 or pyftpdlib cannot be started.
            string line = process.StandardOutput.ReadLine();
            if (line == null)
                throw new InvalidOperationException("The FTP server (python3-pyftpdlib) did not start.");
            Port = int.Parse(line.Trim());
        }

        public string Folder { get; }
        public int Port { get; }

        public void Dispose()
        {
            // Kill is only sent while the process runs, and the wait after it is capped at five
            // seconds.
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit(5000);
            process.Dispose();
        }
    }
}
