using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DBWalletDotNet;
using ListSorting;
using SyncDotNet;
using Main = SyncDotNet.Main;

namespace eWallet
{
	public partial class SyncConfirmationForm : Office2007Form
	{
		private const int MIN_COL_WIDTH = 30;

		private bool isSortingAscending;
		private bool m_bCalledByOtherThread;
		private MainForm.SyncStartMethod m_syncMethod;
		private List<WalletTargetLink> walletTargetLinks;
		private List<WalletTargetLink> WalletTargetLinksToSync;
		private Dictionary<string, string> DBWalletCachedPasswords;
		private bool startedSyncing;
		private static Thread syncingThread;

		/// <summary>
		/// Determines if this dialog box is asking for confirmation/cancel from the user (false) or declaring that
		/// the sync operation is in progress and the user can hit cancel (true).
		/// </summary>
		private bool isSyncInProgress;

		public SyncConfirmationForm(MainForm.SyncStartMethod syncMethod, bool isAlreadySyncing)
		{
			InitializeComponent();

			isSortingAscending = true;

			m_syncMethod = syncMethod;
			isSyncInProgress = isAlreadySyncing;

			// If we're on the command line, this form will be the main window, and appear in the taskbar.
			if (syncMethod == MainForm.SyncStartMethod.CommandLine)
			{
				StartPosition = FormStartPosition.CenterScreen;
				ShowInTaskbar = true;
			}

			ReadPersistedData();
		}

		public bool AreWalletsAvailableForSyncing()
		{
			return walletTargetLinks != null && walletTargetLinks.Count > 0;
		}

		#region Event handlers
		private void SyncConfirmationForm_Load(object sender, EventArgs e)
		{
			// If the user's preference is to sync without confirmation and there is at most one pair to sync,
			// go ahead and prepare the sync operation and start it, without the user prompt.
			if (Properties.Settings.Default.SyncConfirm == 2 && walletTargetLinks.Count <= 1)
			{
				isSyncInProgress = true;
			}

			Text = isSyncInProgress ? Properties.Resources.SyncProgress : Properties.Resources.SyncConfirm;

			panelProgress.Visible = isSyncInProgress;
			confirmPanel.Visible = !isSyncInProgress;

			if (!isSyncInProgress)
			{
				BuildListView();
			}
		}

		private void SyncConfirmationForm_Shown(object sender, EventArgs e)
		{
			if (isSyncInProgress)
			{
				PrepareSync();
			}
		}

		private void button1_Click(object sender, EventArgs e)
		{
			PrepareSync();
		}

