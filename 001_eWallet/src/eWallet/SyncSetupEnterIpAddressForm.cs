/*
 * Collects a device's network address for sync setup. The caller builds it with the device kind
 * and a name that may be null or empty. Load then fills the title and header from resource format
 * strings picked by that kind. After Continue closes it with OK, the caller reads IPAddress.
 * RetryBroadcastCheck is only stored here for the caller to set and read, and ClearIPAddress lets
 * the caller blank the field before showing the form again.
 */
using DevComponents.DotNetBar;
using System;
using SyncDotNet;

namespace eWallet
{
    public class SyncSetupEnterIPAddressForm : Office2007Form
    {
        private DeviceType m_DeviceType;
        private string m_DeviceName;
        private bool m_RetryBroadcastCheck;

        private System.ComponentModel.IContainer components = null;
        private LabelX labelHeader;
        private ButtonX buttonContinue;
        private ButtonX buttonCancel;
        private DevComponents.Editors.IpAddressInput ipAddressInput;
        private LabelX labelDeviceName;

        public SyncSetupEnterIPAddressForm(DeviceType deviceType, string udid)
        {
            this.InitializeComponent();
            this.m_DeviceType = deviceType;
            this.m_DeviceName = udid;
        }

        private void SyncSetupEnterIPAddressForm_Load(object sender, EventArgs e)
        {
            // Any DeviceType other than iPhone takes the Android texts, for both the vendor word
            // and the hardware description.
            string deviceTypeText = this.m_DeviceType == DeviceType.iPhone ? global::eWallet.Properties.Resources.Apple : global::eWallet.Properties.Resources.Android;
            string deviceHardwareName = this.m_DeviceType == DeviceType.iPhone ? global::eWallet.Properties.Resources.IphoneIpadIpodText : global::eWallet.Properties.Resources.AndroidText;
            // The title format gets only the vendor word, while the header format below gets the
            // vendor word and then the hardware text.
            string formTitle = string.Format(global::eWallet.Properties.Resources.EnterIPAddressTitle, deviceTypeText);

            //Set the form title
            this.Text = formTitle;

            string label = string.Format(global::eWallet.Properties.Resources.EnterIPAddressLabel, deviceTypeText, deviceHardwareName);
            this.labelHeader.Text = label;

            //Adjust the name display and IP address field depending on if we
            //have a device name.
            if (string.IsNullOrEmpty(this.m_DeviceName))
            {
                this.labelDeviceName.Visible = false;
                // With no name the label is hidden and the address field moves up 15 pixels into
                // the space it leaves.
                this.ipAddressInput.Top -= 15;
            }
            else
            {                
                // Appends to the label text loaded from resources, so the name and a colon follow
                // whatever lead-in text the resources give.
                this.labelDeviceName.Text += this.m_DeviceName + ":";
            }
        }

        public string IPAddress
        {
            // Returns the control's value as it stands; no format check happens in this form.
            get { return this.ipAddressInput.Value; }
        }

        public bool RetryBroadcastCheck
        {
            get { return this.m_RetryBroadcastCheck; }
            set { this.m_RetryBroadcastCheck = value; }
        }

        public void ClearIPAddress()
        {
            this.ipAddressInput.Value = string.Empty;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncSetupEnterIPAddressForm));
            this.labelHeader = new LabelX();
            this.buttonContinue = new ButtonX();
            this.buttonCancel = new ButtonX();
            this.ipAddressInput = new DevComponents.Editors.IpAddressInput();
            this.labelDeviceName = new LabelX();
            ((System.ComponentModel.ISupportInitialize)(this.ipAddressInput)).BeginInit();
            this.SuspendLayout();
            // 
            // labelHeader
            // 
            this.labelHeader.BackgroundStyle.CornerType = eCornerType.Square;
            resources.ApplyResources(this.labelHeader, "labelHeader");
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelHeader.WordWrap = true;
            // 
            // buttonContinue
            // 
            this.buttonContinue.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonContinue.ColorTable = eButtonColor.OrangeWithBackground;
            this.buttonContinue.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonContinue, "buttonContinue");
            this.buttonContinue.Name = "buttonContinue";
            this.buttonContinue.Style = eDotNetBarStyle.StyleManagerControlled;
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonCancel.ColorTable = eButtonColor.OrangeWithBackground;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Style = eDotNetBarStyle.StyleManagerControlled;
            // 
            // ipAddressInput
            // 
            this.ipAddressInput.AutoOverwrite = true;
            this.ipAddressInput.AutoResolveFreeTextEntries = false;
            this.ipAddressInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.ipAddressInput.BackgroundStyle.CornerType = eCornerType.Square;
            this.ipAddressInput.ButtonFreeText.Shortcut = eShortcut.F2;
            resources.ApplyResources(this.ipAddressInput, "ipAddressInput");
            this.ipAddressInput.Name = "ipAddressInput";
            this.ipAddressInput.Style = eDotNetBarStyle.StyleManagerControlled;
            // 
            // labelDeviceName
            // 
            this.labelDeviceName.BackgroundStyle.CornerType = eCornerType.Square;
            resources.ApplyResources(this.labelDeviceName, "labelDeviceName");
            this.labelDeviceName.Name = "labelDeviceName";
            // 
            // SyncSetupEnterIPAddressForm
            // 
            this.AcceptButton = this.buttonContinue;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.labelDeviceName);
            this.Controls.Add(this.ipAddressInput);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonContinue);
            this.Controls.Add(this.labelHeader);
            this.DoubleBuffered = true;
            this.EnableGlass = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SyncSetupEnterIPAddressForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SyncSetupEnterIPAddressForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ipAddressInput)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
