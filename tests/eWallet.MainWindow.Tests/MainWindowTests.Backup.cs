/*
 * Tests of the print preview, whose page is read back by OCR (tesseract), and of the automatic backup
 * that the main window makes when its wallet closes. The preview needs a printer queue: without one
 * Mono's preview shows "No printers are installed." (.ci/run adds a queue that nothing is printed to.)
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace eWallet.MainWindow.Tests
{
    public partial class MainWindowTests
    {
        [Fact]
        public void PrintPreviewShowsTheCardsText()
        {
            StartOn("Print");
            string image = Path.Combine(folder, "page.png");
            answers["PrintPreviewDialog"] = form =>
            {
                // Enlarged as a user would, for a readable page.
                PrintPreviewControl preview = AllControls(form).OfType<PrintPreviewControl>().Single();
                preview.Zoom = 1.5;
                form.Size = new Size(1400, 1800);
                Pump();
                using (Bitmap page = new Bitmap(preview.Width, preview.Height))
                {
                    preview.DrawToBitmap(page, new Rectangle(Point.Empty, page.Size));
                    page.Save(image);
                }
                form.Close();
            };
            Click("appButtonPrintPreview");
            AssertNoErrors();
            using (Process ocr = Process.Start(new ProcessStartInfo("tesseract", "\"" + image + "\" stdout") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
            {
                string text = ocr.StandardOutput.ReadToEnd();
                ocr.WaitForExit();
                foreach (string shown in new[] { "Visa (Bank)", "4111", "Amex (Bank)", "3400" })
                    Assert.Contains(shown, text);
            }
        }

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