		/// <summary>
		/// Checks all device/desktop wallet pairs.
		/// </summary>
		private void checkAllButton_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem lvi in listViewSyncWallets.Items)
			{
				lvi.Checked = true;
			}
		}

		/// <summary>
		/// Unchecks all device/desktop wallet pairs.
		/// </summary>
		private void uncheckAllButton_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem lvi in listViewSyncWallets.Items)
			{
				lvi.Checked = false;
			}
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.startedSyncing = true;

			buttonCancel.Enabled = false;
			progressBarSyncProgress.Text = "Cancelling Sync";

			// If we're executing on the same thread, start teardown. The done event will not be raised.
			if (!m_bCalledByOtherThread)
				CloseForm(true);
		}

		private void cancelProgressModeButton_Click(object sender, EventArgs e)
		{
			this.startedSyncing = true;

			cancelProgressModeButton.Enabled = false;
			progressModeHeaderLabel.Text = "Cancelling Sync";

			// If we're executing on the same thread, start teardown. The done event will not be raised.
			if (!m_bCalledByOtherThread)
				CloseForm(true);
		}

		private void listViewSyncWallets_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			isSortingAscending = !isSortingAscending;
			listViewSyncWallets.ListViewItemSorter = new ListViewItemComparer(e.Column, isSortingAscending);

			foreach (ColumnHeader header in listViewSyncWallets.Columns)
			{
				if (header.Index == e.Column)
				{
					header.ImageIndex = isSortingAscending ? 3 : 4;
				}
				else
				{
					header.ImageIndex = -1;
				}
			}
		}

		private void listViewSyncWallets_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
		{
			if (e.ColumnIndex == 0)
			{
				if (e.NewWidth < MIN_COL_WIDTH)
				{
					e.NewWidth = MIN_COL_WIDTH;
					e.Cancel = true;
				}
				else if (e.NewWidth > (listViewSyncWallets.ClientSize.Width - MIN_COL_WIDTH))
				{
					e.NewWidth = listViewSyncWallets.ClientSize.Width - MIN_COL_WIDTH;
					e.Cancel = true;
				}

				listViewSyncWallets.Columns[1].Width = listViewSyncWallets.ClientSize.Width - e.NewWidth;
			}
		}
		#endregion

		/// <summary>
		/// Runs the sync operation on the syncing thread and closes the form when it is done.
		/// </summary>
		private void StartSync()
		{
			Main.PerformSync(WalletTargetLinksToSync.ToArray(), new PerformSyncDelegates(
				SetProgress,
				PromptToCreateNonexistentWallet,
				DisplayiPhoneNotReadyMessage,
				DisplayAndroidWirelessNotReadyMessage,
				PromptForFtpPassword,
				InvokeAndroidNotReady), DBWalletCachedPasswords);

			CloseForm(false);
		}

		private bool SetProgress(int progress)
		{
			UpdateProgressBar(progress);
			if (startedSyncing)
				return true;

			return false;
		}

		private bool PromptToCreateNonexistentWallet(string walletName, string location)
		{
			return ConfirmCreateNonexistentWallet(walletName, location);
		}

		string DisplayiPhoneNotReadyMessage(string iPhoneName, int retryCount, bool showNotDetectedMessage)
		{
			if (startedSyncing)
				return null;

			if (showNotDetectedMessage)
				return ShowiPhoneNotReadyMessage(iPhoneName, retryCount);

			return AskUserForIpAddress(DeviceType.iPhone, iPhoneName);
		}

		string DisplayAndroidWirelessNotReadyMessage(string deviceName, int retryCount, bool showNotDetectedMessage)
		{
			if (startedSyncing)
				return null;

			if (showNotDetectedMessage)
				return ShowAndroidWirelessNotReadyMessage(deviceName, retryCount);

			return AskUserForIpAddress(DeviceType.AndroidWireless, deviceName);
		}

		bool InvokeAndroidNotReady(string androidName, bool isConnectedAndroidWithSameDeviceName)
		{
			return false;
		}

		string PromptForFtpPassword(string locationName, bool lastPasswordReturnedWasWrong)
		{
			return AskForFtpPassword(locationName, lastPasswordReturnedWasWrong);
		}

		/// <summary>
		/// Allows us to touch the UI thread. Typically called in a thread context.
		/// </summary>
		private void UpdateProgressBar(int progress)
		{
			if (InvokeRequired)
			{
				// This can sometimes get called even after the app window has been destroyed. If so,
				// just ignore the invocation request and quit.
				try
				{
					Invoke(new InvokeSetProgress(UpdateProgressBar), new object[]{ progress });
				}
				catch (ObjectDisposedException)
				{
					return;
				}
			}
			else
			{
				if (!isSyncInProgress)
					progressBarSyncProgress.Value = progress;
			}
		}

		private void CloseForm(bool cancel)
		{
			if (InvokeRequired)
			{
				// Perform the invocation in this call. Just having the invokation queued
				// up is screwing up the this.DialogResut setting. This call won't return
				// until the form is officially closed.
				Invoke(new InvokeCloseForm(CloseForm), new object[] { cancel });
				return;
			}

			if (isSyncInProgress)
				circularSyncingProgressBar.IsRunning = false;

			DialogResult = cancel ? DialogResult.Cancel : DialogResult.OK;
		}

		void DisplayWarningMessage(string message, string caption)
		{
			if (InvokeRequired)
			{
				Invoke(new InvokeDisplayWarningMessage(DisplayWarningMessage), new object[]{ message, caption});
			}
			else
			{
				MessageBoxEx.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Requests to the user that the wallet should be created.
		/// </summary>
		private bool ConfirmCreateNonexistentWallet(string walletName, string location)
		{
			if (InvokeRequired)
			{
				return (bool)this.Invoke(new InvokePromptToCreateNonexistentWallet(ConfirmCreateNonexistentWallet), new object[] { walletName, location });
			}

			using (CalterioMessageForm dialog = new CalterioMessageForm(
				string.Format(CultureInfo.CurrentCulture, Properties.Resources.SyncCannotFindWallet, walletName, location),
				Properties.Resources.SyncCannotFindWalletCaption,
				MessageBoxIcon.Question,
				false,
				false,
				Properties.Resources.Create,
				""))
			{
				DialogResult confirm = dialog.ShowDialog(this);
				return confirm == DialogResult.OK;
			}
		}

		private string AskForFtpPassword(string locationName, bool lastPasswordReturnedWasWrong)
		{
			if (InvokeRequired)
			{
				return (string)Invoke(new InvokePromptForFtpPassword(AskForFtpPassword), new object[] { locationName, lastPasswordReturnedWasWrong });
			}

			using (EnterFTPPasswordDialog dialog = new EnterFTPPasswordDialog(locationName, lastPasswordReturnedWasWrong))
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					return dialog.Password;
				}

				return String.Empty;
			}
		}
		
		/// <summary>
		/// Alerts the user that no Apple iPhone has been detected on the specified iDevice network target.
		/// </summary>
		private string ShowiPhoneNotReadyMessage(string iPhoneName, int retryCount)
		{
			// Bail out early if the sync operation has been cancelled
			if (this.startedSyncing)
				return null;

			if (InvokeRequired)
			{
				return (string)Invoke(new InvokeDisplayiPhoneNotReadyMessage(ShowiPhoneNotReadyMessage), new object[] { iPhoneName, retryCount } );
			}

			if (retryCount < 1)
			{
				string iphoneMessage = String.Format(CultureInfo.CurrentCulture, Properties.Resources.SyncWirelessDeviceNotDetected, iPhoneName, Properties.Resources.Apple);
                string iphoneCaption = String.Format(CultureInfo.CurrentCulture, Properties.Resources.SyncWirelessDeviceNotDetectedCaption, Properties.Resources.Apple);

                eTaskDialogResult result = DevComponents.DotNetBar.TaskDialog.Show(new TaskDialogInfo(string.Empty, eTaskDialogIcon.Hand, iphoneCaption, iphoneMessage, eTaskDialogButton.Retry | eTaskDialogButton.Cancel)
                {
                    DefaultButton = eTaskDialogButton.Retry
                });

				return (result == DevComponents.DotNetBar.eTaskDialogResult.Retry) ? string.Empty : null;
			}
			else
			{
				using (SyncSetupEnterIPAddressForm addressForm = new SyncSetupEnterIPAddressForm(DeviceType.iPhone, iPhoneName))
				{
					DialogResult result = addressForm.ShowDialog(this);
					if (result == DialogResult.Cancel)
					{
						return null;
					}

					if (!String.IsNullOrEmpty(addressForm.IPAddress))
					{
						return addressForm.IPAddress;
					}

					return String.Empty;
				}
			}
		}
		
		/// <summary>
		/// Alerts the user that no Android device "mode" has been detected (no device not in server mode, no device in server mode) on the specified Android device network target.
		/// </summary>
		private string ShowAndroidWirelessNotReadyMessage(string androidName, int retryCount)
		{
			if (InvokeRequired)
			{
				return (string)Invoke(new InvokeDisplayAndroidWirelessNotReadyMessage(ShowAndroidWirelessNotReadyMessage), new object[] { androidName, retryCount });
			}

			if (retryCount < 1)
			{
				string androidMessage = String.Format(CultureInfo.CurrentCulture, Properties.Resources.SyncWirelessDeviceNotDetected, androidName, Properties.Resources.Android);
                string androidCaption = String.Format(CultureInfo.CurrentCulture, Properties.Resources.SyncWirelessDeviceNotDetectedCaption, Properties.Resources.Android);

                eTaskDialogResult result = DevComponents.DotNetBar.TaskDialog.Show(new TaskDialogInfo(string.Empty, eTaskDialogIcon.Hand, androidCaption, androidMessage, eTaskDialogButton.Retry | eTaskDialogButton.Cancel)
                {
                    DefaultButton = eTaskDialogButton.Retry
                });

				return (result == eTaskDialogResult.Retry) ? string.Empty : null;
			}
			else
			{
				using (SyncSetupEnterIPAddressForm addressForm = new SyncSetupEnterIPAddressForm(DeviceType.AndroidWireless, androidName))
				{
					DialogResult result = addressForm.ShowDialog(this);
					if (result == DialogResult.Cancel)
					{
						return null;
					}

					if (!String.IsNullOrEmpty(addressForm.IPAddress))
					{
						return addressForm.IPAddress;
					}

					return String.Empty;
				}
			}
		}
		
		/// <summary>
		/// Asks the user for a new IP address for the specified device.
		/// </summary>
		private string AskUserForIpAddress(DeviceType deviceType, string deviceName)
		{
			if (InvokeRequired)
			{
				return (string)Invoke(new InvokeAskUserForIpAddress(AskUserForIpAddress), new object[] { deviceType, deviceName });
			}

			string ipAddress = string.Empty;
			while (String.IsNullOrEmpty(ipAddress))
			{
				using (SyncSetupEnterIPAddressForm addressForm = new SyncSetupEnterIPAddressForm(deviceType, deviceName))
				{
					DialogResult result = addressForm.ShowDialog(this);
					if (result == DialogResult.Cancel)
					{
						return null;
					}

					ipAddress = addressForm.IPAddress;
				}
			}

			return ipAddress;
		}

		void BuildListView()
		{
			listViewSyncWallets.BeginUpdate();

			AddHeaderImages();
			AddContents();

			listViewSyncWallets.Columns[0].Width = listViewSyncWallets.ClientSize.Width / 2;
			listViewSyncWallets.Columns[1].Width = listViewSyncWallets.ClientSize.Width / 2;

			listViewSyncWallets.EndUpdate();
		}

		void ReadPersistedData()
		{
			bool syncOnStart = Properties.Settings.Default.CloudSyncOnStart;
			bool syncOnClose = Properties.Settings.Default.CloudSyncOnClose;
			bool deviceSyncOnStart = Properties.Settings.Default.SyncOnStart;
			bool deviceSyncOnClose = Properties.Settings.Default.SyncOnClose;

			this.walletTargetLinks = new List<WalletTargetLink>();
			var links = WalletTargetLinks.GetAll(false);

			foreach (WalletTargetLink link in links)
			{
				bool deviceSync;

				if (link.Target is IPhoneTarget || link.Target is AndroidWirelessTarget || (link.Target is AndroidTarget && !((AndroidTarget)link.Target).IsConnected))
				{
					// If it's a device target, we don't do syncs on open or close.
					deviceSync = false;
				}
				else if (link.Target is DropboxTarget || link.Target is GDriveTarget || link.Target is OneDriveTarget)
				{
					// If it's a cloud target, the device sync settings don't apply.
					deviceSync = false;
				}
				else
				{
					// Default to true. It's true only if it's both not a device target AND not a cloud target.
					deviceSync = true;
				}

				// Devices aren't synced from the command line or when a wallet is opened or closed.
				if (link.Target is IPhoneTarget || link.Target is AndroidWirelessTarget || (link.Target is AndroidTarget && !((AndroidTarget)link.Target).IsConnected))
				{
					if (this.m_syncMethod == MainForm.SyncStartMethod.CommandLine || this.m_syncMethod == MainForm.SyncStartMethod.AfterWalletOpened || this.m_syncMethod == MainForm.SyncStartMethod.eWalletClose)
					{
						continue;
					}
				}

				// Only add it if the user has it set to sync on open.
				if (this.m_syncMethod == MainForm.SyncStartMethod.AfterWalletOpened)
				{
					if ((!syncOnStart && link.Target is CloudTarget) || (!deviceSyncOnStart && deviceSync))
					{
						continue;
					}
				}

				// Only add it if the user has it set to sync on close.
				if (this.m_syncMethod == MainForm.SyncStartMethod.eWalletClose)
				{
					if ((!syncOnClose && link.Target is CloudTarget) || (!deviceSyncOnClose && deviceSync))
					{
						continue;
					}
				}

				this.walletTargetLinks.Add(link);
			}
		}

		void AddContents()
		{
			if (this.walletTargetLinks == null)
				return;

			foreach (WalletTargetLink link in walletTargetLinks)
			{
				if (!String.IsNullOrEmpty(link.WalletPath))
				{
					ListViewItem lvi = listViewSyncWallets.Items.Add(Path.GetFileNameWithoutExtension(link.WalletPath));
					lvi.ToolTipText = Path.GetDirectoryName(link.WalletPath);

					lvi.SubItems.Add(link.Target.UserFriendlyName);

					if (link.Direction == SyncDotNet.Direction.Both)
					{
						lvi.ImageIndex = 0;
					}
					else if (link.Direction == SyncDotNet.Direction.Import)
					{
						lvi.ImageIndex = 1;
					}
					else if (link.Direction == SyncDotNet.Direction.Export)
					{
						lvi.ImageIndex = 2;
					}

					lvi.Tag = link;

					// Check it by default
					lvi.Checked = true;
				}
			}
		}

		void AddHeaderImages()
		{
			listViewSyncWallets.SmallImageList = new ImageList();
			listViewSyncWallets.SmallImageList.ImageSize = new Size(16, 16);
			listViewSyncWallets.SmallImageList.ColorDepth = ColorDepth.Depth32Bit;
			listViewSyncWallets.SmallImageList.Images.Clear();

			foreach (string name in Enum.GetNames(typeof(SyncImageKey)))
			{
				listViewSyncWallets.SmallImageList.Images.Add(name, (Image)Properties.Resources.ResourceLookup.GetObject(name));
			}

			listViewSyncWallets.Columns[0].ImageIndex = 3;
		}

		private void PrepareSync()
		{
			DisableControls();

			if (walletTargetLinks == null || walletTargetLinks.Count < 0)
			{
				this.DialogResult = DialogResult.Cancel;
				return;
			}

			this.WalletTargetLinksToSync = new List<WalletTargetLink>();
			if (isSyncInProgress)
			{
				// Sync all of them if the user is telling us to.
				foreach (WalletTargetLink walletTargetLink in walletTargetLinks)
				{
					WalletTargetLinksToSync.Add(walletTargetLink);
				}
			}
			else
			{
				foreach (ListViewItem lvi in listViewSyncWallets.Items)
				{
					if (lvi.Checked)
					{
						WalletTargetLinksToSync.Add((WalletTargetLink)lvi.Tag);
					}
				}
			}

			this.DBWalletCachedPasswords = new Dictionary<string, string>(Wallet.CachedPasswords);

			if (this.WalletTargetLinksToSync.Count > 0)
			{
				if (isSyncInProgress)
				{
					this.circularSyncingProgressBar.IsRunning = true;
				}

				syncingThread = new Thread(this.StartSync);
				syncingThread.IsBackground = true;
				syncingThread.Start();
				this.m_bCalledByOtherThread = true;
			}
			else
			{
				DialogResult = DialogResult.Cancel;
			}
		}

		void DisableControls()
		{
			if (!isSyncInProgress)
			{
				listViewSyncWallets.Enabled = false;
				button1.Enabled = false;
				checkAllButton.Enabled = false;
				uncheckAllButton.Enabled = false;
			}
		}

		public delegate bool InvokeAndroidNotReadyDelegate(string androidName, bool isConnectedAndroidWithSameDeviceName);
		public delegate string InvokeAskUserForIpAddress(DeviceType deviceType, string deviceName);
		public delegate void InvokeCloseForm(bool cancel);
		public delegate string InvokeDisplayAndroidWirelessNotReadyMessage(string androidName, int retryCount);
		public delegate void InvokeDisplayWarningMessage(string message, string caption);
		public delegate string InvokeDisplayiPhoneNotReadyMessage(string iPhoneName, int retryCount);
		public delegate string InvokePromptForFtpPassword(string locationName, bool lastPasswordReturnedWasWrong);
		public delegate bool InvokePromptToCreateNonexistentWallet(string walletName, string location);
		public delegate void InvokeSetProgress(int progress);
	}
}
