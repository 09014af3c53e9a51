/*
 * Edits an FTP-type sync target through a modal form: the Load handler copies the target's name,
 * server type, host, folder, port, user name and password into the controls, and the public
 * properties read those controls back live. Clicking OK runs a fixed chain of checks and keeps the
 * dialog open on the first one that fails. The Test button passes the same property values to a
 * connection test, which can call back into this form to prompt for a password. Load must run
 * before OK or Test matters, because it also moves the Test, OK and Cancel buttons into one
 * centred row.
 */
using System;
using System.Windows.Forms;

namespace eWallet
{
    /// <summary>
    /// Edit Sync Location (FTP) dialog.
    /// </summary>
    public class EditFtpRemoteLocationDialog : EditDialog
    {
        #region fields
        /// <summary>
        /// Set in the Load handler by casting the link's target; the cast throws if the target is
        /// not an FtpTarget, and the field is read only within that handler.
        /// </summary>
        private SyncDotNet.FtpTarget location;
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanelProperties;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxLocationName;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX labelX2;
        /// <summary>
        /// Both choices use the radio-button style, and LocationType looks only at the ftp one.
        /// </summary>
        private CalterioRadioButton checkBoxSftp;
        private CalterioRadioButton checkBoxFtp;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxHost;
        private DevComponents.DotNetBar.LabelX labelX4;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxPassword;
        private DevComponents.DotNetBar.LabelX labelX7;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxUsername;
        private DevComponents.DotNetBar.LabelX labelX5;
        private DevComponents.DotNetBar.LabelX labelX6;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxFolder;
        private DevComponents.DotNetBar.SuperTooltip superTooltip;
        /// <summary>
        /// Set to accept digits only in the public constructor; the protected designer constructor
        /// does not set this.
        /// </summary>
        private CalterioTextBox numericTextBoxPort;
        private DevComponents.DotNetBar.ButtonX buttonTest;
        #endregion

        #region constructor/destructor
        /// <summary>
        /// Protected default constructor.
        /// </summary>
        protected EditFtpRemoteLocationDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="targetLink">WalletTargetLink object holding the target to edit.</param>
        public EditFtpRemoteLocationDialog(SyncDotNet.WalletTargetLink targetLink)
            : base(targetLink)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // set the allow numbers only property on port number
            // box to prevent its use for non-numeric values
            numericTextBoxPort.AllowNumbersOnly = true;
        }
        #endregion

        #region methods
        /// <summary>
        /// Property that returns the name the user has chose for
        /// the sync location, or an empty string if no value has
        /// been chosen.
        /// </summary>
        public string LocationName
        {
            // Reads the text box at call time, so it reports what is typed now rather than the
            // stored name; no member of this class writes values back to the target.
            get
            {
                return textBoxLocationName.Text;
            }
        }

        /// <summary>
        /// Return the location type chosen by the user.
        /// </summary>
        public SyncDotNet.ServerType LocationType
        {
            get
            {
                // Any state other than ftp checked, including neither radio checked, yields Ftps.
                if (checkBoxFtp.Checked == true)
                {
                    return SyncDotNet.ServerType.Ftp;
                }
                else
                {
                    return SyncDotNet.ServerType.Ftps;
                }
            }
        }

        /// <summary>
        /// Return the Host chosen by the user, or
        /// empty string if no value has been set.
        /// </summary>
        public string Host
        {
            get
            {
                return textBoxHost.Text;
            }
        }

        /// <summary>
        /// Return the Folder chosen by the user, or
        /// empty string if no value has been set.
        /// </summary>
        public string Folder
        {
            get
            {
                string folder = textBoxFolder.Text;
                // A leading slash is added to non-empty input, so "backup" becomes "/backup" while
                // "" stays ""; the duplicate check and the connection test both receive this
                // normalized form.
                if (!String.IsNullOrEmpty(folder) && !folder.StartsWith("/", StringComparison.OrdinalIgnoreCase))
                {
                    folder = "/" + folder;
                }

                return folder;
            }
        }

