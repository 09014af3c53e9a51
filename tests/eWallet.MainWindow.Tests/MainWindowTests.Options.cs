/*
 * Tests of the Options dialog, which keeps its choices in the user settings and in the wallet, and
 * of the About box's update check.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DBWalletDotNet;
using DevComponents.DotNetBar.Controls;
using Xunit;

namespace eWallet.MainWindow.Tests
{
    public partial class MainWindowTests
    {
        [Fact]
        public void OptionsDialogStoresItsChoicesAndShowsThemWhenOpenedAgain()
        {
            Settings["DisableAutoBackup"] = false;
            string path = StartOn("Options");
            string[] boxes = { "checkBoxAutoBackup", "checkBoxShowHiddenFields" };
            answers["OptionsForm"] = form =>
            {
                foreach (string box in boxes)
                    Find<CheckBoxX>(form, box).Checked = !Find<CheckBoxX>(form, box).Checked;
                Press(form, "buttonOK");
            };
            Click("appButtonOptions");
            bool[] shown = null;
            answers["OptionsForm"] = form =>
            {
                shown = boxes.Select(box => Find<CheckBoxX>(form, box).Checked).ToArray();
                Press(form, "buttonCancel");
            };
            Click("appButtonOptions");
            AssertNoErrors();
            Assert.Equal(new[] { false, true }, shown);
            Assert.True((bool)Settings["DisableAutoBackup"]);
            window.Close();
            Pump();
            using (Wallet wallet = OpenWallet(path))
                Assert.Equal(ShowHide.Show, wallet.Cards.HiddenFields);
        }

        [Fact]
        public void AboutBoxUpdateCheckSaysThereIsNoUpdate()
        {
            StartOn("Update");
            string said = null;
            // Mono's message box draws its text itself and keeps it in a field.
            answers["MessageBoxForm"] = form =>
            {
                said = (string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                form.Close();
            };
            // The box opens from the About box's own button, so it is pressed once the About box waits.
            answers["AboutForm"] = form => form.BeginInvoke(new MethodInvoker(() =>
            {
                Press(form, "buttonUpdates");
                form.Close();
            }));
            Click("buttonAbout");
            AssertNoErrors();
            Assert.Equal("No update is available: you have the latest version.", said);
        }
    }
}
