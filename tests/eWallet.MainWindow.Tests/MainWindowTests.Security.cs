/*
 * Tests of the Security Manager's password and lock-option screens, and of the clipboard that is
 * cleared when the program closes.
 */
using System.Windows.Forms;
using DBWalletDotNet;
using DevComponents.DotNetBar.Controls;
using Xunit;
using Clipboard = System.Windows.Forms.Clipboard;

namespace eWallet.MainWindow.Tests
{
    public partial class MainWindowTests
    {
        /// <summary>Enters the current password on the Security Manager's change screen and goes on.</summary>
        private static void EnterCurrentPassword(Form form, string password)
        {
            // Used before a new password is saved or the password is removed; the test below does
            // both, and each time it gives the current password first.
            Press(form, "changePasswordButton");
            Enter(form, "currentPasswordTextbox", password);
            Press(form, "nextEnterPasswordButton");
        }

        private static void SaveNewPassword(Form form, string password)
        {
            // Both boxes get the same text, so a mismatch never stops the save.
            Enter(form, "newPasswordTextbox", password);
            Enter(form, "newPasswordConfirmationTextbox", password);
            Press(form, "saveNewPasswordButton");
        }

        /// <summary>
        /// Runs every step in one Security Manager session: pw is changed to changed, then removed
        /// with the no-password box, then a password is set again; the reopened file must refuse
        /// changed and accept set again.
        /// </summary>
        [Fact]
        public void SecurityManagerChangesRemovesAndSetsThePassword()
        {
            string path = StartOn("Secure");
            bool removed = false, set = false;
            answers["SecurityManagerForm"] = form =>
            {
                EnterCurrentPassword(form, "pw");
                SaveNewPassword(form, "changed");
                EnterCurrentPassword(form, "changed");
                Find<CheckBoxX>(form, "noPasswordCheckbox").Checked = true;
                Press(form, "saveNewPasswordButton");
                // Leaving the lock options goes back to the screen that the wallet's state picks.
                Press(form, "lockOptionsButton");
                Press(form, "cancelButton");
                // Which panel is visible shows the form's state: no password after removal, and a
                // password after it is set again.
                removed = Find<Control>(form, "hasNoPasswordPanel").Visible;
                Press(form, "setPasswordButton");
                SaveNewPassword(form, "set again");
                set = Find<Control>(form, "hasPasswordPanel").Visible;
                form.Close();
            };
            Click("securityManagerButton");
            AssertNoErrors();
            Assert.True(removed);
            Assert.True(set);
            window.Close();
            Pump();
            using (Wallet wallet = new Wallet())
            {
                // The file is opened without a password, so ProvidePassword's result can be
                // checked for each candidate.
                wallet.Open(path, false);
                Assert.False(wallet.ProvidePassword("changed"));
                Assert.True(wallet.ProvidePassword("set again"));
            }
        }

        /// <summary>
        /// Checks that the three entered numbers are stored in the wallet, read back as attempts,
        /// lockout minutes and inactive minutes.
        /// </summary>
        [Fact]
        public void LockOptionsAreStoredInTheWalletAndZeroAttemptsAreRefused()
        {
            string path = StartOn("Locks");
            bool refused = false;
            answers["SecurityManagerForm"] = form =>
            {
                Press(form, "lockOptionsButton");
                Find<CheckBoxX>(form, "badPasswordLockCheckbox").Checked = true;
                Find<CheckBoxX>(form, "inactivityLockCheckbox").Checked = true;
                // Zero attempts are refused: the box, whose least value is 1, does not keep it.
                Enter(form, "badPasswordAttemptsIntegerInput", "0");
                // refused is true when the box no longer shows 0 after that entry.
                refused = Find<Control>(form, "badPasswordAttemptsIntegerInput").Text != "0";
                // 3 is entered after the refused 0, so the saved value comes from a valid entry.
                Enter(form, "badPasswordAttemptsIntegerInput", "3");
                Enter(form, "lockoutMinutesIntegerInput", "20");
                Enter(form, "inactiveMinutesIntegerInput", "7");
                Press(form, "okButton");
                form.Close();
            };
            Click("securityManagerButton");
            AssertNoErrors();
            Assert.True(refused);
            window.Close();
            Pump();
            using (Wallet wallet = OpenWallet(path))
            {
                Assert.Equal(new[] { 3, 20, 7 }, new[] { wallet.FailedPasswordMaximumAttempts, wallet.FailedPasswordLockoutDurationInMinutes, wallet.MinutesOfInactivityAllowed });
            }
        }

        [Fact]
        public void ClosingTheWindowClearsTheClipboard()
        {
            // Setting this to false turns clearing on close on for this test; the 4111 placed on
            // the clipboard must be gone once the window closes and Pump runs the close handling.
            Settings["DisableClipboardClearOnClose"] = false;
            StartOn("Clip");
            Clipboard.SetText("4111");
            window.Close();
            Pump();
            Assert.False(Clipboard.ContainsText());
            AssertNoErrors();
        }
    }
}
