/*
 * A small modal form that collects an IP address. Continue closes it with OK and Cancel closes it
 * with Cancel. The caller then reads AppleIPAddress, unless it has set RetryBroadcastCheck to mark
 * the dialog as closed from outside.
 */
using System.Windows.Forms;

namespace eWallet
{
    public class EnterAppleIPAddressDialog : DevComponents.DotNetBar.Office2007Form
    {
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.ButtonX buttonContinue;
        private DevComponents.DotNetBar.ButtonX buttonCancel;
        private DevComponents.Editors.IpAddressInput ipAddressInput;
        private bool _retry;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterAppleIPAddressDialog));
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.buttonContinue = new DevComponents.DotNetBar.ButtonX();
            this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
            this.ipAddressInput = new DevComponents.Editors.IpAddressInput();
            ((System.ComponentModel.ISupportInitialize)(this.ipAddressInput)).BeginInit();
            this.SuspendLayout();
            // 
            // labelX1
            // 
            this.labelX1.BackgroundStyle.Class = "";
            resources.ApplyResources(this.labelX1, "labelX1");
            this.labelX1.Name = "labelX1";
            this.labelX1.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelX1.WordWrap = true;
            // 
            // buttonContinue
            // 
            this.buttonContinue.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonContinue.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonContinue.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonContinue, "buttonContinue");
            this.buttonContinue.Name = "buttonContinue";
            this.buttonContinue.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            // 
            // ipAddressInput
            // 
            this.ipAddressInput.AutoOverwrite = true;
            this.ipAddressInput.AutoResolveFreeTextEntries = false;
            this.ipAddressInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.ipAddressInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            resources.ApplyResources(this.ipAddressInput, "ipAddressInput");
            this.ipAddressInput.Name = "ipAddressInput";
            this.ipAddressInput.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            // 
            // EnterAppleIPAddressDialog
            // 
            this.AcceptButton = this.buttonContinue;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.ipAddressInput);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonContinue);
            this.Controls.Add(this.labelX1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EnterAppleIPAddressDialog";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.ipAddressInput)).EndInit();
            this.ResumeLayout(false);

        }

        public EnterAppleIPAddressDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Text value of the address input; it can be empty.
        /// </summary>
        public string AppleIPAddress
        {
            get { return ipAddressInput.Value; }
        }

        /// <summary>
        /// Starts false and has no effect inside the form. The owner sets it before closing the
        /// dialog to mean the address should be ignored.
        /// </summary>
        public bool RetryBroadcastCheck
        {
            get { return _retry; }
            set { _retry = value; }
        }

        public void ClearIPAddress()
        {
            ipAddressInput.Value = string.Empty;
        }
    }
}
