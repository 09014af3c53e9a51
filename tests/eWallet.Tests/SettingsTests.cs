/*
 * The user settings across starts of the program, each start run by Program.Main with the program's own
 * configuration file: a saved setting is read by the next start, and a damaged settings file is moved aside.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using CalterioDotNetLibrary;
using Xunit;

namespace eWallet.Tests
{
    public class SettingsTests
    {
        private static readonly string bin = AppDomain.CurrentDomain.BaseDirectory;
        private static readonly string exe = Path.Combine(bin, "eWallet.exe");

        /// <summary>
        /// Starts the program in an AppDomain of its own with the debugflags argument, whose dialog instance this
        /// process holds, so the start ends after reading the settings; then runs the given step in that domain.
        /// Named as the program's own domain, it keeps its settings in the program's settings file.
        /// </summary>
        private static string Start(CrossAppDomainDelegate step, string value)
        {
            AppDomain domain = AppDomain.CreateDomain("eWallet.exe", null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = exe + ".config" });
            try
            {
                domain.SetData("value", value);
                using (OneApplicationInstance held = new OneApplicationInstance("eWalletDebugFlags"))
                {
                    Assert.False(held.BringAlreadyRunningApplicationToForeground(null));
                    domain.ExecuteAssembly(exe, new[] { "debugflags" });
                }
                domain.DoCallBack(step);
                return (string)domain.GetData("value");
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static ApplicationSettingsBase Settings
        {
            get { return (ApplicationSettingsBase)Type.GetType("eWallet.Properties.Settings, eWallet").GetProperty("Default").GetValue(null); }
        }

        private static void Save()
        {
            Settings["DatabaseFile"] = AppDomain.CurrentDomain.GetData("value");
            Settings.Save();
        }

        private static void Read()
        {
            AppDomain.CurrentDomain.SetData("value", Settings["DatabaseFile"]);
        }

        [Fact]
        public void ASavedSettingIsReadByTheNextStart()
        {
            string wallet = "/tmp/" + Guid.NewGuid().ToString("N") + ".wlt";
            Start(Save, wallet);
            Assert.Equal(wallet, Start(Read, null));
        }

        [Fact]
        public void ADamagedSettingsFileIsMovedAsideByTheStartAndTheNextStartWorks()
        {
            Start(Save, "any");
            // The settings file just saved; others are left by runs from other folders.
            string file = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "user.config", SearchOption.AllDirectories)
                .Where(path => path.Contains("eWallet.exe_")).OrderBy(File.GetLastWriteTimeUtc).Last();
            int movedAside = Directory.GetFiles(Path.GetDirectoryName(file), "bad.user.*.config").Length;
            File.WriteAllText(file, "damaged");
            using (Process program = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false }))
            {
                // The start's warning is answered with Return, as a user would.
                for (int i = 0; i < 120 && !program.WaitForExit(500); i++)
                    Process.Start(new ProcessStartInfo("xdotool", "search --onlyvisible --name \"^Settings reset$\" windowfocus key Return") { UseShellExecute = false }).WaitForExit();
                Assert.True(program.HasExited);
            }
            Assert.False(File.Exists(file));
            Assert.Equal(movedAside + 1, Directory.GetFiles(Path.GetDirectoryName(file), "bad.user.*.config").Length);
            Assert.Equal("", Start(Read, null));
        }
    }
}
