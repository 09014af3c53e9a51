using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace eWallet
{
	public partial class EnterPasswordForm : OfficeForm
	{
		private DBWalletDotNet.Wallet _walletToCheckAgainst;
		private string _walletFilePath;
		private string _passwordToVerifyAgainst;
		private string _hintToVerifyAgainst;
		private bool _verifyAgainstWallet;
		private bool _maximumPasswordAttemptsExceeded;

		public EnterPasswordForm(DBWalletDotNet.Wallet walletToCheckAgainst, string walletFilePath, bool verifyAgainstWallet,
		                         string passwordToVerifyAgainst, string hintToVerifyAgainst)
		{
			InitializeComponent();

			_walletToCheckAgainst = walletToCheckAgainst;
			_walletFilePath = walletFilePath;
			_verifyAgainstWallet = verifyAgainstWallet;
			_passwordToVerifyAgainst = passwordToVerifyAgainst;
			_hintToVerifyAgainst = hintToVerifyAgainst;
		}

		public string Password
		{
			get { return textBoxPassword.Text; }
		}

		private string EscapeAmpersand(string text)
		{
			return text.Replace("&", "&&");
		}

		public bool MaximumPasswordAttemptsExceeded
		{
			get { return _maximumPasswordAttemptsExceeded; }
		}

		private void OnFormLoad(object sender, EventArgs e)
		{
			textBoxPassword.MaxLength = 255;

			if (_verifyAgainstWallet && !string.IsNullOrEmpty(_passwordToVerifyAgainst) && _walletToCheckAgainst.ProvidePassword(_passwordToVerifyAgainst))
			{
				this.DialogResult = DialogResult.OK;
			}

			// NOTE: the EscapeAmpersand method here is so we can handle filenames with ampersands
			// in DotNetBar controls that use ampersands for mnemonic keys (we replace single
			// ampersands with double ampersands to get the original ampersand, per the DotNetBar
			// documentation)
			string retrievedFileName = System.IO.Path.GetFileNameWithoutExtension(_walletFilePath);
			labelPasswordPrompt.Text = labelPasswordPrompt.Text + EscapeAmpersand(retrievedFileName) + ".";

			// if we do not have a hint, move the forgot password link up into the place of the
			// hint link and remember the freed space - otherwise set up the text of the label
			// used to show and hide the hint
			var topOffsetStorage = 0;
			if (!string.IsNullOrEmpty(_hintToVerifyAgainst))
			{
				toggleHintLabel.Text = Properties.Resources.ShowHintLabel;
				toggleHintLabel.Visible = true;
			}
			else
			{
				var linkTopStorage2 = forgotPasswordLabel.Top;

				// we do not need to change the top of the label here because we have no hint,
				// so just change the top of the forgotPasswordLabel
				forgotPasswordLabel.Top = toggleHintLabel.Location.Y;

				// next calculate the decrease in the panel heights and store it
				topOffsetStorage = linkTopStorage2 - forgotPasswordLabel.Location.Y;

				// hide the controls that are no longer needed since we have
				// no hint
				toggleHintLabel.Visible = false;
				hintLabel.Visible = false;
			}

			// the forgot password link is only offered if the wallet is open and has an emergency reset card
			bool showForgotPasswordLink = false;
			try
			{
				showForgotPasswordLink = _walletToCheckAgainst.IsOpen &&
				                         _walletToCheckAgainst.Cards.FindEmergencyResetCard() != 0;
			}
			catch (DBWalletDotNet.DBWalletException)
			{
				// ignored
			}

			// otherwise hide the forgot password link
			if (!showForgotPasswordLink)
			{
				// work out the space freed by hiding it
				if(toggleHintLabel.Top == forgotPasswordLabel.Top)
				{
					topOffsetStorage = bottomPanel.Top - forgotPasswordLabel.Location.Y;
				}
				else
				{
					topOffsetStorage = forgotPasswordLabel.Top - toggleHintLabel.Top;
				}
				forgotPasswordLabel.Visible = false;
			}

			// move the panel below up and reduce the height of the form by the amount we stored
			if (topOffsetStorage > 0)
			{
				bottomPanel.Top -= topOffsetStorage;
				this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - topOffsetStorage);
			}

			// show when the password was last set, if that is known
			if (_walletToCheckAgainst.DateTimePasswordLastSet.HasValue)
			{
				labelPasswordLastSet.Text = labelPasswordLastSet.Text + _walletToCheckAgainst.DateTimePasswordLastSet.Value.ToLongDateString() + " "
					+ _walletToCheckAgainst.DateTimePasswordLastSet.Value.ToLongTimeString() + ".";
			}
			else
			{
				labelPasswordLastSet.Text = string.Empty;
			}

			textBoxPassword.Select();
		}

		private void OnButtonOKClick(object sender, EventArgs e)
		{
			// validate that the password has a non-empty value, and if so, validate the password against
			// the wallet when we are asked to verify it
			string passwordToValidate = textBoxPassword.Text;

			if (string.IsNullOrEmpty(passwordToValidate))
			{
				errorLabel.Text = Properties.Resources.EmptyPasswordInlineError;
				errorLabel.Visible = true;
				textBoxPassword.Focus();
				this.DialogResult = DialogResult.None;
			}
			else
			{
				if (_verifyAgainstWallet)
				{
					try
					{
						if (!_walletToCheckAgainst.ProvidePassword(passwordToValidate))
						{
							errorLabel.Text = Properties.Resources.WrongPasswordError;
							errorLabel.Visible = true;
							textBoxPassword.Focus();
							textBoxPassword.SelectAll();
							this.DialogResult = DialogResult.None;
						}
					}
					catch(DBWalletDotNet.WalletLockedException)
					{
						MessageBoxEx.Show(Properties.Resources.MaximumPasswordAttemptsExceeded,
						                  Properties.Resources.MaximumPasswordAttemptsExceededCaption,
						                  MessageBoxButtons.OK,
						                  MessageBoxIcon.Error);

						// set a field so we can do special things with knowledge of the maximum
						// attempts having been exceeded
						_maximumPasswordAttemptsExceeded = true;

						this.DialogResult = DialogResult.Cancel;
					}
				}
			}
		}

		private void OnTextBoxPasswordTextChanged(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(textBoxPassword.Text))
			{
				errorLabel.Visible = false;
			}
		}

		private void OnLinkShowHide(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (hintLabel.Visible)
			{
				hintLabel.Visible = false;
				toggleHintLabel.Text = Properties.Resources.ShowHintLabel;
			}
			else
			{
				string hintText;
				if (_walletToCheckAgainst.IsOpen)
				{
					// if the wallet is open, get the wallet password hint (ignore the arg in this case),
					hintText = _walletToCheckAgainst.Hint;
				}
				else
				{
					// otherwise, use the hint provided as an argument
					hintText = _hintToVerifyAgainst;
				}

				// if the wallet has no hint, do nothing and set the text back to "Show Hint..."
				if (string.IsNullOrEmpty((hintText)))
				{
					hintLabel.Visible = false;
					toggleHintLabel.Text = Properties.Resources.ShowHintLabel;
				}
				else
				{
					hintLabel.Text = hintText;
					hintLabel.Visible = true;
					toggleHintLabel.Text = Properties.Resources.HideHintLabel;
				}
			}

			textBoxPassword.Focus();
		}

		private void OnLinkResetPassword(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// clear the inline error label (which indicates the password is wrong) and the text of the password box
			errorLabel.Visible = false;
			textBoxPassword.Clear();

			using (var resetForm = new PasswordResetForm(_walletToCheckAgainst))
			{
				resetForm.ShowDialog();
			}
		}
	}	
}
