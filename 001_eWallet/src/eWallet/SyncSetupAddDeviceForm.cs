/*
 * Lets the user pick one sync device of the type passed to the constructor and hands it back
 * through SelectedDeviceTarget. On load the form fills its title and labels with the device name
 * and closes up the space left by the hidden location-name controls. For a wireless iPhone or
 * Android source it also subscribes to the matching broadcast-add event, and it then calls
 * RefreshAvailableTargets. Wired types are listed once from the connected targets. Wireless types
 * are searched by broadcast and fall back to IP-address dialogs when nothing is found or the query
 * throws. A broadcast arrival closes whichever modal prompt is open, found through the fields that
 * remember it, so the search loop queries again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Net;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using SyncDotNet;

namespace eWallet
{
	public class SyncSetupAddDeviceForm : Office2007Form
	{
		/// <summary>
		/// Decides the title text, the message label, which broadcast event is watched and which
		/// path RefreshAvailableTargets takes; it is fixed at construction.
		/// </summary>
		private DeviceType mSourceDeviceType;
		/// <summary>
		/// The "not detected" prompt last shown by a refresh method, kept so
		/// StopWaitingForAvailiableTargets can close it while it is visible.
		/// </summary>
		private CalterioMessageForm calterioMessageForm;
		/// <summary>
		/// The IP-address prompt last shown by the Tell* methods, kept so a broadcast arrival can
		/// clear it and close it.
		/// </summary>
		private SyncSetupEnterIPAddressForm syncSetupEnterIPAddressForm;
		private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewDevices;
        private ColumnHeader columnHeaderDeviceName;
        private DevComponents.DotNetBar.ButtonX buttonOK;
        private DevComponents.DotNetBar.ButtonX buttonCancel;
        private DevComponents.DotNetBar.LabelX labelDevices;
        private DevComponents.DotNetBar.LabelX labelAppleMessage;
        private DevComponents.DotNetBar.LabelX labelLocationName;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxLocationName;

		#region Constructors and OnForm*

		public SyncSetupAddDeviceForm(DeviceType sourceDeviceType)
		{
			InitializeComponent();

			mSourceDeviceType = sourceDeviceType;
		}

		#endregion Constructors and OnForm*

		#region Properties

		/// <summary>
		/// Each list item's Tag holds the Target it was built from, so the selection maps straight
		/// back to a SyncDotNet target; null when nothing is selected.
		/// </summary>
		public SyncDotNet.Target SelectedDeviceTarget
		{
			get
			{
				if (listViewDevices.SelectedItems.Count > 0)
				{
					SyncDotNet.Target target = (SyncDotNet.Target)listViewDevices.SelectedItems[0].Tag;
					return target;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the raw text of the location box, which OnFormLoad hides.
		/// </summary>
		public string LocationName
		{
			get
			{
				return textBoxLocationName.Text;
			}
		}

		#endregion Properties

		/// <summary>
		/// Called when [form load].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnFormLoad(object sender, EventArgs e)
		{
			// Stays empty for any other device type, and then the title and label keep their
			// designer text unformatted.
			string device = string.Empty;
			if (mSourceDeviceType == DeviceType.iPhone)
			{
				device = Properties.Resources.IphoneOrIpodTouch;
			}
			else if (mSourceDeviceType == DeviceType.AndroidWireless || mSourceDeviceType == DeviceType.Android)
			{
				device = Properties.Resources.Android;
			}
			else if (mSourceDeviceType == DeviceType.WindowsMobile)
			{
				device = Properties.Resources.DeviceName_WindowsMobile;
			}
			else if (mSourceDeviceType == DeviceType.BlackBerry)
			{
				device = Properties.Resources.DeviceName_BlackBerry;
			}

            if (!string.IsNullOrEmpty(device))
			{
				// The designer text of the title and label is used as a composite format string,
				// and the device name fills its placeholder.
				Text = string.Format(CultureInfo.CurrentCulture, Text, device);
				labelDevices.Text = string.Format(
					CultureInfo.CurrentCulture,
					labelDevices.Text,
					device);
			}

			// Set the small image list for the device type icons.
			listViewDevices.SmallImageList = DeviceIcons.SmallDeviceIconImageList;

			// Hide all of the location name stuff.
			labelLocationName.Visible = false;
			textBoxLocationName.Visible = false;

			// Adjust the size of the "Devices" label and the size of the list view.
			labelDevices.Location = labelLocationName.Location;
			// The list moves up to start below the relocated Devices label, keeping the gap the
			// location label had above its text box. Height is set from the old Bottom before Top
			// moves, so the bottom edge stays put: with label bottom 30, gap 5 and a list at Top
			// 60, Height 100 (Bottom 160), the offset is 35, Height becomes 125 and Top 35, so the
			// list still ends at 160.
			int listViewOffset = labelDevices.Bottom + textBoxLocationName.Top - labelLocationName.Bottom;
			listViewDevices.Height = listViewDevices.Bottom - listViewOffset;
			listViewDevices.Top = listViewOffset;

			// Set the message text.
			if (mSourceDeviceType == DeviceType.iPhone || mSourceDeviceType == DeviceType.AndroidWireless)
			{
				// The message text is a format string filled with the platform name; only the two
				// wireless types reach this branch.
				string apple = string.Format(
					labelAppleMessage.Text,
					(mSourceDeviceType == DeviceType.iPhone) ? Properties.Resources.Apple : Properties.Resources.Android);
				labelAppleMessage.Text = apple;
			}
			else
			{
				labelAppleMessage.Visible = false;
				// With the message hidden, the list grows down to where the message label ended
				// and takes over its space.
				listViewDevices.Height = (labelAppleMessage.Location.Y + labelAppleMessage.Height) - listViewDevices.Location.Y;
			}

            // Listen for devices that start broadcasting.
            if (mSourceDeviceType == DeviceType.iPhone)
            {
                // Only the event matching the wireless source is subscribed, and each handler
                // removes itself after its first call.
                SyncDotNet.AvailableTargets.BroadcastingIPhoneAdd += new EventHandler(AvailableTargets_BroadcastingIPhoneAdd);
            }
            else if (mSourceDeviceType == DeviceType.AndroidWireless)
            {
                SyncDotNet.AvailableTargets.BroadcastingAndroidAdd += new EventHandler(AvailableTargets_BroadcastingAndroidAdd);
            }

            // Runs last, so the image list and layout are already set when items are added; it may
            // show modal prompts and mark the dialog cancelled before the dialog appears.
            this.RefreshAvailableTargets();
        }

		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// Both events are removed whichever one was added; a new delegate for the same method
			// on this instance compares equal, so it matches the earlier subscription.
			SyncDotNet.AvailableTargets.BroadcastingIPhoneAdd -= new EventHandler(AvailableTargets_BroadcastingIPhoneAdd);
			SyncDotNet.AvailableTargets.BroadcastingAndroidAdd -= new EventHandler(AvailableTargets_BroadcastingAndroidAdd);
		}

		/// <summary>
		/// Check on name of the device.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnButtonOkClicked(object sender, EventArgs e)
		{
			// Verify that the device does not already exist.
			if (!string.IsNullOrEmpty(textBoxLocationName.Text) &&
				SyncDotNet.TargetQuickList.DoesTargetUserFriendlyNameExist(textBoxLocationName.Text, null))
			{
				// Warns that the name is taken; the check is skipped when the name is empty.
				MessageBoxEx.Show(
					Properties.Resources.LocationNameExists,
					Properties.Resources.LocationNameExistsCaption,
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
				textBoxLocationName.Focus();
				textBoxLocationName.SelectAll();
				// buttonOK carries DialogResult.OK, so resetting it to None keeps the dialog open
				// while the user changes the name.
				DialogResult = DialogResult.None;
			}
		}

		/// <summary>
		/// Called when [mouse double click].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The mouse event arguments.</param>
		private void OnMouseDoubleClick(object sender, MouseEventArgs e)
		{
			// A double-click goes through the same OK path, with the name check and the OK result,
			// and does not close the dialog directly.
			this.buttonOK.PerformClick();
		}

		/// <summary>
		/// Called when [list view selected index changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnListViewSelectedIndexChanged(object sender, EventArgs e)
		{
			// MultiSelect is off, so the count is 0 or 1, and OK is enabled only while a device is
			// selected.
			buttonOK.Enabled = listViewDevices.SelectedItems.Count == 1;
		}

		#region iPhone Target Methods

		/// <summary>
		/// Refreshes the available targets for the source device type.
		/// </summary>
		private void RefreshAvailableTargets()
		{
			// Each branch returns early on false, which means the user was told and the dialog was
			// marked cancelled, so nothing gets selected then.
			if (mSourceDeviceType == DeviceType.iPhone)
			{
				if (!this.RefreshAvailableIPhoneTargets())
				{
					return;
				}
			}
			else if (mSourceDeviceType == DeviceType.AndroidWireless)
			{
				if (!this.RefreshAvailableAndroidTargets())
				{
					return;
				}
			}
			else if (!this.RefreshConnectedTargets())
			{
				return;
			}

			// Select the first item.
			if (listViewDevices.Items.Count > 0)
			{
				// Selecting the first item raises SelectedIndexChanged, which enables OK, so Enter
				// accepts this default through the AcceptButton.
				ListViewItem item = listViewDevices.Items[0];
				if (item != null)
				{
					item.Selected = true;
					item.Focused = true;
				}
			}
		}

		/// <summary>
		/// Lists the Windows Mobile, BlackBerry or USB Android devices connected to this computer.
		/// </summary>
		/// <returns>true if targets were added; false, after telling the user, when none was found</returns>
		private bool RefreshConnectedTargets()
		{
			SyncDotNet.Target[] activeTargets;
			string notFound;
			// Any type other than Windows Mobile or BlackBerry falls through to the
			// connected-Android query, because RefreshAvailableTargets sends every non-wireless
			// type here.
			if (mSourceDeviceType == DeviceType.WindowsMobile)
			{
				activeTargets = SyncDotNet.AvailableTargets.GetWindowsMobile();
				notFound = Properties.Resources.AddDeviceDialog_NoWindowsMobileDevicesFound;
			}
			else if (mSourceDeviceType == DeviceType.BlackBerry)
			{
				activeTargets = SyncDotNet.AvailableTargets.GetBlackBerry();
				notFound = Properties.Resources.AddDeviceDialog_NoBlackBerryDevicesFound;
			}
			else
			{
				activeTargets = SyncDotNet.AvailableTargets.GetConnectedAndroid();
				notFound = Properties.Resources.AddDeviceDialog_NoAndroidDevicesFound;
			}

			// A null or empty result ends the search: the type's not-found text is shown under
			// this dialog's title and the dialog is marked cancelled.
			if (activeTargets == null || activeTargets.Length == 0)
			{
				MessageBoxEx.Show(notFound, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				DialogResult = DialogResult.Cancel;
				return false;
			}

			foreach (SyncDotNet.Target target in activeTargets)
			{
				SyncDotNet.WindowsMobileTarget windowsMobile = target as SyncDotNet.WindowsMobileTarget;
				// A Windows Mobile target shows its Name, with the connected suffix when
				// IsConnected is set; every other target shows its Location.
				ListViewItem item = listViewDevices.Items.Add(windowsMobile == null ? target.Location
					: windowsMobile.IsConnected ? windowsMobile.Name + Properties.Resources.LocationName_IsConnected : windowsMobile.Name);
				item.Tag = target;
				// The index picks an icon from DeviceIcons.SmallDeviceIconImageList by target
				// class; -1 leaves the item without an icon.
				item.ImageIndex = target is SyncDotNet.PocketPCTarget ? 0 : target is SyncDotNet.SmartphoneTarget ? 1 : target is SyncDotNet.BlackBerryTarget ? 5 : target is SyncDotNet.AndroidTarget ? 6 : -1;
			}

			return true;
		}

		/// <summary>
		/// Lists the iPhones found by broadcast and keeps prompting until one appears. If the first
		/// query throws, broadcast watching stops and only IP entry is offered. Returns false only
		/// after marking the dialog cancelled, and true once the broadcast returned targets or an
		/// IP lookup added one.
		/// </summary>
		private bool RefreshAvailableIPhoneTargets()
		{
			bool jiggerWifi = false;
			SyncDotNet.IPhoneTarget[] activeTargets = null;
			try
			{
				activeTargets = SyncDotNet.AvailableTargets.GetBroadcastingIPhone();
			}
			catch (SyncDotNet.BonjourNotRunningException)
			{
				jiggerWifi = true;
			}
			catch (SyncDotNet.SyncException)
			{
				jiggerWifi = true;
			}

			if (jiggerWifi)
			{
				SyncDotNet.AvailableTargets.BroadcastingIPhoneAdd -= new EventHandler(AvailableTargets_BroadcastingIPhoneAdd);
				// A retry request (null) counts as cancel here, because the broadcast query has
				// just failed.
				bool? result = TellUserToJiggerWifiConnection();
				if (result == null || result == false)
				{
					DialogResult = System.Windows.Forms.DialogResult.Cancel;
					return false;
				}
				else
				{
					return true;
				}
			}

			// The first empty pass shows the "not detected" prompt and later passes go to IP
			// entry. A null from IP entry, or a SyncException from the query, simply loops to
			// query the broadcast again.
			bool hasShownMessageBox = false;
			while (activeTargets.Length == 0)
			{
				if (!hasShownMessageBox)
				{
					// The prompt is also stored in calterioMessageForm, so a broadcast arrival can
					// close it with OK; that result is not Cancel, so the loop goes on to query
					// again.
					using (CalterioMessageForm messageForm = calterioMessageForm = new CalterioMessageForm(
						Properties.Resources.AppleDeviceNotDetected,
						Properties.Resources.AppleDeviceNotDetectedCaption,
						MessageBoxIcon.Information,
						false,
						false,
						Properties.Resources.Continue,
						string.Empty))
					{
						if (messageForm.ShowDialog() == DialogResult.Cancel)
						{
							DialogResult = System.Windows.Forms.DialogResult.Cancel;
							return false;
						}
					}
					hasShownMessageBox = true;
				}
				else
				{
					bool? result = TellUserToJiggerWifiConnection();
					if (result != null && result == true)
					{
						return true;
					}
					else if (result != null && result == false)
					{
						DialogResult = DialogResult.Cancel;
						return false;
					}
				}

				try
				{
					activeTargets = SyncDotNet.AvailableTargets.GetBroadcastingIPhone();
				}
				catch (SyncDotNet.BonjourNotRunningException)
				{
					// A Bonjour failure inside the loop is final: the event is dropped, the user
					// is warned and the dialog is cancelled.
					SyncDotNet.AvailableTargets.BroadcastingIPhoneAdd -= new EventHandler(AvailableTargets_BroadcastingIPhoneAdd);
					MessageBoxEx.Show(
						Properties.Resources.BonjourNotRunning,
						Properties.Resources.BonjourNotRunningCaption,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
					DialogResult = System.Windows.Forms.DialogResult.Cancel;
					return false;
				}
				catch (SyncDotNet.SyncException)
				{
					// Keep the empty list and ask for the IP address on the next pass.
				}
			}

			foreach (SyncDotNet.IPhoneTarget target in activeTargets)
			{
				ListViewItem item = listViewDevices.Items.Add(target.Name);
				item.Tag = target;
				item.ImageIndex = 4;
			}

			return true;
		}

		/// <summary>
		/// Refreshes the available android targets.
		/// </summary>
		/// <returns>true if targets were successfully added; false otherwise</returns>
		private bool RefreshAvailableAndroidTargets()
		{
			// Follows RefreshAvailableIPhoneTargets step for step, with the Android broadcast
			// queries, prompts, event and icon, and TellUserToRestartDeviceBeingConnected as the
			// IP fallback.
			bool jiggerWifi = false;
			SyncDotNet.AndroidWirelessTarget[] activeTargets = null;
			try
			{
				activeTargets = SyncDotNet.AvailableTargets.GetBroadcastingAndroid();
			}
			catch (SyncDotNet.BonjourNotRunningException)
			{
				jiggerWifi = true;
			}
			catch (SyncDotNet.SyncException)
			{
				jiggerWifi = true;
			}

			if (jiggerWifi)
			{
				SyncDotNet.AvailableTargets.BroadcastingAndroidAdd -= new EventHandler(AvailableTargets_BroadcastingAndroidAdd);
				bool? result = TellUserToRestartDeviceBeingConnected();
				if (result == null || result == false)
				{
					DialogResult = System.Windows.Forms.DialogResult.Cancel;
					return false;
				}
				else
				{
					return true;
				}
			}

			bool hasShownMessageBox = false;
			while (activeTargets.Length == 0)
			{
				if (!hasShownMessageBox)
				{
					using (CalterioMessageForm messageForm = calterioMessageForm = new CalterioMessageForm(
						Properties.Resources.AndroidWirelessDeviceNotDetected,
						Properties.Resources.AndroidWirelessDeviceNotDetectedCaption,
						MessageBoxIcon.Information,
						false,
						false,
						Properties.Resources.Continue,
						string.Empty))
					{
						if (messageForm.ShowDialog() == DialogResult.Cancel)
						{
							DialogResult = System.Windows.Forms.DialogResult.Cancel;
							return false;
						}
					}
					hasShownMessageBox = true;
				}
				else
				{
					bool? result = TellUserToRestartDeviceBeingConnected();
					if (result != null && result == true)
					{
						return true;
					}
					else if (result != null && result == false)
					{
						DialogResult = DialogResult.Cancel;
						return false;
					}
				}

				try
				{
					activeTargets = SyncDotNet.AvailableTargets.GetBroadcastingAndroid();
				}
				catch (SyncDotNet.BonjourNotRunningException)
				{
					SyncDotNet.AvailableTargets.BroadcastingAndroidAdd -= new EventHandler(AvailableTargets_BroadcastingAndroidAdd);
					MessageBoxEx.Show(
						Properties.Resources.BonjourNotRunning,
						Properties.Resources.BonjourNotRunningCaption,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
					DialogResult = System.Windows.Forms.DialogResult.Cancel;
					return false;
				}
				catch (SyncDotNet.SyncException)
				{
					// Keep the empty list and ask for the IP address on the next pass.
				}
			}

			foreach (SyncDotNet.AndroidWirelessTarget target in activeTargets)
			{
				ListViewItem item = listViewDevices.Items.Add(target.Name);
				item.Tag = target;
				item.ImageIndex = 6;
			}

			return true;
		}

		/// <summary>
		/// Asks the user for the IP address of the iPhone until a device
		/// is found there, the user cancels, or a new broadcast check is requested.
		/// </summary>
		/// <returns>
		/// null if the broadcast check should be retried, true if
		/// a device was found and added to the list, and false if
		/// one of the dialogs was cancelled
		/// </returns>
		private bool? TellUserToJiggerWifiConnection()
		{
			// The loop ends only through a return; after a failed lookup, answering Yes asks for
			// another address.
			bool askForIp = true;
			while (askForIp)
			{
				string ip = string.Empty;
				// A new dialog is shown for each try until it returns a non-empty address. Cancel
				// returns false, and a retry request returns null before the address is read.
				while (string.IsNullOrEmpty(ip))
				{
					// Stored in syncSetupEnterIPAddressForm so a broadcast arrival can clear it,
					// set RetryBroadcastCheck and close it with OK.
					using (SyncSetupEnterIPAddressForm IpForm = syncSetupEnterIPAddressForm = new SyncSetupEnterIPAddressForm(mSourceDeviceType, null))
					{
						if (IpForm.ShowDialog() == DialogResult.Cancel)
						{
							return false;
						}

						if (IpForm.RetryBroadcastCheck)
						{
							return null;
						}

						ip = IpForm.IPAddress;
					}
				}
				
				Cursor savedCursor = Cursor;
				// The lookup runs on this thread, so a wait cursor shows during it and the saved
				// cursor is put back afterwards.
				Cursor = Cursors.WaitCursor;
				SyncDotNet.IPhoneTarget iPhoneTarget = SyncDotNet.AvailableTargets.GetBroadcastingIPhoneFromIPAddress(
					IPAddress.Parse(ip));
				Cursor = savedCursor;
				if (iPhoneTarget == null)
				{
					// No target at that address: Yes loops to ask for another address, and No
					// returns false.
					if (TaskDialog.Show(new TaskDialogInfo(
						string.Empty,
						eTaskDialogIcon.Exclamation,
						eWallet.Properties.Resources.UnableToConnect,
						eWallet.Properties.Resources.UnableToGetDeviceUsingIPAddress,
						eTaskDialogButton.Yes | eTaskDialogButton.No)) == eTaskDialogResult.No)
					{
						return false;
					}
				}
				else
				{
					// The found device is added here, and true tells the caller the list now has
					// an item.
					ListViewItem item = listViewDevices.Items.Add(iPhoneTarget.Name);
					item.Tag = iPhoneTarget;
					item.ImageIndex = 4;
					return true;
				}
			}

			return true;
		}

		/// <summary>
		/// Asks the user for the IP address of the Android device until a device
		/// is found there, the user cancels, or a new broadcast check is requested.
		/// </summary>
		/// <returns>
		/// null if the broadcast check should be retried, true if
		/// a device was found and added to the list, and false if
		/// one of the dialogs was cancelled
		/// </returns>
		private bool? TellUserToRestartDeviceBeingConnected()
		{
			// Same flow as TellUserToJiggerWifiConnection, using the Android IP lookup and icon.
			bool askForIp = true;
			while (askForIp)
			{
				string ip = string.Empty;
				while (string.IsNullOrEmpty(ip))
				{
					using (SyncSetupEnterIPAddressForm IpForm = syncSetupEnterIPAddressForm = new SyncSetupEnterIPAddressForm(mSourceDeviceType, null))
					{
						if (IpForm.ShowDialog() == DialogResult.Cancel)
						{
							return false;
						}

						if (IpForm.RetryBroadcastCheck)
						{
							return null;
						}

						ip = IpForm.IPAddress;
					}
				}

				Cursor savedCursor = Cursor;
				Cursor = Cursors.WaitCursor;
				SyncDotNet.AndroidWirelessTarget androidWifiTarget = SyncDotNet.AvailableTargets.GetBroadcastingAndroidFromIPAddress(
					IPAddress.Parse(ip));
				Cursor = savedCursor;
				if (androidWifiTarget == null)
				{
					if (TaskDialog.Show(new TaskDialogInfo(
                        string.Empty,
						 eTaskDialogIcon.Exclamation,
						eWallet.Properties.Resources.UnableToConnect,
						eWallet.Properties.Resources.UnableToGetDeviceUsingIPAddress,
						eTaskDialogButton.Yes | eTaskDialogButton.No)) == eTaskDialogResult.No)
					{
						return false;
					}
				}
				else
				{
					ListViewItem item = listViewDevices.Items.Add(androidWifiTarget.Name);
					item.Tag = androidWifiTarget;
					item.ImageIndex = 6;
					return true;
				}
			}

			return true;
		}
		#endregion iPhone Target Methods

		/// <summary>
		/// Runs when a wireless Android device starts broadcasting; removing itself first means
		/// only the first arrival ends the wait.
		/// </summary>
		public void AvailableTargets_BroadcastingAndroidAdd(object sender, EventArgs e)
		{
			SyncDotNet.AvailableTargets.BroadcastingAndroidAdd -= new EventHandler(AvailableTargets_BroadcastingAndroidAdd);
			this.StopWaitingForAvailiableTargets();
		}

		/// <summary>
		/// Same as the Android handler, for a broadcasting iPhone.
		/// </summary>
		public void AvailableTargets_BroadcastingIPhoneAdd(object sender, EventArgs e)
		{
			SyncDotNet.AvailableTargets.BroadcastingIPhoneAdd -= new EventHandler(AvailableTargets_BroadcastingIPhoneAdd);
			this.StopWaitingForAvailiableTargets();
		}

		/// <summary>
		/// Signature used to re-run StopWaitingForAvailiableTargets on the form's thread.
		/// </summary>
		public delegate void InvokeForceContinue();

		private void StopWaitingForAvailiableTargets()
		{
			// Broadcast events may arrive on another thread, so the call is re-run through Invoke
			// and the modal forms are touched only on the UI thread.
			if (InvokeRequired)
			{
				this.Invoke(new InvokeForceContinue(this.StopWaitingForAvailiableTargets));
				return;
			}

			// Put a dialog result and close the form.
			if (calterioMessageForm != null && calterioMessageForm.Visible)
			{
				// Setting DialogResult on the modal prompt closes it with OK. If neither prompt is
				// visible the arrival changes nothing, and the handler has already unsubscribed.
				calterioMessageForm.DialogResult = DialogResult.OK;
			}
			else if (syncSetupEnterIPAddressForm != null && syncSetupEnterIPAddressForm.Visible)
			{
				// The address is cleared and RetryBroadcastCheck set before closing, so the Tell*
				// method returns null and the refresh loop queries the broadcast again rather than
				// looking up an address.
				syncSetupEnterIPAddressForm.ClearIPAddress();
				syncSetupEnterIPAddressForm.RetryBroadcastCheck = true;
				syncSetupEnterIPAddressForm.DialogResult = DialogResult.OK;
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// components holds designer-created components; the child controls are disposed by the
			// base form.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SyncSetupAddDeviceForm));
            this.labelDevices = new DevComponents.DotNetBar.LabelX();
            this.listViewDevices = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.columnHeaderDeviceName = new System.Windows.Forms.ColumnHeader();
            this.buttonOK = new DevComponents.DotNetBar.ButtonX();
            this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
            this.labelAppleMessage = new DevComponents.DotNetBar.LabelX();
            this.labelLocationName = new DevComponents.DotNetBar.LabelX();
            this.textBoxLocationName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.SuspendLayout();
            // 
            // labelDevices
            // 
            this.labelDevices.BackgroundStyle.Class = "";
            this.labelDevices.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelDevices, "labelDevices");
            this.labelDevices.Name = "labelDevices";
            this.labelDevices.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelDevices.WordWrap = true;
            // 
            // listViewDevices
            // 
            this.listViewDevices.Border.Class = "ListViewBorder";
            this.listViewDevices.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.listViewDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderDeviceName});
            this.listViewDevices.FullRowSelect = true;
            this.listViewDevices.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            resources.ApplyResources(this.listViewDevices, "listViewDevices");
            this.listViewDevices.MultiSelect = false;
            this.listViewDevices.Name = "listViewDevices";
            this.listViewDevices.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewDevices.UseCompatibleStateImageBehavior = false;
            this.listViewDevices.View = System.Windows.Forms.View.Details;
            this.listViewDevices.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDoubleClick);
            this.listViewDevices.SelectedIndexChanged += new System.EventHandler(this.OnListViewSelectedIndexChanged);
            // 
            // columnHeaderDeviceName
            // 
            resources.ApplyResources(this.columnHeaderDeviceName, "columnHeaderDeviceName");
            // 
            // buttonOK
            // 
            this.buttonOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.OnButtonOkClicked);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // labelAppleMessage
            // 
            this.labelAppleMessage.BackgroundStyle.Class = "";
            this.labelAppleMessage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelAppleMessage, "labelAppleMessage");
            this.labelAppleMessage.Name = "labelAppleMessage";
            this.labelAppleMessage.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelAppleMessage.WordWrap = true;
            // 
            // labelLocationName
            // 
            this.labelLocationName.BackgroundStyle.Class = "";
            this.labelLocationName.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelLocationName, "labelLocationName");
            this.labelLocationName.Name = "labelLocationName";
            // 
            // textBoxLocationName
            // 
            this.textBoxLocationName.Border.Class = "TextBoxBorder";
            this.textBoxLocationName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.textBoxLocationName, "textBoxLocationName");
            this.textBoxLocationName.Name = "textBoxLocationName";
            // 
            // AddDeviceDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.textBoxLocationName);
            this.Controls.Add(this.labelLocationName);
            this.Controls.Add(this.labelAppleMessage);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.listViewDevices);
            this.Controls.Add(this.labelDevices);
            this.DoubleBuffered = true;
            this.EnableGlass = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddDeviceDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
