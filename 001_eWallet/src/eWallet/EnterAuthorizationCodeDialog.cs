/*
 * Modal dialog that asks for an authorization code for a device target, sends it to the target and
 * records whether the target accepted it. On load, the target's name is formatted into the label
 * text. The submit button carries DialogResult.OK, so the click handler keeps the dialog open by
 * resetting DialogResult to None for an empty code or a retry. It forces Cancel when communication
 * fails or the user declines to retry. Callers read AuthorizationCodeValidated after ShowDialog
 * returns.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using SyncDotNet;
using System.IO;
using CalterioMessageDialog = eWallet.CalterioMessageForm;

namespace eWallet
{
	public partial class EnterAuthorizationCodeDialog : DevComponents.DotNetBar.Office2007Form
	{
        private IPhoneTarget iPhoneTarget;
        /// <summary>
        /// Stays false until ProvideAccessCode returns true.
        /// </summary>
        private bool authorizationCodeValidated;

        public EnterAuthorizationCodeDialog(IPhoneTarget iPhoneTarget)
		{
			this.InitializeComponent();
            this.iPhoneTarget = iPhoneTarget;
		}

        public bool AuthorizationCodeValidated
        {
            get { return authorizationCodeValidated; }
        }

        private void EnterAuthorizationCodeDialog_Load(object sender, EventArgs e)
        {
            // The resource text of the label serves as a format string, and its placeholder
            // receives the target's name.
            this.labelTitle.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, this.labelTitle.Text, this.iPhoneTarget.Name);
        }

        private void buttonSubmit_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(this.textBoxCode.Text))
            {
                MessageBoxEx.Show(Properties.Resources.you_must_enter_authorization_code_msg, Properties.Resources.you_must_enter_authorization_code_title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Without this reset, the OK result assigned in the designer would close the
                // dialog on empty input.
                this.DialogResult = DialogResult.None;
                this.textBoxCode.Focus();
                return;
            }

            try
            {
                // The text box upper-cases input, so the code is always sent in upper case.
                this.authorizationCodeValidated = this.iPhoneTarget.ProvideAccessCode(this.textBoxCode.Text);
            }
            catch (SyncException)
            {
                MessageBoxEx.Show(Properties.Resources.problem_communicating_with_device_msg, Properties.Resources.problem_communicating_with_device_title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // A communication failure closes the dialog as Cancel and leaves
                // authorizationCodeValidated unchanged.
                this.DialogResult = DialogResult.Cancel;
                return;
            }
            catch (IOException)
            {
                MessageBoxEx.Show(Properties.Resources.problem_communicating_with_device_msg, Properties.Resources.problem_communicating_with_device_title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.DialogResult = DialogResult.Cancel;
                return;
            }

            if (!this.authorizationCodeValidated)
            {
                using (var calterioMessageDialog = new CalterioMessageDialog(Properties.Resources.invalid_auth_code_msg, Properties.Resources.invalid_auth_code_title, MessageBoxIcon.Exclamation, false, false, Properties.Resources.retry_button_text, String.Empty))
                {
                    // Cancelling the retry prompt ends this dialog as Cancel. Any other answer
                    // keeps it open for another attempt.
                    if (calterioMessageDialog.ShowDialog() == DialogResult.Cancel)
                    {
                        this.DialogResult = DialogResult.Cancel;
                        return;
                    }

                    this.DialogResult = DialogResult.None;
                    this.textBoxCode.Focus();
                }
            }
        }
	}
}
