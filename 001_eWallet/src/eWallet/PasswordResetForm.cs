/*
 * Resets a forgotten wallet password with the wallet's emergency reset card: the user types the
 * four keys printed on the card and a new password, twice, with a hint. It is opened from the
 * password prompt while the wallet is open but still locked. Reset checks the entries, then asks
 * the wallet to unlock itself with the keys and take the new password; keys that don't match
 * keep the dialog open with a message. On success the wallet is unlocked and committed with the
 * new password, and the dialog closes with OK. A wallet without a reset card can't be reset, and
 * the dialog says so.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DBWalletDotNet;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace eWallet
{
    public class PasswordResetForm : Office2007Form
    {
        private Wallet wallet;
        private LabelX labelIntro;
        private TextBoxX[] textBoxKeys;
        private TextBoxX textBoxPassword;
        private TextBoxX textBoxConfirm;
        private TextBoxX textBoxHint;
        private LabelX errorLabel;
        private ButtonX buttonReset;
        private ButtonX buttonCancel;

        public PasswordResetForm(Wallet wallet)
        {
            this.wallet = wallet;
            InitializeComponent();
            if (wallet.Cards.FindEmergencyResetCard() == 0)
            {
                labelIntro.Text = "This wallet has no emergency reset card, so its password can't be reset. Try the password hint instead.";
                buttonReset.Enabled = false;
            }
        }

        /// <summary>
        /// Returns null when the entries can be used, otherwise the reason they can't and the box to correct.
        /// </summary>
        private string CheckEntries(out Control wrongEntry)
        {
            foreach (TextBoxX key in textBoxKeys)
            {
                wrongEntry = key;
                if (key.Text.Trim().Length == 0)
                    return "Type all four keys from your emergency reset card.";
            }
            wrongEntry = textBoxPassword;
            if (textBoxPassword.Text.Length == 0)
                return Properties.Resources.EmptyPasswordInlineError;
            wrongEntry = textBoxConfirm;
            if (textBoxPassword.Text != textBoxConfirm.Text)
                return "The passwords do not match. Type the same password in both boxes.";
            wrongEntry = null;
            return null;
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            Control wrongEntry;
            string error = CheckEntries(out wrongEntry);
            if (error == null)
            {
                try
                {
                    if (wallet.ResetPassword(textBoxKeys[0].Text.Trim(), textBoxKeys[1].Text.Trim(), textBoxKeys[2].Text.Trim(), textBoxKeys[3].Text.Trim(),
                        textBoxPassword.Text, textBoxHint.Text))
                    {
                        wallet.Commit();
                        return;
                    }
                    error = "These keys don't match the emergency reset card of this wallet. Check them and try again.";
                    wrongEntry = textBoxKeys[0];
                }
                catch (DBWalletException)
                {
                    Dialogs.ErrorDialogs.ShowCommitError(Properties.Resources.ErrorCommitCaption, "The new password could not be saved in the wallet.");
                    wallet.Rollback();
                }
            }
            errorLabel.Text = error ?? string.Empty;
            errorLabel.Visible = error != null;
            DialogResult = DialogResult.None;
            if (wrongEntry != null)
                wrongEntry.Focus();
        }

        private void InitializeComponent()
        {
            labelIntro = new LabelX { Name = "labelIntro", Text = "Type the four keys printed on your emergency reset card, then choose a new password.", Location = new Point(12, 8), Size = new Size(376, 34) };
            textBoxKeys = new TextBoxX[4];
            for (int i = 0; i < textBoxKeys.Length; i++)
            {
                textBoxKeys[i] = new TextBoxX { Name = "textBoxKey" + (i + 1), Location = new Point(140, 48 + i * 28), Size = new Size(248, 20) };
                Controls.Add(new LabelX { Text = string.Format("Key {0}:", i + 1), Location = new Point(12, 48 + i * 28), Size = new Size(125, 20) });
            }
            textBoxPassword = new TextBoxX { Name = "textBoxPassword", Location = new Point(140, 166), Size = new Size(248, 20), UseSystemPasswordChar = true, MaxLength = 255 };
            textBoxConfirm = new TextBoxX { Name = "textBoxConfirm", Location = new Point(140, 194), Size = new Size(248, 20), UseSystemPasswordChar = true, MaxLength = 255 };
            textBoxHint = new TextBoxX { Name = "textBoxHint", Location = new Point(140, 222), Size = new Size(248, 20) };
            errorLabel = new LabelX { Name = "errorLabel", Location = new Point(12, 250), Size = new Size(376, 34), ForeColor = Color.Firebrick, Visible = false };
            buttonReset = new ButtonX { Name = "buttonReset", Text = "Reset", Location = new Point(232, 290), Size = new Size(75, 24), DialogResult = DialogResult.OK };
            buttonCancel = new ButtonX { Name = "buttonCancel", Text = "Cancel", Location = new Point(313, 290), Size = new Size(75, 24), DialogResult = DialogResult.Cancel };
            buttonReset.Click += new EventHandler(buttonReset_Click);

            Controls.Add(new LabelX { Text = "New password:", Location = new Point(12, 166), Size = new Size(125, 20) });
            Controls.Add(new LabelX { Text = "Confirm password:", Location = new Point(12, 194), Size = new Size(125, 20) });
            Controls.Add(new LabelX { Text = "Password hint:", Location = new Point(12, 222), Size = new Size(125, 20) });
            Controls.AddRange(textBoxKeys);
            Controls.AddRange(new Control[] { labelIntro, textBoxPassword, textBoxConfirm, textBoxHint, errorLabel, buttonReset, buttonCancel });
            AcceptButton = buttonReset;
            CancelButton = buttonCancel;
            ClientSize = new Size(400, 326);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "PasswordResetForm";
            Text = "Reset Password";
        }
    }
}
