/*
 * Collects the password for a cloud wallet and picks a local folder to sync it into, then reports
 * both to the caller through two read-only properties. On load it searches the recent-wallets list
 * for a file whose name without extension equals the wallet name. A match shows a yes/no panel
 * offering that file's folder; otherwise a folder panel is shown that defaults to the user's
 * documents folder. In confirm mode the password panel is hidden and OK or Yes closes the dialog
 * at once. Otherwise the password is checked on a BackgroundWorker, which reads the textbox and
 * shows errors through Invoke, and the completion handler decides the DialogResult.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Specialized;
using System.IO;
using System;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using SyncDotNet;

namespace eWallet
{
    public partial class AddCloudWalletSyncSetupForm : Office2007Form
    {
        /// <summary>
        /// Only stores its arguments apart from the documents path; panel choice, layout and prompt
        /// text are all applied later in syncSetupForm_Load, so a true confirm flag changes nothing
        /// until the form is shown.
        /// </summary>
        public AddCloudWalletSyncSetupForm(string walletName, CloudWalletInterface cloudWallet, bool confirm)
        {
			InitializeComponent();

            // Default sync folder, copied into walletLocationLabel on load so that it is what
            // LocalWalletSyncPath returns when no recent wallet is used and the user never
            // browses.
            systemDocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Stays empty unless Load finds a matching recent wallet; LocalWalletSyncPath reads it
            // only while recentWalletExists is true.
            recentWalletLocation = string.Empty;

            _walletName = walletName;
            _cloudWallet = cloudWallet;
            tConfirm = confirm;
        }

        /// <summary>
        /// In confirm mode the password panel is hidden and never validated, so an empty string is
        /// returned instead of whatever the textbox holds.
        /// </summary>
        public string CloudWalletPassword
        {
            get
            {
                if (!tConfirm)
                {
                    return ( passwordTextbox.Text );
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// While a recent wallet is in use, returns the folder that holds it, e.g.
        /// "C:\Wallets\Home.dat" gives "C:\Wallets". After No, or with no match, it returns the
        /// label text, which is the documents folder or the last folder chosen with the browse
        /// dialog.
        /// </summary>
        public string LocalWalletSyncPath
        {
            get
            {
                if (recentWalletExists)
                {
                    return ( Path.GetDirectoryName(recentWalletLocation) );
                }

                return ( walletLocationLabel.Text );
            }
        }
        
        private void syncSetupForm_Load(object sender, EventArgs e)
        {
            // A null list is allowed and simply leaves recentWalletExists false, so the folder
            // panel is used.
            StringCollection fileList = RecentWalletsData.RecentWalletsStore.GetRecentWallets();

            if (fileList != null)
            {
                foreach (string filePath in fileList)
                {
                    // For "C:\Wallets\Home.dat" this gives "Home"; string.Equals is
                    // case-sensitive, so "home" would not match a wallet named "Home", and the
                    // break keeps the first match in list order.
                    string fileName = Path.GetFileNameWithoutExtension(filePath);

                    if (_walletName.Equals(fileName))
                    {
                        recentWalletLocation = filePath;

                        recentWalletExists = true;
                        break;
                    }
                }
            }

            // Caps typed input at 255 characters.
            passwordTextbox.MaxLength = 255;

            passwordErrorLabel.Visible = false;
            // Set even when a recent wallet matched, so that pressing No reveals the folder panel
            // already pointing at the documents folder.
            walletLocationLabel.Text = systemDocumentsPath;

            if (recentWalletExists)
            {
                recentWalletLabel.Text = recentWalletLocation;
            }

            // Shows exactly one of the two location panels; the buttons available depend on which
            // one is visible.
            SetAppropriateSyncWalletPanelFormat(recentWalletExists);

            // Confirm mode skips the prompt text because ConvertToConfirmForm hides the panel that
            // holds it.
            if (tConfirm)
            {
                ConvertToConfirmForm();
                return;
            }

            // Inserts the wallet name into the prompt taken from the resource string.
            passwordLabel.Text = string.Format(Properties.Resources.EnterCloudWalletPasswordText, _walletName);
        }

        /// <summary>
        /// Clears an earlier error once the user types anything; clearing the box back to empty
        /// does not bring the error back.
        /// </summary>
        private void passwordTextbox_TextChanged(object sender, EventArgs e)
        {
            if (!passwordTextbox.Text.Equals(string.Empty))
            {
                passwordErrorLabel.Visible = false;
            }
        }

        /// <summary>
        /// Wired to changeButton. The dialog always opens at the documents folder rather than at
        /// the folder currently shown, and Cancel leaves the label unchanged.
        /// </summary>
        private void browseButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog openFolderDlg = new FolderBrowserDialog())
            {
            openFolderDlg.Description = Properties.Resources.OpenFileDialogDescription;
            openFolderDlg.RootFolder = Environment.SpecialFolder.MyComputer;

            openFolderDlg.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            if (openFolderDlg.ShowDialog() == DialogResult.OK)
            {
                walletLocationLabel.Text = openFolderDlg.SelectedPath;
            }
            }
        }
        
        /// <summary>
        /// Button on the folder panel. Confirm mode closes the dialog with OK straight away because
        /// there is no password to check.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (tConfirm)
            {
                this.DialogResult = DialogResult.OK;
                return;
            }

			// Rejects an empty password on the UI thread so the worker is only started with
			// something to validate.
			if ( string.IsNullOrEmpty ( passwordTextbox.Text ) )
            {
                passwordErrorLabel.Text = Properties.Resources.PasswordEmptyErrorLabel;

                passwordErrorLabel.Visible = true;
                passwordTextbox.Focus();

                return;
            }

            // Disables the buttons before starting the worker; a second click while it runs would
            // call RunWorkerAsync on a busy worker, which BackgroundWorker rejects with an
            // InvalidOperationException.
            SetForm(true);
            backgroundWorker.RunWorkerAsync(_cloudWallet);
        }

        /// <summary>
        /// Same flow as okButton_Click for the recent-wallet panel; recentWalletExists stays true,
        /// so LocalWalletSyncPath later returns the recent wallet's folder.
        /// </summary>
        private void yesButton_Click(object sender, EventArgs e)
        {
            if (tConfirm)
            {
                this.DialogResult = DialogResult.OK;
                return;
            }

			if ( string.IsNullOrEmpty ( passwordTextbox.Text ) )
            {
                passwordErrorLabel.Text = Properties.Resources.PasswordEmptyErrorLabel;

                passwordErrorLabel.Visible = true;
                passwordTextbox.Focus();

                return;
            }
         
            SetForm(true);
            backgroundWorker.RunWorkerAsync(_cloudWallet);
        }
        
        /// <summary>
        /// Declining the recent wallet does not close the dialog; it clears the flag so
        /// LocalWalletSyncPath falls back to the label, and it swaps in the folder panel with its
        /// OK, Cancel and browse buttons.
        /// </summary>
        private void noButton_Click(object sender, EventArgs e)
        {
            recentWalletExists = false;
            SetAppropriateSyncWalletPanelFormat(false);
        }
                
        /// <summary>
        /// Runs on a worker thread, so it must not touch controls directly; the password is fetched
        /// through GetPasswordEntered, which marshals the read to the UI thread.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            CloudWalletInterface cloudWallet = (CloudWalletInterface)e.Argument;
            string password = GetPasswordEntered();

            bool passwordValid;

            try
            {
                // Only the download and open failures are caught here; each shows its own warning
                // and then ends the work as cancelled.
                passwordValid = cloudWallet.IsPasswordValid(password);
            }
            catch (CloudWalletDownloadException)
            {
                // The message box is shown through Invoke, so this thread waits until the user
                // dismisses the warning before cancelling.
                InvokeDisplayMessageIfRequired(Properties.Resources.CloudWalletPasswordValidationDownloadFailedMessage, Properties.Resources.CloudWalletPasswordValidationFailedCaption);
                // Setting Cancel makes e.Cancelled true in the completion handler, which then
                // closes the whole dialog with Cancel instead of offering a retry.
                e.Cancel = true;
                return;
            }
            catch (CloudWalletOpenException)
            {
                InvokeDisplayMessageIfRequired(Properties.Resources.CloudWalletPasswordValidationOpenFailedMessage, Properties.Resources.CloudWalletPasswordValidationFailedCaption);
                e.Cancel = true;
                return;
            }

            // The boxed bool is unboxed by the completion handler to choose between the
            // wrong-password message and closing with OK.
            e.Result = passwordValid;
            e.Cancel = false;
        }

        /// <summary>
        /// Runs on the UI thread after DoWork ends, so controls are re-enabled here before any
        /// outcome is handled.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetForm(false);

            if (e.Cancelled)
            {
                // The warning has already been shown by DoWork, so the dialog just closes with
                // Cancel.
                DialogResult = DialogResult.Cancel;
                return;
            }

            else if (!(Boolean)e.Result)
            {
                // A wrong password keeps the dialog open and selects the text so the next attempt
                // overwrites it.
                passwordErrorLabel.Text = Properties.Resources.PasswordWrongErrorLabel;
                passwordErrorLabel.Visible = true;

                passwordTextbox.Focus();
                passwordTextbox.SelectAll();
            }
            else
            {
                passwordErrorLabel.Visible = false;
                // Setting DialogResult on a modal form closes it; the caller then reads
                // CloudWalletPassword and LocalWalletSyncPath.
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Delegate with the same signature as InvokeDisplayMessageIfRequired so the method can
        /// pass itself to Control.Invoke.
        /// </summary>
        public delegate void InvokeDisplayMessage(string message, string caption);

        /// <summary>
        /// Called from the worker, InvokeRequired is true and the method re-runs itself
        /// synchronously on the UI thread; that second call sees false and falls through to show
        /// the warning. The controls are re-enabled before the box appears.
        /// </summary>
        private void InvokeDisplayMessageIfRequired(string message, string caption)
        {
            // Determine whether the caller must call Invoke.
            if (this.InvokeRequired)
            {
                this.Invoke(new InvokeDisplayMessage(InvokeDisplayMessageIfRequired), new object[] { message, caption });
                return;
            }

            // Must be on the UI thread if we've got this far    
            SetForm(false);
            DevComponents.DotNetBar.MessageBoxEx.Show(message, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Delegate used to call GetPasswordEntered back on the UI thread and return its string.
        /// </summary>
        public delegate string InvokeGetPasswordEntered();

        /// <summary>
        /// Same re-entry pattern as InvokeDisplayMessageIfRequired: Invoke returns the UI-thread
        /// call's result as an object, which is cast back to string.
        /// </summary>
        private string GetPasswordEntered()
        {
            // Determine whether the caller must call Invoke.
            if (this.InvokeRequired)
            {
                return (string)this.Invoke(new InvokeGetPasswordEntered(GetPasswordEntered), new object[] { });
            }

            // Must be on the UI thread if we've got this far    
            return ( passwordTextbox.Text );
        }

        /// <summary>
        /// The two location panels are mutually exclusive: true shows the recent-wallet yes/no
        /// panel, false shows the folder panel with OK, Cancel and browse.
        /// </summary>
        private void SetAppropriateSyncWalletPanelFormat(bool useSimpleFormat)
        {
            recentWalletLocationPanel.Visible = useSimpleFormat;
            locationPanel.Visible = !useSimpleFormat;
        }

        /// <summary>
        /// Hides the password panel and closes the gap it leaves. For example, with the password
        /// panel at Y=10 and the folder panel at Y=120, both location panels move up to Y=10 and
        /// the form shrinks by 110 pixels.
        /// </summary>
        private void ConvertToConfirmForm()
        {
            passwordPanel.Visible = false;
            // Captured before the move, because the next line overwrites locationPanel's Y and the
            // gap could no longer be measured.
            int vanishingHeight = locationPanel.Location.Y;

            locationPanel.Location = new Point(locationPanel.Location.X, passwordPanel.Location.Y);
            recentWalletLocationPanel.Location = new Point(recentWalletLocationPanel.Location.X, passwordPanel.Location.Y);

            // Uses the folder panel's old offset for the shrink, which assumes both location
            // panels start at the same Y.
            this.Height = this.Height - (vanishingHeight - passwordPanel.Location.Y);
        }

        /// <summary>
        /// Switches between the busy and idle states. Only the buttons of the visible location
        /// panel are toggled, and the spinner and its label are shown only while busy.
        /// </summary>
        private void SetForm(bool disable)
        {
            if (disable)
            {
                // The error is hidden when validation starts; on re-enable its visibility is left
                // to the caller, which sets it from the result.
                passwordErrorLabel.Visible = false;
            }

            passwordTextbox.Enabled = !disable;

            if (recentWalletLocationPanel.Visible)
            {
                yesButton.Enabled = !disable;
                noButton.Enabled = !disable;
            }
            else
            {
                okButton.Enabled = !disable;
                cancelButton.Enabled = !disable;
                changeButton.Enabled = !disable;
            }

            validatingPasswordCircularProgress.IsRunning = disable;

            validatingPasswordCircularProgress.Visible = disable;
            validatingPasswordLabel.Visible = disable;
        }

        /// <summary>
        /// Releases the designer component container before the base form disposes its controls.
        /// </summary>
        protected override void Dispose ( bool disposing )
        {
            if ( disposing && ( components != null ) )
                components.Dispose ();

            base.Dispose ( disposing );
        }

        /// <summary>
        /// The cloud wallet is passed to the worker as its argument rather than read from this
        /// field inside DoWork.
        /// </summary>
        private CloudWalletInterface _cloudWallet;
        
        /// <summary>
        /// Set once by the constructor; it decides whether the password is asked for at all and how
        /// OK, Yes and CloudWalletPassword behave.
        /// </summary>
        private bool tConfirm;

        private string _walletName;
        private string systemDocumentsPath;
        private string recentWalletLocation;
        /// <summary>
        /// Set by Load when a recent wallet matches and cleared by No; it selects which source
        /// LocalWalletSyncPath returns.
        /// </summary>
        private bool recentWalletExists;

        /// <summary>
        /// Designer-built layout; ApplyResources takes each control's position, size and text from
        /// the form's resource file, so layout changes belong there.
        /// </summary>
        private void InitializeComponent ()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager ( typeof ( eWallet.AddCloudWalletSyncSetupForm ) );
			this.passwordPanel = new DevComponents.DotNetBar.PanelEx ();
			this.validatingPasswordLabel = new DevComponents.DotNetBar.LabelX ();
			this.validatingPasswordCircularProgress = new DevComponents.DotNetBar.Controls.CircularProgress ();
			this.passwordErrorLabel = new DevComponents.DotNetBar.LabelX ();
			this.passwordTextbox = new DevComponents.DotNetBar.Controls.TextBoxX ();
			this.passwordLabel = new DevComponents.DotNetBar.LabelX ();
			this.locationPanel = new DevComponents.DotNetBar.PanelEx ();
			this.changeButton = new DevComponents.DotNetBar.ButtonX ();
			this.walletLocationLabel = new DevComponents.DotNetBar.LabelX ();
			this.labelX1 = new DevComponents.DotNetBar.LabelX ();
			this.cancelButton = new DevComponents.DotNetBar.ButtonX ();
			this.okButton = new DevComponents.DotNetBar.ButtonX ();
			this.process1 = new System.Diagnostics.Process ();
			this.backgroundWorker = new System.ComponentModel.BackgroundWorker ();
			this.recentWalletLocationPanel = new DevComponents.DotNetBar.PanelEx ();
			this.noButton = new DevComponents.DotNetBar.ButtonX ();
			this.yesButton = new DevComponents.DotNetBar.ButtonX ();
			this.recentWalletLabel = new DevComponents.DotNetBar.LabelX ();
			this.labelX3 = new DevComponents.DotNetBar.LabelX ();
			// Layout stays suspended until every child is added and styled, and is resumed at the
			// end in reverse order.
			this.passwordPanel.SuspendLayout ();
			this.locationPanel.SuspendLayout ();
			this.recentWalletLocationPanel.SuspendLayout ();
			this.SuspendLayout ();
			// 
			// passwordPanel
			// 
			this.passwordPanel.CanvasColor = System.Drawing.Color.Transparent;
			this.passwordPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.passwordPanel.Controls.Add ( this.validatingPasswordLabel );
			this.passwordPanel.Controls.Add ( this.validatingPasswordCircularProgress );
			this.passwordPanel.Controls.Add ( this.passwordErrorLabel );
			this.passwordPanel.Controls.Add ( this.passwordTextbox );
			this.passwordPanel.Controls.Add ( this.passwordLabel );
			this.passwordPanel.DisabledBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources ( this.passwordPanel, "passwordPanel" );
			this.passwordPanel.Name = "passwordPanel";
			this.passwordPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.passwordPanel.Style.BackColor1.Alpha = ( (byte)(0) );
			this.passwordPanel.Style.BackColor1.Color = System.Drawing.Color.Transparent;
			this.passwordPanel.Style.BackColor2.Alpha = ( (byte)(0) );
			this.passwordPanel.Style.BackColor2.Color = System.Drawing.Color.Transparent;
			this.passwordPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemBorder;
			this.passwordPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.passwordPanel.Style.GradientAngle = 90;
			// 
			// validatingPasswordLabel
			// 
			// 
			// 
			// 
			this.validatingPasswordLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			resources.ApplyResources ( this.validatingPasswordLabel, "validatingPasswordLabel" );
			this.validatingPasswordLabel.Name = "validatingPasswordLabel";
			// 
			// validatingPasswordCircularProgress
			// 
			// 
			// 
			// 
			this.validatingPasswordCircularProgress.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			resources.ApplyResources ( this.validatingPasswordCircularProgress, "validatingPasswordCircularProgress" );
			this.validatingPasswordCircularProgress.Name = "validatingPasswordCircularProgress";
			this.validatingPasswordCircularProgress.Style = DevComponents.DotNetBar.eDotNetBarStyle.OfficeXP;
			// 
			// passwordErrorLabel
			// 
			// 
			// 
			// 
			this.passwordErrorLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.passwordErrorLabel.ForeColor = System.Drawing.Color.Red;
			resources.ApplyResources ( this.passwordErrorLabel, "passwordErrorLabel" );
			this.passwordErrorLabel.Name = "passwordErrorLabel";
			this.passwordErrorLabel.TextAlignment = System.Drawing.StringAlignment.Center;
			this.passwordErrorLabel.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.passwordErrorLabel.UseMnemonic = false;
			this.passwordErrorLabel.WordWrap = true;
			// 
			// passwordTextbox
			// 
			// 
			// 
			// 
			this.passwordTextbox.Border.Class = "TextBoxBorder";
			this.passwordTextbox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			resources.ApplyResources ( this.passwordTextbox, "passwordTextbox" );
			this.passwordTextbox.Name = "passwordTextbox";
			this.passwordTextbox.PreventEnterBeep = true;
			// Masks the typed password.
			this.passwordTextbox.UseSystemPasswordChar = true;
			this.passwordTextbox.TextChanged += new System.EventHandler(this.passwordTextbox_TextChanged);
			// 
			// passwordLabel
			// 
			resources.ApplyResources(this.passwordLabel, "passwordLabel");
			// 
			// 
			// 
			this.passwordLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.passwordLabel.UseMnemonic = false;
			this.passwordLabel.WordWrap = true;
			// 
			// locationPanel
			// 
			this.locationPanel.CanvasColor = System.Drawing.Color.Transparent;
			this.locationPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.locationPanel.Controls.Add ( this.changeButton );
			this.locationPanel.Controls.Add ( this.walletLocationLabel );
			this.locationPanel.Controls.Add ( this.labelX1 );
			this.locationPanel.Controls.Add ( this.cancelButton );
			this.locationPanel.Controls.Add ( this.okButton );
			this.locationPanel.DisabledBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources ( this.locationPanel, "locationPanel" );
			this.locationPanel.Name = "locationPanel";
			this.locationPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.locationPanel.Style.BackColor1.Alpha = ( (byte)(0) );
			this.locationPanel.Style.BackColor1.Color = System.Drawing.Color.Transparent;
			this.locationPanel.Style.BackColor2.Alpha = ( (byte)(0) );
			this.locationPanel.Style.BackColor2.Color = System.Drawing.Color.Transparent;
			this.locationPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemBorder;
			this.locationPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.locationPanel.Style.GradientAngle = 90;
			// 
			// changeButton
			// 
			this.changeButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.changeButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			resources.ApplyResources ( this.changeButton, "changeButton" );
			this.changeButton.Name = "changeButton";
			this.changeButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			// The change button reuses browseButton_Click.
			this.changeButton.Click += new System.EventHandler(this.browseButton_Click);
			// 
			// walletLocationLabel
			// 
			// 
			// 
			// 
			this.walletLocationLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			resources.ApplyResources(this.walletLocationLabel, "walletLocationLabel");
			this.walletLocationLabel.Name = "walletLocationLabel";
			this.walletLocationLabel.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.walletLocationLabel.WordWrap = true;
			// 
			// labelX1
			// 
			resources.ApplyResources ( this.labelX1, "labelX1" );
			// 
			// 
			// 
			this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX1.Name = "labelX1";
			this.labelX1.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.labelX1.WordWrap = true;
			// 
			// cancelButton
			// 
			this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			// Closes the dialog with Cancel without a click handler; it is also the form's
			// CancelButton, so Esc has the same effect.
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources ( this.cancelButton, "cancelButton" );
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			// 
			// okButton
			// 
			this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			resources.ApplyResources ( this.okButton, "okButton" );
			this.okButton.Name = "okButton";
			this.okButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// process1
			// 
			this.process1.StartInfo.Domain = "";
			this.process1.StartInfo.LoadUserProfile = false;
			this.process1.StartInfo.Password = null;
			this.process1.StartInfo.StandardErrorEncoding = null;
			this.process1.StartInfo.StandardOutputEncoding = null;
			this.process1.StartInfo.UserName = "";
			this.process1.SynchronizingObject = this;
			// 
			// backgroundWorker
			// 
			this.backgroundWorker.WorkerSupportsCancellation = true;
			// DoWork and RunWorkerCompleted are the two stages of password validation started from
			// okButton_Click and yesButton_Click.
			this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
			this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
			// 
			// recentWalletLocationPanel
			// 
			this.recentWalletLocationPanel.CanvasColor = System.Drawing.Color.Transparent;
			this.recentWalletLocationPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.recentWalletLocationPanel.Controls.Add ( this.noButton );
			this.recentWalletLocationPanel.Controls.Add ( this.yesButton );
			this.recentWalletLocationPanel.Controls.Add ( this.recentWalletLabel );
			this.recentWalletLocationPanel.Controls.Add ( this.labelX3 );
			this.recentWalletLocationPanel.DisabledBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources ( this.recentWalletLocationPanel, "recentWalletLocationPanel" );
			this.recentWalletLocationPanel.Name = "recentWalletLocationPanel";
			this.recentWalletLocationPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.recentWalletLocationPanel.Style.BackColor1.Alpha = ( (byte)(0) );
			this.recentWalletLocationPanel.Style.BackColor1.Color = System.Drawing.Color.Transparent;
			this.recentWalletLocationPanel.Style.BackColor2.Alpha = ( (byte)(0) );
			this.recentWalletLocationPanel.Style.BackColor2.Color = System.Drawing.Color.Transparent;
			this.recentWalletLocationPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemBorder;
			this.recentWalletLocationPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.recentWalletLocationPanel.Style.GradientAngle = 90;
			// 
			// noButton
			// 
			this.noButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.noButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			resources.ApplyResources ( this.noButton, "noButton" );
			this.noButton.Name = "noButton";
			this.noButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.noButton.Click += new System.EventHandler(this.noButton_Click);
			// 
			// yesButton
			// 
			this.yesButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.yesButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			resources.ApplyResources ( this.yesButton, "yesButton" );
			this.yesButton.Name = "yesButton";
			this.yesButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.yesButton.Click += new System.EventHandler(this.yesButton_Click);
			// 
			// recentWalletLabel
			// 
			// 
			// 
			// 
			this.recentWalletLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			resources.ApplyResources(this.recentWalletLabel, "recentWalletLabel");
			this.recentWalletLabel.Name = "recentWalletLabel";
			this.recentWalletLabel.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.recentWalletLabel.WordWrap = true;
			// 
			// labelX3
			// 
			resources.ApplyResources ( this.labelX3, "labelX3" );
			// 
			// 
			// 
			this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX3.Name = "labelX3";
			this.labelX3.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.labelX3.WordWrap = true;
			// 
			// AddCloudWalletSyncSetupForm
			// 
			resources.ApplyResources ( this, "$this" );
			// Enter triggers okButton, and with it the same confirm-or-validate path.
			this.AcceptButton = this.okButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			// With no close box, the dialog can only end through a DialogResult set by its buttons
			// or handlers.
			this.ControlBox = false;
			// All three panels are added here; the Load handler decides which of them stay
			// visible.
			this.Controls.Add ( this.passwordPanel );
			this.Controls.Add ( this.recentWalletLocationPanel );
			this.Controls.Add ( this.locationPanel );
			this.DoubleBuffered = true;
			this.EnableGlass = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddCloudWalletSyncSetupForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			// All run-time setup happens in the Load handler, after construction has finished.
			this.Load += new System.EventHandler(this.syncSetupForm_Load);
			this.passwordPanel.ResumeLayout ( false );
			this.locationPanel.ResumeLayout ( false );
			this.recentWalletLocationPanel.ResumeLayout ( false );
			this.ResumeLayout ( false );
        }

        #region Widgets

        //!< Widget declarations

        private DevComponents.DotNetBar.PanelEx passwordPanel;
        private DevComponents.DotNetBar.Controls.TextBoxX passwordTextbox;
        private DevComponents.DotNetBar.LabelX passwordLabel;
		private DevComponents.DotNetBar.PanelEx locationPanel;
        private DevComponents.DotNetBar.ButtonX changeButton;
        private DevComponents.DotNetBar.LabelX walletLocationLabel;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.ButtonX cancelButton;
        private DevComponents.DotNetBar.ButtonX okButton;
        private Process process1;
        private DevComponents.DotNetBar.LabelX passwordErrorLabel;
        private DevComponents.DotNetBar.LabelX recentWalletLabel;
        private DevComponents.DotNetBar.ButtonX noButton;
        private DevComponents.DotNetBar.ButtonX yesButton;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX validatingPasswordLabel;
        /// <summary>
        /// Spinner shown and started only while SetForm marks the form busy during validation.
        /// </summary>
        private DevComponents.DotNetBar.Controls.CircularProgress validatingPasswordCircularProgress;
        private BackgroundWorker backgroundWorker;
        private DevComponents.DotNetBar.PanelEx recentWalletLocationPanel;

        #endregion

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
	}
}