        /// <summary>
        /// Return the Port chosen by the user, or
        /// zero if no value has been set.
        /// </summary>
        public int Port
        {
            get
            {
                // A blank box gives null, which is reported as 0, the same value the Load handler
                // treats as no port.
                int? port = numericTextBoxPort.IntValue;
                if (port == null)
                {
                    port = 0;
                }

                return (int)port;
            }
        }

        /// <summary>
        /// Return the Username chosen by the user, or
        /// empty string if no value has been set.
        /// </summary>
        public string UserName
        {
            get
            {
                return textBoxUsername.Text;
            }
        }

        /// <summary>
        /// Return the Password chosen by the user, or
        /// empty string if no value has been set.
        /// </summary>
        public string Password
        {
            get
            {
                return textBoxPassword.Text;
            }
        }

        /// <summary>
        /// Placement runs before the fields are filled; an empty stored name leaves the name box as
        /// the designer left it.
        /// </summary>
        private void EditDropboxLocationForm_Load(object sender, EventArgs e)
        {
            // turn tool tips on or off at user request
            superTooltip.Enabled = !eWallet.Properties.Settings.Default.DisableTooltips;

            // use underlying object as specific object type
            location = (SyncDotNet.FtpTarget)WalletTargetLink.Target;

            // relocate buttons to accomodate this dialog's
            // extra controls
            CorrectButtonPlacement();

            // set dialog controls
            if (!String.IsNullOrEmpty(WalletTargetLink.Target.Name))
            {
                textBoxLocationName.Text = WalletTargetLink.Target.Name;
            }

            // set the check boxes
            checkBoxFtp.Checked = (location.ServerType == SyncDotNet.ServerType.Ftp);
            // Setting both from the stored type means an unknown type leaves both unchecked.
            checkBoxSftp.Checked = (location.ServerType == SyncDotNet.ServerType.Ftps);

            // add additional properties
            textBoxHost.Text = location.Host;
            textBoxFolder.Text = location.Folder;
            // A stored port of 0 leaves the box blank, so reopening and saving keeps Port at 0
            // rather than writing "0" into the box.
            if (location.Port != 0)
            {
                numericTextBoxPort.Text = location.Port.ToString();
            }
            textBoxUsername.Text = location.UserName;
            textBoxPassword.Text = location.Password;
        }

        /// <summary>
        /// Ok button clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void buttonOk_Click(object sender, EventArgs e)
        {
            // determine if the sync location already exists
            if (!String.IsNullOrEmpty(textBoxLocationName.Text) &&
                SyncDotNet.TargetQuickList.DoesTargetUserFriendlyNameExist(textBoxLocationName.Text, WalletTargetLink.Target))
            {
                // The checks run in order: unique name, host present, host characters, user name
                // when a password is given, then unique location. Only the first failure is
                // reported.
                DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.ExceptionDuplicateLocationName,
                    Properties.Resources.TitleDuplicateSyncLocation, System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);
                textBoxLocationName.Focus();
                textBoxLocationName.SelectAll();
                // Resetting DialogResult to None keeps the modal form open so the user can correct
                // the field; when every check passes the method returns without touching it.
                DialogResult = DialogResult.None;
                return;
            }

