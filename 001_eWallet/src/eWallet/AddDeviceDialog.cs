/*
 * Lets the user pick one device of the type passed to the constructor and, for some types, give it
 * a location name. On Load, the title and device label are formatted with the type's display name.
 * Controls the type doesn't use are hidden and the list is resized, then AddDevices fills the list
 * from SyncDotNet.AvailableTargets; if nothing is found, the dialog is cancelled. For
 * DeviceType.iPhone the form subscribes to BroadcastingIPhoneAdd. While AddIPhones waits in a
 * nested dialog, that event closes the nested dialog through _dlgWait or _dlgEnterIP, so the
 * broadcast lookup is retried. After OK, the caller reads SelectedDeviceTarget and LocationName.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DeviceType = SyncDotNet.DeviceType;
using CalterioMessageDialog = eWallet.CalterioMessageForm;

namespace eWallet
{
    public class AddDeviceDialog : DevComponents.DotNetBar.Office2007Form
    {
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.LabelX labelDevices;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewDevices;
        private DevComponents.DotNetBar.ButtonX buttonOK;
        private DevComponents.DotNetBar.ButtonX buttonCancel;
        private System.Windows.Forms.ColumnHeader columnHeaderDeviceName;
        private DevComponents.DotNetBar.LabelX labelAppleMessage;
        private DevComponents.DotNetBar.LabelX labelLocationName;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxLocationName;
        /// <summary>
        /// Set once in the constructor. It chooses the list source in AddDevices, which controls
        /// Load hides, and whether the broadcast event is subscribed.
        /// </summary>
        private DeviceType _deviceType;
        /// <summary>
        /// The waiting dialog shown by AddIPhones, kept so ForceContinue can close it from the
        /// broadcast event. ForceContinue acts on it only while it is Visible.
        /// </summary>
        private CalterioMessageDialog _dlgWait;
        /// <summary>
        /// The IP entry dialog currently created by PromptToEnterAppleIP, kept for the same reason
        /// as _dlgWait and also checked for Visible before use.
        /// </summary>
        private EnterAppleIPAddressDialog _dlgEnterIP;
        /// <summary>
        /// Created on first need in AddDevices, when the first connected device is listed, and
        /// shared by every such item. Dispose releases it because it is not held in components.
        /// </summary>
        private System.Drawing.Font _boldFont;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && _boldFont != null)
                _boldFont.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddDeviceDialog));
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
            resources.ApplyResources(this.labelDevices, "labelDevices");
            this.labelDevices.Name = "labelDevices";
            this.labelDevices.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelDevices.WordWrap = true;
            // 
            // listViewDevices
            // 
            this.listViewDevices.Border.Class = "ListViewBorder";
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
            this.listViewDevices.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewDevices_MouseDoubleClick);
            this.listViewDevices.SelectedIndexChanged += new System.EventHandler(this.listViewDevices_SelectedIndexChanged);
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
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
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
            resources.ApplyResources(this.labelAppleMessage, "labelAppleMessage");
            this.labelAppleMessage.Name = "labelAppleMessage";
            this.labelAppleMessage.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelAppleMessage.WordWrap = true;
            // 
            // labelLocationName
            // 
            this.labelLocationName.BackgroundStyle.Class = "";
            resources.ApplyResources(this.labelLocationName, "labelLocationName");
            this.labelLocationName.Name = "labelLocationName";
            // 
            // textBoxLocationName
            // 
            this.textBoxLocationName.Border.Class = "TextBoxBorder";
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
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddDeviceDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AddDeviceDialog_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AddDeviceDialog_FormClosing);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The type must be set before the form is shown, because Load and AddDevices read it. Only
        /// Android changes the location prompt text; BlackBerry keeps the resource text.
        /// </summary>
        public AddDeviceDialog(DeviceType type)
        {
            InitializeComponent();
            _deviceType = type;

            if (_deviceType == DeviceType.Android)
                labelLocationName.Text = "Location Name (example: My Android):";
        }

        /// <summary>
        /// Returns the target stored in the Tag of the first selected item, or null when nothing is
        /// selected. MultiSelect is off, so there is at most one selected item. The Tag holds
        /// whichever SyncDotNet target type AddDevices or PromptToEnterAppleIP listed for the
        /// device type.
        /// </summary>
        public SyncDotNet.Target SelectedDeviceTarget
        {
            get
            {
                System.Windows.Forms.ListView.SelectedListViewItemCollection items = listViewDevices.SelectedItems;

                if (items.Count > 0)
                    return (SyncDotNet.Target)items[0].Tag;
                else
                    return null;
            }
        }
        
        /// <summary>
        /// Raw text of the location box, possibly empty. For types other than BlackBerry and
        /// Android the box is hidden, so the user never edits it.
        /// </summary>
        public string LocationName
        {
            get { return textBoxLocationName.Text; }
        }

        private void AddDeviceDialog_Load(object sender, EventArgs e)
        {
            // Stays empty for any enum value not listed below; the title and device label are then
            // left as they are, without formatting.
            string deviceType = string.Empty;
            switch (_deviceType)
            {
                case DeviceType.WindowsMobile:
                    deviceType = Properties.Resources.DeviceName_WindowsMobile;
                    break;

                case DeviceType.BlackBerry:
                    deviceType = Properties.Resources.DeviceName_BlackBerry;
                    break;

                case DeviceType.iPhone:
                    deviceType = Properties.Resources.DeviceName_Apple;
                    break;

                case DeviceType.Android:
                    deviceType = Properties.Resources.DeviceName_Android;
                    break;
            }

            // replace text
            if (!string.IsNullOrEmpty(deviceType))
            {
                // The resource title and label text act as format strings, and the display name
                // fills their placeholder.
                Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, Text, deviceType);
                labelDevices.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, labelDevices.Text, deviceType);
            }

            // update image lists
            listViewDevices.SmallImageList = DeviceIcons.SmallDeviceIconImageList;

            // some controls are unnecessary
            if (_deviceType != DeviceType.BlackBerry && _deviceType != DeviceType.Android)
            {
                // hide controls
                labelLocationName.Visible = false;
                textBoxLocationName.Visible = false;

                // move the devices label
                labelDevices.Location = labelLocationName.Location;
                // The new top of the list: the moved label's bottom plus the gap that used to
                // separate the location label from its text box. Example: moved label bottom 40,
                // text box top 60, location label bottom 50 gives 40 + (60 - 50) = 50.
                int height = labelDevices.Bottom + textBoxLocationName.Top - labelLocationName.Bottom;

                // resize the devices list
                listViewDevices.Height = listViewDevices.Bottom - height;
                // Height was computed from the old Bottom just before this, so moving Top
                // afterwards keeps the bottom edge fixed and the list grows upward into the freed
                // space.
                listViewDevices.Top = height;
            }

            if (_deviceType != DeviceType.iPhone)
            {
                // hide the Apple message and resize the devices list
                labelAppleMessage.Visible = false;
                // Stretches the list down to the hidden message's bottom edge. Example: message at
                // Y 200 with height 40 and list top 80 gives a height of 200 + 40 - 80 = 160.
                listViewDevices.Height = labelAppleMessage.Location.Y + labelAppleMessage.Height - listViewDevices.Location.Y;
            }

            // allow iPhones to come and go during this dialog box
            if (_deviceType == DeviceType.iPhone)
                SyncDotNet.AvailableTargets.BroadcastingIPhoneAdd += AvailableTargets_BroadcastingIPhoneAdd;

            // add the devices to the list
            AddDevices();
        }

        /// <summary>
        /// Removes the handler on every close, for every device type, including types that never
        /// subscribed.
        /// </summary>
        private void AddDeviceDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // unsubscribe
            SyncDotNet.AvailableTargets.BroadcastingIPhoneAdd -= AvailableTargets_BroadcastingIPhoneAdd;
        }

        /// <summary>
        /// The designer gives this button DialogResult OK. Setting DialogResult back to None keeps
        /// the form open so the user can change the name. An empty name skips the uniqueness check;
        /// a non-empty one must not match an existing target's user-friendly name.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // ensure a unique name
            if (!string.IsNullOrEmpty(textBoxLocationName.Text) &&
                SyncDotNet.TargetQuickList.DoesTargetUserFriendlyNameExist(textBoxLocationName.Text, null))
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.DeviceExists_LocationName, Properties.Resources.Calterio_eWallet, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                textBoxLocationName.Focus();
                textBoxLocationName.SelectAll();
                this.DialogResult = DialogResult.None;
            }
        }

        private void listViewDevices_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click acts like OK, so it runs the same name check.
            buttonOK.PerformClick();
        }

        private void listViewDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            // MultiSelect is off, so OK is enabled exactly when an item is selected.
            buttonOK.Enabled = listViewDevices.SelectedItems.Count == 1;
        }

        /// <summary>
        /// Fills the list for _deviceType. When no device is found, it shows a message (or, for
        /// Android, a retry dialog) and sets DialogResult to Cancel, which ends the modal dialog.
        /// The early returns skip preselecting the first item.
        /// </summary>
        private void AddDevices()
        {
            string deviceType;
            switch (_deviceType)
            {
                // windows
                case DeviceType.WindowsMobile:
                    // add IP & Bluetooth devices
                    SyncDotNet.WindowsMobileTarget[] windowsDevices = SyncDotNet.AvailableTargets.GetWindowsMobile();

                    // A null array and an empty array are handled the same way.
                    if (windowsDevices == null || windowsDevices.Length <= 0)
                    {
                        DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.AddDeviceDialog_NoWindowsMobileDevicesFound, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        DialogResult = DialogResult.Cancel;
                        return;
                    }

                    foreach (SyncDotNet.WindowsMobileTarget wDevice in windowsDevices)
                    {
                        // Item text is the device name, plus a resource suffix when the device is
                        // connected; connected items are also drawn in bold.
                        deviceType = wDevice.Name;
                        if (wDevice.IsConnected)
                            deviceType += Properties.Resources.LocationName_IsConnected;
                        System.Windows.Forms.ListViewItem item = listViewDevices.Items.Add(deviceType);
                        // This Tag is what SelectedDeviceTarget hands back to the caller.
                        item.Tag = wDevice;

                        // add an image
                        if (wDevice is SyncDotNet.PocketPCTarget)
                            item.ImageIndex = 0;
                        else if (wDevice is SyncDotNet.SmartphoneTarget)
                            item.ImageIndex = 1;

                        // change to bold if connected
                        if (wDevice.IsConnected)
                            item.Font = _boldFont ?? (_boldFont = new System.Drawing.Font(listViewDevices.Font.FontFamily, listViewDevices.Font.Size, System.Drawing.FontStyle.Bold));
                    }

                    break;

                // AddIPhones adds the items itself. It returns false only after it has already set
                // Cancel, and the return then skips selecting the first item.
                case DeviceType.iPhone:
                    // add Wi-Fi devices
                    if (!AddIPhones())
                        return;

                    break;

                case DeviceType.BlackBerry:
                    // add BlackBerry
                    SyncDotNet.BlackBerryTarget[] blackBerryDevices = SyncDotNet.AvailableTargets.GetBlackBerry();

                    if (blackBerryDevices == null || blackBerryDevices.Length <= 0)
                    {
                        DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.AddDeviceDialog_NoBlackBerryDevicesFound, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        DialogResult = DialogResult.Cancel;
                        return;
                    }

                    foreach (SyncDotNet.BlackBerryTarget blackBerryDevice in blackBerryDevices)
                    {
                        // BlackBerry items are labelled by Location rather than Name.
                        System.Windows.Forms.ListViewItem item = listViewDevices.Items.Add(blackBerryDevice.Location);
                        item.Tag = blackBerryDevice;
                        item.ImageIndex = 5;
                    }

                    break;

                case DeviceType.Android:
                    {
                        // wait for devices to connect
                        SyncDotNet.AndroidTarget[] adbDevices;
                        // Polls for connected devices. While none is found, a dialog asks the user
                        // to connect one; Cancel aborts, and any other result checks again.
                        do
                        {
                            adbDevices = SyncDotNet.AvailableTargets.GetConnectedAndroid();
                            if (adbDevices.Length == 0)
                            {
                                using (NoAndroidDevicesDetectedDialog diag = new NoAndroidDevicesDetectedDialog())
                                {
                                    if (diag.ShowDialog(this) == DialogResult.Cancel)
                                    {
                                        DialogResult = DialogResult.Cancel;
                                        return;
                                    }
                                }
                            }
                        }
                        while (adbDevices.Length == 0);

                        // add devices
                        foreach (SyncDotNet.AndroidTarget adbDevice in adbDevices)
                        {
                            // Android items, like BlackBerry ones, show Location and use a fixed
                            // image index.
                            System.Windows.Forms.ListViewItem item = listViewDevices.Items.Add(adbDevice.Location);
                            item.Tag = adbDevice;
                            item.ImageIndex = 6;
                        }

                        break;
                    }
            }

            // With ascending sorting, Items[0] is the first in sort order. Selecting it raises
            // SelectedIndexChanged, which enables OK.
            if (listViewDevices.Items.Count > 0)
            {
                System.Windows.Forms.ListViewItem item = listViewDevices.Items[0];
                if (item != null)
                {
                    item.Selected = true;
                    item.Focused = true;
                }
            }
        }

        /// <summary>
        /// Returns true when the list may be used and false after setting DialogResult to Cancel.
        /// If the first broadcast throws BonjourNotRunningException, the broadcast event is dropped
        /// and only manual IP entry is offered. There, a null result (retry broadcast) also counts
        /// as cancel, because no broadcast will follow.
        /// </summary>
        private bool AddIPhones()
        {
            SyncDotNet.IPhoneTarget[] iPhoneDevices;
            try
            {
                // first try to broadcast for Wi-Fi devices
                iPhoneDevices = SyncDotNet.AvailableTargets.GetBroadcastingIPhone();
            }
            catch (SyncDotNet.BonjourNotRunningException)
            {
                // unsubscribe
                SyncDotNet.AvailableTargets.BroadcastingIPhoneAdd -= AvailableTargets_BroadcastingIPhoneAdd;

                bool? addIPhones = PromptToEnterAppleIP();
                if (!addIPhones.HasValue || !addIPhones.Value)
                {
                    DialogResult = DialogResult.Cancel;
                    return false;
                }

                return true;
            }

            // While no device is found, the first pass shows a waiting dialog that the broadcast
            // event can close. Each later pass offers manual IP entry: true ends with the device
            // already added, false cancels, and null falls through to broadcast again.
            bool prompted = false;
            while (iPhoneDevices.Length == 0)
            {
                if (!prompted)
                {
                    using (CalterioMessageDialog diag = new CalterioMessageDialog(Properties.Resources.AddDeviceDialog_LookingForAppleDevices,
                        Properties.Resources.AddDeviceDialog_Wait, MessageBoxIcon.Asterisk, false, false, Properties.Resources.eWallet_Cancel, string.Empty))
                    {
                        // store this so the broadcast event can stop this dialog
                        _dlgWait = diag;
                        // ForceContinue closes this dialog with OK when a device broadcasts; only
                        // Cancel aborts the whole dialog.
                        if (diag.ShowDialog() == DialogResult.Cancel)
                        {
                            DialogResult = DialogResult.Cancel;
                            return false;
                        }
                        prompted = true;
                    }
                }
                else
                {
                    bool? addIPhones = PromptToEnterAppleIP();
                    if (addIPhones == true)
                        return true;
                    else if (addIPhones == false)
                    {
                        DialogResult = DialogResult.Cancel;
                        return false;
                    }
                }

                try
                {
                    // broadcast again for Wi-Fi devices
                    iPhoneDevices = SyncDotNet.AvailableTargets.GetBroadcastingIPhone();
                }
                catch (SyncDotNet.BonjourNotRunningException)
                {
                    // unsubscribe
                    SyncDotNet.AvailableTargets.BroadcastingIPhoneAdd -= AvailableTargets_BroadcastingIPhoneAdd;

                    // A failure on a repeated broadcast ends the dialog with a message and, unlike
                    // the first failure, offers no manual entry.
                    DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.BonjourNotInstalled_FollowEWalletInstructionsToContinue,
                        Properties.Resources.BonjourNotInstalled_Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    DialogResult = DialogResult.Cancel;
                    return false;
                }
            }

            // add devices
            foreach (SyncDotNet.IPhoneTarget iPhoneDevice in iPhoneDevices)
            {
                // Broadcast and manually found devices are listed the same way: Name as text and
                // image index 4.
                System.Windows.Forms.ListViewItem item = listViewDevices.Items.Add(iPhoneDevice.Name);
                item.Tag = iPhoneDevice;
                item.ImageIndex = 4;
            }

            return true;
        }

        /// <summary>
        /// Returns true after adding the found device to the list, false when the user cancels or
        /// declines a retry, and null when the broadcast event interrupted entry so the caller
        /// should broadcast again. Every exit from the loop is a return.
        /// </summary>
        private bool? PromptToEnterAppleIP()
        {
            bool retry = true;
            while (retry)
            {
                // prompt the user for an IP address
                string ip = string.Empty;
                // Reopens the entry dialog while the entered value is empty.
                while (string.IsNullOrEmpty(ip))
                {
                    // Each new entry dialog is stored in _dlgEnterIP so ForceContinue can reach
                    // the one on screen.
                    using (_dlgEnterIP = new EnterAppleIPAddressDialog())
                    {
                        // show the dlg and wait for the user
                        if (_dlgEnterIP.ShowDialog() == DialogResult.Cancel)
                            return false;
                        // a device was found by broadcasting in the background
                        else if (_dlgEnterIP.RetryBroadcastCheck)
                            return null;

                        ip = _dlgEnterIP.AppleIPAddress;
                    }
                }

                // attempt to find the iPhone manually
                Cursor cr = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                // IPAddress.Parse turns the entered text into an address for the direct lookup. A
                // null result is treated as not found.
                SyncDotNet.IPhoneTarget iPhone = SyncDotNet.AvailableTargets.GetBroadcastingIPhoneFromIPAddress(System.Net.IPAddress.Parse(ip));
                this.Cursor = cr;

                if (iPhone == null)
                {
                    // Yes loops back to a fresh entry dialog; No returns false, which the caller
                    // treats as cancel.
                    if (DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.CouldNotFindAppleDevice_WouldYouLikeToRetry, Properties.Resources.CouldNotFindAppleDevice_Title,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return false;
                    }
                }
                else
                {
                    System.Windows.Forms.ListViewItem item = listViewDevices.Items.Add(iPhone.Name);
                    item.Tag = iPhone;
                    item.ImageIndex = 4;

                    return true;
                }
            }

            return true;
        }

        public delegate void InvokeForceContinue();
        /// <summary>
        /// Unsubscribes first, so only the first broadcast interrupts a nested dialog.
        /// ForceContinue handles the case where this arrives off the form's thread.
        /// </summary>
        public void AvailableTargets_BroadcastingIPhoneAdd(object sender, EventArgs e)
        {
            // unsubscribe
            SyncDotNet.AvailableTargets.BroadcastingIPhoneAdd -= AvailableTargets_BroadcastingIPhoneAdd;

            ForceContinue();
        }

        /// <summary>
        /// Closes whichever nested dialog is showing. The waiting dialog gets OK, so AddIPhones
        /// broadcasts again. The entry dialog is emptied and flagged with RetryBroadcastCheck, so
        /// PromptToEnterAppleIP returns null instead of reading an address. If neither dialog is
        /// visible, nothing happens.
        /// </summary>
        private void ForceContinue()
        {
            if (InvokeRequired)
                Invoke(new InvokeForceContinue(ForceContinue));
            else
            {
                if (_dlgWait != null && _dlgWait.Visible)
                    _dlgWait.DialogResult = DialogResult.OK;
                else if (_dlgEnterIP != null && _dlgEnterIP.Visible)
                {
                    _dlgEnterIP.ClearIPAddress();
                    _dlgEnterIP.RetryBroadcastCheck = true;
                    _dlgEnterIP.DialogResult = DialogResult.OK;
                }
            }
        }

    }
}
