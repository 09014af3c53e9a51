/*
 * Tests of the Security Manager as the main window opens it: a password set from the open-time
 * warning, the hint in the password prompt, and the emergency reset-card wizard, whose keys reset a
 * forgotten password from the password prompt.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DBWalletDotNet;
using Xunit;

namespace eWallet.MainWindow.Tests
{
    public partial class MainWindowTests
    {
        /// <summary>Clicks the middle of a link label's text, through the mouse events a real click raises.</summary>
        private static void ClickLink(Control form, string name)
        {
            LinkLabel link = Find<LinkLabel>(form, name);
            // The click lands in the middle of the text rather than of the control, because the
            // label can be wider than its text; Min keeps the point inside when the text is wider.
            // For a 200-pixel label with text 80 wide, x is 40.
            int textWidth = Math.Min(link.Width, TextRenderer.MeasureText(link.Text, link.Font).Width);
            MouseEventArgs args = new MouseEventArgs(MouseButtons.Left, 1, textWidth / 2, link.Height / 2, 0);
            // Move, down and up are raised in the order a real click gives, through reflection
            // because these handlers are protected.
            foreach (string handler in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(link, new object[] { args });
        }

        /// <summary>True when no two shown controls of the password prompt overlap and words lead into the date of its last line.</summary>
        private static bool PromptReadable(Form form)
        {
            // Only visible controls are compared, since hidden panels may share space with shown
            // ones.
            Control[] shown = form.Controls.Cast<Control>().Where(control => control.Visible).ToArray();
            string line = Find<Control>(form, "labelPasswordLastSet").Text;
            // Every shown control is compared with every other one. Both today's and yesterday's
            // long date are accepted, so a run that crosses midnight still passes, and IndexOf
            // must be above 0 so that some text comes before the date.
            return !shown.Any(control => shown.Any(other => other != control && other.Bounds.IntersectsWith(control.Bounds)))
                && new[] { DateTime.Now, DateTime.Now.AddDays(-1) }.Any(day => line.IndexOf(day.ToLongDateString()) > 0);
        }

        /// <summary>
        /// Starts a wallet made without a password and sets pw and a hint from the warning's
        /// button. It then checks that the open wallet refuses a wrong current password and that
        /// the hint shows at the prompt when the wallet is reopened.
        /// </summary>
        [Fact]
        public void PasswordSetFromTheOpenTimeWarningProtectsTheOpenWalletAndItsHintShowsAtReopen()
        {
            string path = Path.Combine(folder, "Bare.wlt");
            // The wallet is made through the library alone, and Start is expected to show the
            // no-password warning for it.
            WalletBase.Create(path, null, null);
            answers["NoPasswordWarningDialog"] = form => Press(form, "buttonSetPassword");
            answers["SecurityManagerForm"] = form =>
            {
                Enter(form, "newPasswordTextbox", "pw");
                Enter(form, "newPasswordConfirmationTextbox", "pw");
                Enter(form, "hintTextbox", "my hint");
                Press(form, "saveNewPasswordButton");
            };
            Start(path);
            bool refused = false, noPasswordShown = true;
            // Replaces the first Security Manager answer; this one only reads the state and tries
            // a wrong current password, then closes.
            answers["SecurityManagerForm"] = form =>
            {
                noPasswordShown = Find<Control>(form, "hasNoPasswordPanel").Visible;
                Press(form, "changePasswordButton");
                Enter(form, "currentPasswordTextbox", "wrong");
                Press(form, "nextEnterPasswordButton");
                refused = Find<Control>(form, "currentPasswordErrorLabel").Visible;
                form.Close();
            };
            Click("securityManagerButton");
            Assert.False(noPasswordShown);
            Assert.True(refused);
            Click("buttonHomeLockWallet");
            string hint = null;
            bool readable = false;
            // Opens the hint, keeps its text only when the label is visible, checks the layout,
            // then enters pw so the reopening can finish.
            answers["EnterPasswordForm"] = form =>
            {
                ClickLink(form, "toggleHintLabel");
                hint = Find<Control>(form, "hintLabel").Visible ? Find<Control>(form, "hintLabel").Text : null;
                readable = PromptReadable(form);
                Enter(form, "textBoxPassword", "pw");
                Press(form, "buttonOK");
            };
            // The window is closed and started again on the same path, so the prompt answered
            // above is the one shown during reopening.
            window.Close();
            Start(path);
            Assert.Equal("my hint", hint);
            Assert.True(readable);
            Assert.Equal("Bare", Tree.Nodes[0].Text);
            AssertNoErrors();
        }

        /// <summary>
        /// Runs the reset-card wizard and keeps the four keys and the safe location it shows, then
        /// at the next open uses the keys to replace the forgotten password with new.
        /// </summary>
        [Fact]
        public void ResetCardWizardLeadsToFinishAndItsKeysResetAForgottenPassword()
        {
            string path = StartOn("Reset");
            string[] keys = null;
            string location = null;
            bool leftWizard = false, viewClosed = false;
            answers["SecurityManagerForm"] = form =>
            {
                Press(form, "managePasswordResetButton");
                Press(form, "welcomeNextButton");
                Enter(form, "safeLocationTextBox", "Desk");
                foreach (string next in new[] { "safeLocationNext", "chooseCategoryNext", "createCardNext", "cardCreatedNext" })
                    Press(form, next);
                // Each label reads Key1: and so on, followed by the key, so that prefix is cut off
                // to leave the key alone.
                keys = new[] { 1, 2, 3, 4 }.Select(key => Find<Control>(form, "key" + key + "Label").Text.Replace("Key" + key + ": ", "")).ToArray();
                Press(form, "noPrinterNext");
                location = Find<Control>(form, "showSafeLocationLabel").Text;
                Press(form, "setupCompleteNext");
                leftWizard = Find<Control>(form, "hasPasswordPanel").Visible;
                Press(form, "managePasswordResetButton");
                Press(form, "viewCardButton");
                // The view button is expected to end the dialog with OK; the form is closed here
                // only when it did not, so a failed step does not leave it open.
                viewClosed = form.DialogResult == DialogResult.OK;
                if (!viewClosed)
                    form.Close();
            };
            Click("securityManagerButton");
            Pump();
            Assert.True(viewClosed);
            // No Security Manager may still be visible once the dialog has returned.
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), form => form is SecurityManagerForm && form.Visible);
            Assert.Equal("Desk", location);
            Assert.True(leftWizard);
            window.Close();
            // At the next open, "Forgot password" takes the keys and a new password; the prompt then opens the wallet with it.
            bool offered = false, readable = false;
            // BeginInvoke defers the steps until the prompt runs its own message loop, so the
            // clicks act on a shown form.
            answers["EnterPasswordForm"] = form => form.BeginInvoke(new MethodInvoker(() =>
            {
                offered = Find<Control>(form, "forgotPasswordLabel").Visible;
                ClickLink(form, "toggleHintLabel");
                readable = PromptReadable(form);
                // The forgot link leads to the PasswordResetForm answered below, and new is then
                // typed at the prompt; if the error label shows, Cancel ends the prompt instead of
                // leaving it open.
                ClickLink(form, "forgotPasswordLabel");
                Enter(form, "textBoxPassword", "new");
                Press(form, "buttonOK");
                if (Find<Control>(form, "errorLabel").Visible)
                    Press(form, "buttonCancel");
            }));
            answers["PasswordResetForm"] = form =>
            {
                // keys[0] to keys[3] go into boxes 1 to 4, the order in which they were read from
                // the wizard.
                for (int key = 0; key < 4; key++)
                    Enter(form, "textBoxKey" + (key + 1), keys[key]);
                Enter(form, "textBoxPassword", "new");
                Enter(form, "textBoxConfirm", "new");
                Press(form, "buttonReset");
                if (form.DialogResult != DialogResult.OK)
                    form.Close();
            };
            Start(path);
            Assert.True(offered && readable);
            // The wallet's name as the first tree node shows that the wallet opened after the
            // reset.
            Assert.Equal("Reset", Tree.Nodes[0].Text);
            AssertNoErrors();
            window.Close();
            Pump();
            using (Wallet wallet = new Wallet())
            {
                wallet.Open(path, false);
                // The file must now accept the password set through the reset.
                Assert.True(wallet.ProvidePassword("new"));
            }
        }
    }
}