            // host cannot be empty
            if (String.IsNullOrEmpty(textBoxHost.Text))
            {
                // The empty check must come before HostIsValid, since the regex accepts an empty
                // string.
                DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.ExceptionHostRequired,
                    Properties.Resources.TitleHostRequired, System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);
                textBoxHost.Focus();
                DialogResult = DialogResult.None;
                return;
            }

            // host cannot contain illegal characters
            if (!HostIsValid())
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.ExceptionHostInvalid,
                    Properties.Resources.TitleHostInvalid, System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);
                textBoxHost.SelectAll();
                textBoxHost.Focus();
                DialogResult = DialogResult.None;
                return;
            }

            // if password is not empty, username must not empty
            if (!String.IsNullOrEmpty(textBoxPassword.Text) && String.IsNullOrEmpty(textBoxUsername.Text))
            {
                // A user name alone is allowed; only a password without a user name is rejected.
                DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.ExceptionUsernameWithPasswordRequired,
                    Properties.Resources.TitleUsernameWithPasswordRequired, System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);
                textBoxUsername.Focus();
                DialogResult = DialogResult.None;
                return;
            }

            // determine if this target exists
            if (SyncDotNet.TargetQuickList.DoesFtpTargetLocationExist(LocationType, Host, Port, Folder, UserName, Password,
                (SyncDotNet.FtpTarget)WalletTargetLink.Target))
            {
                // This check compares the normalized Folder and the Port value, where 0 means
                // blank, so "/x" and "x" are treated as the same folder.
                DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.ExceptionRemoteLocationExists,
                    Properties.Resources.TitleDuplicateSyncLocation, System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);
                textBoxHost.Focus();
                textBoxHost.SelectAll();
                DialogResult = DialogResult.None;
                return;
            }
        }

        private void buttonTest_Click(object sender, EventArgs e)
        {
            // The test runs synchronously on the UI thread, so the wait cursor is the only
            // feedback until it returns; none of the OK checks run first, so an empty host is
            // passed as is.
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            string message = SyncDotNet.FtpTarget.TestConnection(LocationType, Host, Port, Folder, UserName, Password,
                new SyncDotNet.AskForPassword(this.AskForPassword));
            this.Cursor = System.Windows.Forms.Cursors.Default;
            // An empty or null message means success; any other text is the failure reason and is
            // inserted into the failure resource string.
            if (String.IsNullOrEmpty(message))
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.MessageTestNewSyncLocationSuccess,
                Properties.Resources.TitleTestNewSyncLocationSuccess, System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
            else
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(String.Format(Properties.Resources.MessageTestNewSyncLocationFailure, message),
                Properties.Resources.TitleTestSyncLocationFailure, System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        private bool HostIsValid()
        {
            //
            // NOTE: As far as I can tell, ftp host name follows the same
            // rules (internet standards) as a defined URL domain.
            //
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@".*[^0-9a-zA-Z\.\-].*");
            // The pattern matches any text holding a character outside letters, digits, dot and
            // hyphen. For example, "files.example.com" passes, while "my host" (space), "host:21"
            // (colon) and "a_b" (underscore) fail.
            return !(re.IsMatch(textBoxHost.Text));
        }
        
        private void CorrectButtonPlacement()
        {
            // The gap the base form leaves between OK and Cancel is reused between all three
            // buttons. For example, Cancel at x 300 and OK at x 215 with width 75 give a gap of
            // 10.
            int space = CancelButtonLocation.X - OkButtonLocation.X - OkButtonSize.Width;

            // The row sits 36 pixels plus one button height above the bottom edge of the form.
            int y = Size.Height - (buttonTest.Size.Height + 36);
            // The row's total width is three Test-button widths plus two gaps, centred in the
            // form. With a width of 486, a button width of 75 and a gap of 10, x is (486 - 225 -
            // 20) / 2 = 120.
            int x = (this.Width - 3 * (buttonTest.Size.Width) - 2 * space) / 2;
            buttonTest.Location = new System.Drawing.Point(x, y);

            // OK and Cancel each step right by the previous button's width plus the gap, so with
            // the numbers above they land at 205 and 290 when all widths are 75.
            x = buttonTest.Location.X + buttonTest.Width + space;
            OkButtonLocation = new System.Drawing.Point(x, y);

            x = OkButtonLocation.X + OkButtonSize.Width + space;
            CancelButtonLocation = new System.Drawing.Point(x, y);
        }

        /// <summary>
        /// Called by the connection test while the wait cursor is showing. The cursor goes back to
        /// normal while the prompt is open and is restored to the wait cursor on either outcome,
        /// because the test continues after the call returns.
        /// </summary>
        private string AskForPassword(string serverName, bool incorrect)
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;
            using (EnterFTPPasswordDialog dlg = new EnterFTPPasswordDialog(serverName, incorrect))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    return dlg.Password;
                }
                else
                {
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    // Cancelling the prompt returns an empty string rather than null.
                    return String.Empty;
                }
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit Dispose, not on finalization, and the
            // base form is always disposed after it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupPanelProperties = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.numericTextBoxPort = new CalterioTextBox();
            this.textBoxPassword = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX7 = new DevComponents.DotNetBar.LabelX();
            this.textBoxUsername = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.textBoxFolder = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.textBoxHost = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.checkBoxSftp = new CalterioRadioButton();
            this.checkBoxFtp = new CalterioRadioButton();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.textBoxLocationName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.superTooltip = new DevComponents.DotNetBar.SuperTooltip();
            this.buttonTest = new DevComponents.DotNetBar.ButtonX();

            this.groupPanelProperties.SuspendLayout();
            this.SuspendLayout();
			
			// 
            // groupPanelProperties
            // 
            this.groupPanelProperties.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanelProperties.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanelProperties.Controls.Add(this.numericTextBoxPort);
            this.groupPanelProperties.Controls.Add(this.textBoxPassword);
            this.groupPanelProperties.Controls.Add(this.labelX7);
            this.groupPanelProperties.Controls.Add(this.textBoxUsername);
            this.groupPanelProperties.Controls.Add(this.labelX5);
            this.groupPanelProperties.Controls.Add(this.labelX6);
            this.groupPanelProperties.Controls.Add(this.textBoxFolder);
            this.groupPanelProperties.Controls.Add(this.labelX4);
            this.groupPanelProperties.Controls.Add(this.textBoxHost);
            this.groupPanelProperties.Controls.Add(this.labelX3);
            this.groupPanelProperties.Controls.Add(this.checkBoxSftp);
            this.groupPanelProperties.Controls.Add(this.checkBoxFtp);
            this.groupPanelProperties.Controls.Add(this.labelX2);
            this.groupPanelProperties.Controls.Add(this.textBoxLocationName);
            this.groupPanelProperties.Controls.Add(this.labelX1);
            this.groupPanelProperties.Location = new System.Drawing.Point(12, 234);
            this.groupPanelProperties.Name = "groupPanelProperties";
            this.groupPanelProperties.Size = new System.Drawing.Size(446, 228);
            // 
            // 
            // 
            this.groupPanelProperties.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanelProperties.Style.BackColorGradientAngle = 90;
            this.groupPanelProperties.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanelProperties.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelProperties.Style.BorderBottomWidth = 1;
            this.groupPanelProperties.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanelProperties.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelProperties.Style.BorderLeftWidth = 1;
            this.groupPanelProperties.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelProperties.Style.BorderRightWidth = 1;
            this.groupPanelProperties.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanelProperties.Style.BorderTopWidth = 1;
            this.groupPanelProperties.Style.Class = "";
            this.groupPanelProperties.Style.CornerDiameter = 4;
            this.groupPanelProperties.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanelProperties.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanelProperties.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.groupPanelProperties.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanelProperties.StyleMouseDown.Class = "";
            this.groupPanelProperties.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanelProperties.StyleMouseOver.Class = "";
            this.groupPanelProperties.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanelProperties.TabIndex = 3;
            this.groupPanelProperties.Text = "Properties";
			
            // 
            // numericTextBoxPort
            // 
            this.numericTextBoxPort.Border.Class = "TextBoxBorder";
            this.numericTextBoxPort.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.numericTextBoxPort.Initializing = false;
            this.numericTextBoxPort.Location = new System.Drawing.Point(356, 118);
            this.numericTextBoxPort.Name = "numericTextBoxPort";
            this.numericTextBoxPort.Size = new System.Drawing.Size(76, 20);
            this.superTooltip.SetSuperTooltip(this.numericTextBoxPort, new DevComponents.DotNetBar.SuperTooltipInfo("Port Number", "", "If you want to use a specific port when synchronizing, enter the port number here. If you aren't sure or don't have a preference, leave this blank.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.numericTextBoxPort.TabIndex = 10;
            this.numericTextBoxPort.WordWrap = false;
			
            // 
            // textBoxPassword
            // 
            // 
            // 
            // 
            this.textBoxPassword.Border.Class = "TextBoxBorder";
            this.textBoxPassword.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxPassword.Location = new System.Drawing.Point(180, 173);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(166, 20);
            this.superTooltip.SetSuperTooltip(this.textBoxPassword, new DevComponents.DotNetBar.SuperTooltipInfo("Username and Password", "", "If the location you are adding requires a Username or Password you can enter them here. If you leave either field blank, eWallet will prompt you for these each time you synchronize.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.textBoxPassword.TabIndex = 14;
            this.textBoxPassword.UseSystemPasswordChar = true;
			
            // 
            // labelX7
            // 
            this.labelX7.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX7.BackgroundStyle.Class = "";
            this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX7.Location = new System.Drawing.Point(180, 144);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(201, 23);
            this.labelX7.TabIndex = 13;
            this.labelX7.Text = "Pass&word:";
			
            // 
            // textBoxUsername
            // 
            // 
            // 
            // 
            this.textBoxUsername.Border.Class = "TextBoxBorder";
            this.textBoxUsername.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxUsername.Location = new System.Drawing.Point(4, 173);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(166, 20);
            this.superTooltip.SetSuperTooltip(this.textBoxUsername, new DevComponents.DotNetBar.SuperTooltipInfo("Username and Password", "", "If the location you are adding requires a Username or Password you can enter them here. If you leave either field blank, eWallet will prompt you for these each time you synchronize.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.textBoxUsername.TabIndex = 12;
			
            // 
            // labelX5
            // 
            this.labelX5.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX5.BackgroundStyle.Class = "";
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Location = new System.Drawing.Point(4, 144);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(201, 23);
            this.labelX5.TabIndex = 11;
            this.labelX5.Text = "&Username:";
			
            // 
            // labelX6
            // 
            this.labelX6.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX6.BackgroundStyle.Class = "";
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX6.Location = new System.Drawing.Point(356, 89);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(75, 23);
            this.labelX6.TabIndex = 9;
            this.labelX6.Text = "&Port (optional):";
			
            // 
            // textBoxFolder
            // 
            // 
            // 
            // 
            this.textBoxFolder.Border.Class = "TextBoxBorder";
            this.textBoxFolder.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxFolder.Location = new System.Drawing.Point(180, 118);
            this.textBoxFolder.Name = "textBoxFolder";
            this.textBoxFolder.Size = new System.Drawing.Size(166, 20);
            this.superTooltip.SetSuperTooltip(this.textBoxFolder, new DevComponents.DotNetBar.SuperTooltipInfo("Remote Path", "", "Enter the remote path for the remote location you wish to add to the Sync Location list.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.textBoxFolder.TabIndex = 8;
			
            // 
            // labelX4
            // 
            this.labelX4.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX4.BackgroundStyle.Class = "";
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Location = new System.Drawing.Point(180, 89);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(166, 23);
            this.labelX4.TabIndex = 7;
            this.labelX4.Text = "&Folder (optional):";
			
            // 
            // textBoxHost
            // 
            // 
            // 
            // 
            this.textBoxHost.Border.Class = "TextBoxBorder";
            this.textBoxHost.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxHost.Location = new System.Drawing.Point(4, 118);
            this.textBoxHost.Name = "textBoxHost";
            this.textBoxHost.Size = new System.Drawing.Size(166, 20);
            this.superTooltip.SetSuperTooltip(this.textBoxHost, new DevComponents.DotNetBar.SuperTooltipInfo("Enter the Host", "", "Enter the host for the remote location you wish to add to the Sync Location list.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.textBoxHost.TabIndex = 6;
			
            // 
            // labelX3
            // 
            this.labelX3.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX3.BackgroundStyle.Class = "";
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Location = new System.Drawing.Point(4, 89);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(166, 23);
            this.labelX3.TabIndex = 5;
            this.labelX3.Text = "Ho&st (example: yourserver.com):";
			
            // 
            // checkBoxSftp
            // 
            this.checkBoxSftp.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.checkBoxSftp.BackgroundStyle.Class = "";
            this.checkBoxSftp.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxSftp.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.checkBoxSftp.Location = new System.Drawing.Point(158, 60);
            this.checkBoxSftp.Name = "checkBoxSftp";
            this.checkBoxSftp.Size = new System.Drawing.Size(53, 23);
            this.superTooltip.SetSuperTooltip(this.checkBoxSftp, new DevComponents.DotNetBar.SuperTooltipInfo("Location Type", "", "Choose the type of remote location you want to add to the Sync Location list.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.checkBoxSftp.TabIndex = 4;
            this.checkBoxSftp.Text = "sftp";
			
            // 
            // checkBoxFtp
            // 
            this.checkBoxFtp.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.checkBoxFtp.BackgroundStyle.Class = "";
            this.checkBoxFtp.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxFtp.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.checkBoxFtp.Location = new System.Drawing.Point(97, 60);
            this.checkBoxFtp.Name = "checkBoxFtp";
            this.checkBoxFtp.Size = new System.Drawing.Size(55, 23);
            this.superTooltip.SetSuperTooltip(this.checkBoxFtp, new DevComponents.DotNetBar.SuperTooltipInfo("Location Type", "", "Choose the type of remote location you want to add to the Sync Location list.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.checkBoxFtp.TabIndex = 3;
            this.checkBoxFtp.Text = "ftp";
			
            // 
            // labelX2
            // 
            this.labelX2.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX2.BackgroundStyle.Class = "";
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(4, 60);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(201, 23);
            this.labelX2.TabIndex = 2;
            this.labelX2.Text = "Lo&cation Type:";
			
            // 
            // textBoxLocationName
            // 
            // 
            // 
            // 
            this.textBoxLocationName.Border.Class = "TextBoxBorder";
            this.textBoxLocationName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxLocationName.Location = new System.Drawing.Point(4, 34);
            this.textBoxLocationName.Name = "textBoxLocationName";
            this.textBoxLocationName.Size = new System.Drawing.Size(166, 20);
            this.superTooltip.SetSuperTooltip(this.textBoxLocationName, new DevComponents.DotNetBar.SuperTooltipInfo("Location Name", "", "Enter a name for the new Sync Location. This is the name that will appear in the Sync Location list.", null, null, DevComponents.DotNetBar.eTooltipColor.Gray));
            this.textBoxLocationName.TabIndex = 1;
			
            // 
            // labelX1
            // 
            this.labelX1.BackColor = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(4, 4);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(264, 23);
            this.labelX1.TabIndex = 0;
            this.labelX1.Text = "&Location Name (example: My Work Server):";
			
            //
            // superTooltip
            //
            this.superTooltip.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
			
			// 
            // buttonTest
            // 
            this.buttonTest.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonTest.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonTest.Location = new System.Drawing.Point(77, 468);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(75, 23);
            this.buttonTest.TabIndex = 4;
            this.buttonTest.Text = "&Test";
            this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
			
            // 
            // EditFtpRemoteLocationDialog
			//
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(470, 499);
            this.Controls.Add(this.buttonTest);
            this.Controls.Add(this.groupPanelProperties);
            this.DoubleBuffered = true;
            this.Name = "EditFtpRemoteLocationDialog";
            this.Load += new System.EventHandler(this.EditDropboxLocationForm_Load);
            this.Controls.SetChildIndex(this.groupPanelProperties, 0);
            this.Controls.SetChildIndex(this.buttonTest, 0);

            this.groupPanelProperties.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
