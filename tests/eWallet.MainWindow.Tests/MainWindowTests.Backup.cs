/*
 * Tests of the automatic backup that the main window makes when its wallet closes. (The print
 * preview has no test: without a printer queue Mono's preview shows "No printers are installed."
 * and never asks the window to draw a page.)
 */
using System.IO;
using System.Linq;
using Xunit;

namespace eWallet.MainWindow.Tests
{
    public partial class MainWindowTests
    {
        [Fact]
        public void ClosingTheWindowBacksTheWalletUpAndKeepsTheNewestFiveCopies()
        {
            Settings["DisableAutoBackup"] = false;
            string path = StartOn("Kept");
            string backups = (string)typeof(MainForm).Assembly.GetType("App.Storage.AppFolders").GetMethod("EnsureUserAppDataFolder").Invoke(null, new object[] { true });
            foreach (string earlier in Directory.GetFiles(backups, "*-Kept.wlt.backup"))
                File.Delete(earlier);
            for (int day = 1; day <= 6; day++)
                File.WriteAllText(Path.Combine(backups, "2000010" + day + "-120000-0-Kept.wlt.backup"), "old");
            window.Close();
            Pump();
            string[] kept = Directory.GetFiles(backups, "*-Kept.wlt.backup").OrderBy(name => name).ToArray();
            Assert.Equal(5, kept.Length);
            Assert.Equal(new[] { "20000103", "20000104", "20000105", "20000106" }, kept.Take(4).Select(name => Path.GetFileName(name).Substring(0, 8)));
            Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(kept[4]));
            AssertNoErrors();
        }
    }
}
