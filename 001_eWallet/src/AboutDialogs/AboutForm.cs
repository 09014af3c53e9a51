using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using App.Licensing;
using App.UpdateChecks;
using App.Versioning;
using DevComponents.DotNetBar;
using DBWalletDotNet;
using eWallet;
using eWallet.Properties;
using eWallet.Support;
using Clipboard = System.Windows.Forms.Clipboard;

namespace AboutDialogs
{
	internal partial class AboutForm : Office2007Form
	{
		private TrialUtilities.TrialState m_TrialState;

		private TrialExpireData m_TrialExpireData;

		private string m_SupportId;

		private string m_Version;

		private Wallet m_Wallet;

		public AboutForm(TrialUtilities.TrialState trialState, Wallet wallet)
		{
			InitializeComponent();
			m_TrialState = trialState;
			m_Wallet = wallet;
		}

		/// <summary>
		/// Returns the stored trial state, which differs from the constructor argument if
		/// registration changed it while the dialog was open.
		/// </summary>
		public TrialUtilities.TrialState GetTrialState()
		{
			return m_TrialState;
		}

		private void AboutForm_Load(object sender, EventArgs e)
		{
			if (FeatureFlagChecks.IsUpdateCheckDisabled())
			{
				buttonUpdates.Enabled = false;
			}
			m_Version = AssemblyInfo.GetVersionText();
			labelVersion.Text = string.Format(Resources.AboutVersion, m_Version);
			labelCopyright.Text = string.Format(CultureInfo.CurrentCulture, labelCopyright.Text, AssemblyInfo.GetCopyright(), AssemblyInfo.GetCompany());
			// Any encryption mode other than Aes256 is shown with the FIPS 197 wording.
			string encryption = Wallet.Encryption == DBWalletDotNet.Encryption.Aes256 ? Resources.EncryptionAes256Bit : Resources.EncryptionAes256BitFips197;
			labelEncryption.Text = string.Format(Resources.AboutEncryption, encryption);
			// This must be created before UpdateRegistrationInfo runs, because its unregistered
			// branch reads DaysLeftInTrial.
			m_TrialExpireData = new TrialExpireData();
			UpdateRegistrationInfo();
			m_SupportId = SupportIdGenerator.GetSupportId();
			// The label is shown only when an ID was produced, and its designer text is used as
			// the format string.
			if (!string.IsNullOrEmpty(m_SupportId))
			{
				labelSupportID.Visible = true;
				labelSupportID.Text = string.Format(labelSupportID.Text, m_SupportId);
			}
		}

		private void labelUrl_MarkupLinkClick(object sender, MarkupLinkClickEventArgs e)
		{
			if (!string.IsNullOrEmpty(e.HRef))
			{
				Process.Start(e.HRef);
			}
		}

		private void buttonRegister_Click(object sender, EventArgs e)
		{
			// RegisterTrial writes straight into m_TrialState through the out parameter, so the
			// refresh below sees the new state.
			TrialUtilities.RegisterTrial(m_TrialExpireData, out m_TrialState, m_Wallet);
			UpdateRegistrationInfo();
		}

		private void buttonHowToBuy_Click(object sender, EventArgs e)
		{
			Process.Start(Resources.PurchaseUrl);
		}

		private void buttonUpdates_Click(object sender, EventArgs e)
		{
			Program.FontService.UpdateService.CheckForUpdates(true);
		}

		/// <summary>
		/// Escape closes the dialog, and returning true stops further handling of the key.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Escape)
			{
				Close();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void UpdateRegistrationInfo()
		{
			bool registered = false;
			// Both Unlocked and Registration count as registered, and every other state shows the
			// days left in the trial.
			if (m_TrialState == TrialUtilities.TrialState.Unlocked || m_TrialState == TrialUtilities.TrialState.Registration)
			{
				registered = true;
			}
			if (registered)
			{
				labelRegisteredInfo.Text = Resources.RegisteredVersion;
			}
			else
			{
				// Only exactly 1 day takes the singular string; for example, 5 formats the plural
				// string with 5, and 0 also takes the plural form.
				labelRegisteredInfo.Text = m_TrialExpireData.DaysLeftInTrial == 1 ? Resources.UnregisteredVersionDayLeft : string.Format(Resources.UnregisteredVersionDaysLeft, m_TrialExpireData.DaysLeftInTrial);
			}
			labelRegistrationName.Visible = registered;
			labelRegistrationKey.Visible = registered;
			buttonRegister.Visible = !registered;
			buttonHowToBuy.Visible = !registered;
			if (registered)
			{
				// A registered name starting with this prefix hides the name, the key and both
				// buttons, leaving only the registered text; the check is ordinal and
				// case-sensitive.
				if (TrialUtilities.RegistrationName.StartsWith("CALTERIO", StringComparison.Ordinal))
				{
					labelRegistrationName.Visible = false;
					labelRegistrationKey.Visible = false;
					buttonRegister.Visible = false;
					buttonHowToBuy.Visible = false;
					return;
				}
				labelRegistrationKey.Text = string.Format(Resources.AboutRegistrationKey, TrialUtilities.RegistrationKey);
				labelRegistrationName.Text = string.Format(Resources.AboutRegistrationName, TrialUtilities.RegistrationName);
			}
		}

		private void labelSupportID_Click(object sender, EventArgs e)
		{
			try
			{
				// If the clipboard cannot be set, the ExternalException is swallowed and no toast
				// appears.
				Clipboard.SetText(m_SupportId);
				ToastNotification.Show(this, Resources.CopiedToClipboardSupportID, eToastPosition.BottomCenter);
			}
			catch (ExternalException)
			{
			}
		}

		private void labelVersion_Click(object sender, EventArgs e)
		{
			try
			{
				Clipboard.SetText(m_Version);
				ToastNotification.Show(this, Resources.CopiedToClipboardVersion, eToastPosition.MiddleCenter);
			}
			catch (ExternalException)
			{
			}
		}

		private void labelWhatsNew_Click(object sender, EventArgs e)
		{
			// The using block disposes the form once the modal dialog returns.
			using (WhatsNewForm whatsNewForm = new WhatsNewForm())
			{
				whatsNewForm.ShowDialog();
			}
		}
	}
}
