/*
 * Runs one dialog whose screens are overlapping panels. Each panel is wrapped in a PanelState, and
 * SwitchToView hides the previous state before showing the next, so title labels shared between
 * screens end up visible. A password edit goes from the current-password screen to the
 * new-password screen. From there it either goes straight into the local Wallet or passes through
 * background workers that check or change the cloud copy before UpdateLocalPassword commits
 * locally. Lock options read and write Wallet settings, where zero means a rule is off. The
 * reset-card wizard keeps its progress in resetCard, resetCardId and resetCardSafeLocation,
 * creates the card and its QR image in the wallet, and hands printing, viewing and deleting to the
 * host's resetCardAction callback.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DBWalletDotNet;
using SyncDotNet;

namespace eWallet
{
    /// <summary>
    /// Modal dialog; the caller reads DialogResult and MaximumPasswordAttemptsExceeded after it
    /// closes. All state lives in fields shared by the click handlers and the worker completion
    /// handlers, which run on the UI thread. The DoWork handlers read their input only from their
    /// argument or from cloudWallet, never from controls.
    /// </summary>
    public class SecurityManagerForm : Office2007Form
    {
        /// <summary>
        /// Chosen by the caller. SetPasswordOnly opens on the new-password screen and closes after
        /// a save. ManageResetOnly opens on the reset wizard and closes when the wizard is left.
        /// Full shows the status screens and stays open until Close.
        /// </summary>
        private SecurityManagerMode securityManagerMode;
        private PanelState viewPasswordAlreadySet;
        private PanelState viewPasswordNotSet;
        /// <summary>
        /// Wraps the shared options panel with no title and no actions; the two password-status
        /// states show and hide it from their own actions, so it appears only next to them.
        /// </summary>
        private PanelState viewPasswordPlaceholder;
        private PanelState viewCurrentPassword;
        private PanelState viewChangePassword;
        private PanelState viewUpdatingCloudPassword;
        private PanelState viewLockOptions;
        /// <summary>
        /// True when the user chose the cloud link rather than the local buttons. It decides whose
        /// hint, label texts and password checks are used, and whether a successful cloud change
        /// skips the local update.
        /// </summary>
        private bool usingCloudPassword;
        private Wallet wallet;
        /// <summary>
        /// Set only when the wallet throws WalletLockedException while the current password is
        /// checked; the dialog then closes with Cancel.
        /// </summary>
        private bool maximumPasswordAttemptsExceeded;
        /// <summary>
        /// Filled at load from the wallet's sync links; false hides the cloud links and keeps every
        /// password change local.
        /// </summary>
        private bool hasCloudTarget;
        private WalletTargetLink targetLink;
        /// <summary>
        /// Null until the current password has been verified, locally or against the cloud;
        /// OnSaveNewPasswordButtonClick uses a non-null value to decide that the cloud copy must be
        /// checked.
        /// </summary>
        private string currentPassword;
        /// <summary>
        /// Snapshot of the no-password checkbox taken on save, used later to pick the confirmation
        /// text.
        /// </summary>
        private bool noPasswordSelected;
        /// <summary>
        /// Set only when a non-empty, confirmed password is saved; a no-password save leaves the
        /// previous value in place.
        /// </summary>
        private string newPassword;
        private string newPasswordHint;
        /// <summary>
        /// Recreated by CreateCloudWalletInstance before each cloud operation; null when there is
        /// no cloud target.
        /// </summary>
        private CloudWalletInterface cloudWallet;
        /// <summary>
        /// Marker strings stored in the Yes and No buttons' Tag so their handlers know which
        /// question is on screen; the values only need to differ from each other.
        /// </summary>
        private string updateCloudPasswordTag;
        private string updateCloudNoPasswordTag;
        /// <summary>
        /// createCard while a new card is being set up, deleteAndViewCard once an existing card was
        /// found; the Back buttons shared by both paths branch on it.
        /// </summary>
        private ResetCardKind managePasswordResetViewMode;
        private PanelState viewResetWelcome;
        private PanelState viewResetSafeLocation;
        private PanelState viewResetChooseCategory;
        private PanelState viewResetCreateCard;
        private PanelState viewResetCardCreated;
        private PanelState viewResetNoPrinter;
        private PanelState viewResetSetupComplete;
        private PanelState viewResetExistingCard;
        /// <summary>
        /// Wallet card being created or managed; null before the wizard creates one and cleared
        /// whenever the wizard is left.
        /// </summary>
        private Card resetCard;
        /// <summary>
        /// Id of the card handed to resetCardAction; 0 means no card.
        /// </summary>
        public long resetCardId;
        /// <summary>
        /// Location text from the wizard, compared with the text box to decide whether the card
        /// must be updated.
        /// </summary>
        private string resetCardSafeLocation;
        /// <summary>
        /// Keeps the category tree from being filled twice when the user returns to the
        /// choose-category screen.
        /// </summary>
        private bool categoryTreeInitialized;
        /// <summary>
        /// Host callback that prints, views or deletes the card and is told of a new one. Its bool
        /// result gates the print and delete steps, and a null callback counts as false.
        /// </summary>
        private Func<ResetCardAction, long, bool> resetCardAction;
        /// <summary>
        /// State shown last; SwitchToView hides it before showing the next one, and it is null only
        /// before the first switch.
        /// </summary>
        private PanelState currentView;
        /// <summary>
        /// 0 means not chosen yet; the ResetDefaultCategoryId property fills it on first read.
        /// </summary>
        private long resetDefaultCategoryId;
        private System.ComponentModel.IContainer components;
        private LabelX walletPasswordLabel;
        private PanelEx hasNoPasswordPanel;
        private LabelX labelX3;
        private ButtonX setPasswordButton;
        private PanelEx hasPasswordPanel;
        private LabelX labelX2;
        private ButtonX changePasswordButton;
        private PanelEx enterCurrentPasswordPanel;
        private TextBoxX currentPasswordTextbox;
        private LabelX currentPasswordLabel;
        private ButtonX cancelEnterPasswordButton;
        private ButtonX nextEnterPasswordButton;
        private LabelX hintLabel;
        private LabelX currentPasswordErrorLabel;
        private PanelEx enterNewPasswordPanel;
        private ButtonX cancelNewPasswordButton;
        private ButtonX saveNewPasswordButton;
        private LabelX newPasswordErrorLabel;
        private TextBoxX newPasswordTextbox;
        private LabelX newPasswordLabel;
        private TextBoxX hintTextbox;
        private LabelX labelX9;
        private LabelX newPasswordConfirmationErrorLabel;
        private TextBoxX newPasswordConfirmationTextbox;
        private LabelX passwordConfirmLabel;
        private LabelX noPasswordWarningLabel;
        private CheckBoxX noPasswordCheckbox;
        private LabelX labelX5;
        private PanelEx lockOptionsPanel;
        private LabelX lockOptionsLabel;
        private CheckBoxX badPasswordLockCheckbox;
        private CheckBoxX closeCheckbox;
        private LabelX inactiveMinutesLabel;
        private CheckBoxX inactivityLockCheckbox;
        private LabelX minutesLabel;
        private LabelX forLabel;
        private LabelX passwordAttemptsLabel;
        private LabelX andLabel;
        private DevComponents.Editors.IntegerInput lockoutMinutesIntegerInput;
        private DevComponents.Editors.IntegerInput badPasswordAttemptsIntegerInput;
        private DevComponents.Editors.IntegerInput inactiveMinutesIntegerInput;
        private LabelX lockOptionsTitleLabel;
        private ButtonX resetButton;
        private ButtonX cancelButton;
        private ButtonX okButton;
        private LabelX inactiveMinutesErrorLabel;
        private LabelX badPasswordLockErrorLabel;
        private PanelEx updatingCloudPasswordPanel;
        private LabelX cloudPasswordChangeLabel;
        private CircularProgress changeCloudPasswordProgress;
        /// <summary>
        /// Compares the current and new passwords with the cloud copy during a local change.
        /// </summary>
        private System.ComponentModel.BackgroundWorker checkCloudPasswordWorker;
        private ButtonX noButton;
        private ButtonX yesButton;
        /// <summary>
        /// Performs the actual cloud password change from a PasswordChangeRequest.
        /// </summary>
        private System.ComponentModel.BackgroundWorker changeCloudPasswordWorker;
        private LabelX validatingLabel;
        private CircularProgress validatePasswordProgress;
        /// <summary>
        /// Checks the typed current password against the cloud copy.
        /// </summary>
        private System.ComponentModel.BackgroundWorker validatePasswordWorker;
        /// <summary>
        /// Asks whether the cloud copy has a password, which decides the next screen.
        /// </summary>
        private System.ComponentModel.BackgroundWorker retrieveCloudPasswordWorker;
        private LabelX changeCloudPasswordLabel;
        private LabelX changeCloudPasswordLabel2;
        private System.Windows.Forms.LinkLabel toggleHintLabel;
        private PanelEx securityOptionsPanel;
        private ButtonX closeButton;
        private LabelX labelX7;
        private LabelX labelX15;
        private ButtonX lockOptionsButton;
        private LabelX labelX1;
        private ButtonX managePasswordResetButton;
        private LabelX labelX4;
        private LabelX passwordResetLabel;
        private PanelEx resetWelcomePanel;
        private ButtonX welcomeCancelButton;
        private ButtonX welcomeNextButton;
        private LabelX labelX11;
        private LabelX labelX6;
        private LabelX labelX8;
        private PanelEx resetSafeLocationPanel;
        private ButtonX safeLocationCancel;
        private ButtonX safeLocationNext;
        private LabelX labelX10;
        private ButtonX safeLocationBack;
        private LabelX labelX12;
        private TextBoxX safeLocationTextBox;
        private PanelEx resetChooseCategoryPanel;
        private ButtonX chooseCategoryBack;
        private LabelX labelX14;
        private ButtonX chooseCategoryCancel;
        private ButtonX chooseCategoryNext;
        private LabelX labelX16;
        private DevComponents.AdvTree.AdvTree categoryTree;
        private DevComponents.AdvTree.NodeConnector nodeConnector1;
        private DevComponents.DotNetBar.ElementStyle elementStyle1;
        private PanelEx resetCreateCardPanel;
        private ButtonX createCardBack;
        private LabelX labelX13;
        private ButtonX createCardCancel;
        private ButtonX createCardNext;
        private LabelX labelX17;
        private PanelEx resetCardCreatedPanel;
        private ButtonX cardCreatedBack;
        private LabelX labelX18;
        private ButtonX cardCreatedCancel;
        private LabelX labelX19;
        private ButtonX noPrinterButton;
        private ButtonX printCardButton;
        private ButtonX cardCreatedNext;
        private PanelEx resetNoPrinterPanel;
        private ButtonX IWroteItDownButton;
        private ButtonX noPrinterBack;
        private LabelX labelX20;
        private ButtonX noPrinterCancel;
        private ButtonX noPrinterNext;
        private LabelX labelX21;
        private LabelX key4Label;
        private LabelX key3Label;
        private LabelX key2Label;
        private LabelX key1Label;
        private PanelEx resetSetupCompletePanel;
        private ButtonX setupCompleteBack;
        private LabelX labelX26;
        private ButtonX setupCompleteCancel;
        private ButtonX setupCompleteNext;
        private LabelX labelX27;
        private LabelX showSafeLocationLabel;
        private PanelEx resetExistingCardPanel;
        private LabelX labelX23;
        private ButtonX buttonX2;
        private LabelX labelX24;
        private ButtonX noPrinterButton2;
        private ButtonX printCardButton2;
        private ButtonX editSafeLocationButton;
        private ButtonX deleteCardButton;
        private ButtonX viewCardButton;

        /// <summary>
        /// InitializeComponent must run before the PanelState objects are built, because each one
        /// holds controls it creates. Nothing is shown here; the Load handler picks the first
        /// screen once the cloud target is known. A null resetCardAction makes print, view and
        /// delete do nothing.
        /// </summary>
        public SecurityManagerForm(Wallet wallet, SecurityManagerMode securityManagerMode, Func<ResetCardAction, long, bool> resetCardAction = null)
        {
            this.updateCloudPasswordTag = "updatecloud";
            this.updateCloudNoPasswordTag = "updatelocal";
            // Starts empty so the Equals comparisons with the text box never see null.
            this.resetCardSafeLocation = "";
            this.InitializeComponent();
            // The status states share walletPasswordLabel with the password-entry states; because
            // SwitchToView hides the old state first, the new state shows the shared label again.
            this.viewPasswordAlreadySet = new PanelState(this.hasPasswordPanel, this.walletPasswordLabel, new PanelState.StateAction(this.OnViewPasswordAlreadySetShow), new PanelState.StateAction(this.OnViewPasswordAlreadySetClose));
            this.viewPasswordNotSet = new PanelState(this.hasNoPasswordPanel, this.walletPasswordLabel, new PanelState.StateAction(this.OnViewPasswordNotSetShow), new PanelState.StateAction(this.OnViewPasswordNotSetClose));
            this.viewPasswordPlaceholder = new PanelState(this.securityOptionsPanel, null, null, null);
            this.viewLockOptions = new PanelState(this.lockOptionsPanel, this.lockOptionsLabel, new PanelState.StateAction(this.OnViewLockOptionsShow), null);
            this.viewCurrentPassword = new PanelState(this.enterCurrentPasswordPanel, this.walletPasswordLabel, new PanelState.StateAction(this.OnViewEnterCurrentPasswordShow), null);
            this.viewChangePassword = new PanelState(this.enterNewPasswordPanel, this.walletPasswordLabel, new PanelState.StateAction(this.OnViewChangePasswordShow), null);
            this.viewUpdatingCloudPassword = new PanelState(this.updatingCloudPasswordPanel, this.walletPasswordLabel, new PanelState.StateAction(this.OnViewUpdatingCloudPasswordShow), null);
            this.viewResetWelcome = new PanelState(this.resetWelcomePanel, this.passwordResetLabel, new PanelState.StateAction(this.OnViewResetWelcomeShow), null);
            this.viewResetSafeLocation = new PanelState(this.resetSafeLocationPanel, this.passwordResetLabel, new PanelState.StateAction(this.OnViewResetSafeLocationShow), null);
            this.viewResetChooseCategory = new PanelState(this.resetChooseCategoryPanel, this.passwordResetLabel, new PanelState.StateAction(this.OnViewResetChooseCategoryShow), null);
            this.viewResetCreateCard = new PanelState(this.resetCreateCardPanel, this.passwordResetLabel, null, null);
            this.viewResetCardCreated = new PanelState(this.resetCardCreatedPanel, this.passwordResetLabel, null, null);
            this.viewResetNoPrinter = new PanelState(this.resetNoPrinterPanel, this.passwordResetLabel, new PanelState.StateAction(this.OnViewResetNoPrinterShow), null);
            this.viewResetSetupComplete = new PanelState(this.resetSetupCompletePanel, this.passwordResetLabel, new PanelState.StateAction(this.OnViewResetSetupCompleteShow), null);
            this.viewResetExistingCard = new PanelState(this.resetExistingCardPanel, this.passwordResetLabel, null, null);
            this.wallet = wallet;
            this.securityManagerMode = securityManagerMode;
            this.resetCardAction = resetCardAction;
        }

        /// <summary>
        /// Read by the caller after the dialog closes, to tell a lockout apart from an ordinary
        /// cancel.
        /// </summary>
        public bool MaximumPasswordAttemptsExceeded
        {
            get
            {
                return this.maximumPasswordAttemptsExceeded;
            }
        }

        /// <summary>
        /// Resolves the cloud target before InitialView, because the status screens' show actions
        /// read hasCloudTarget to decide whether the cloud link is visible.
        /// </summary>
        private void SecurityManagerForm_Load(object sender, EventArgs e)
        {
            this.targetLink = this.GetSyncingCloudTargetLink();
            this.hasCloudTarget = this.targetLink != (WalletTargetLink)null;
            this.InitialView();
        }

        /// <summary>
        /// Serves as the home screen after cancels, errors and lock-option changes as well as at
        /// load. In SetPasswordOnly mode it reopens the new-password screen, and in ManageResetOnly
        /// mode the reset welcome screen.
        /// </summary>
        private void InitialView()
        {
            if (this.securityManagerMode == SecurityManagerMode.SetPasswordOnly)
            {
                this.SwitchToView(this.viewChangePassword);
            }
            else if (this.securityManagerMode == SecurityManagerMode.ManageResetOnly)
            {
                this.SwitchToView(this.viewResetWelcome);
            }
            else
            {
                this.SwitchToView(this.wallet.IsNoPassword ? this.viewPasswordNotSet : this.viewPasswordAlreadySet);
            }
        }

        private void OnCloseButtonClick(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it.
            this.DialogResult = DialogResult.OK;
        }

        private void OnChangePasswordButtonClick(object sender, EventArgs e)
        {
            // Clearing the cloud flag makes the following screens work on the local wallet and its
            // hint.
            this.usingCloudPassword = false;
            this.SwitchToView(this.viewCurrentPassword);
        }

        private void OnSetPasswordButtonClick(object sender, EventArgs e)
        {
            this.usingCloudPassword = false;
            this.SwitchToView(this.viewChangePassword);
        }

        /// <summary>
        /// Handles the cloud links on both status panels. If no cloud wallet object can be made,
        /// the user stays where they are. Otherwise a background check decides whether the cloud
        /// copy must first be unlocked with its current password or can take a new one directly.
        /// </summary>
        private void OnChangeCloudPasswordLabelMarkupClick(object sender, MarkupLinkClickEventArgs e)
        {
            this.usingCloudPassword = true;
            CreateCloudWalletInstance();
            if (cloudWallet == null)
            {
                string text = eWallet.Properties.Resources.CloudSvcCloudWalletCreateError;
                string capTitle = eWallet.Properties.Resources.CloudSvcCloudWalletCreateErrorCaption;
                MessageBoxEx.Show(text, capTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                this.SwitchToView(this.viewUpdatingCloudPassword);
                this.cloudPasswordChangeLabel.Text = eWallet.Properties.Resources.CheckingForCloudPasswordTitle;
                this.changeCloudPasswordProgress.Visible = true;
                this.changeCloudPasswordProgress.IsRunning = true;
                this.retrieveCloudPasswordWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on a worker thread. The two download and open failures are turned into cancellation
        /// so the completion handler can tell them apart from a real answer.
        /// </summary>
        private void OnRetrieveCloudPasswordWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                bool hasPassword = this.cloudWallet.DoesCloudWalletHavePassword();
                e.Result = hasPassword;
            }
            catch (CloudWalletDownloadException)
            {
                e.Cancel = true;
            }
            catch (CloudWalletOpenException)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Cancelled must be checked first, because reading Result after a cancelled run throws. A
        /// cloud copy with a password needs it entered on the current-password screen; one without
        /// goes straight to the new-password screen.
        /// </summary>
        private void OnRetrieveCloudPasswordWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.changeCloudPasswordProgress.IsRunning = false;
            if (e.Cancelled)
            {
                this.InitialView();
                string text = eWallet.Properties.Resources.CloudWalletPasswordCheckError;
                string capTitle = eWallet.Properties.Resources.CloudWalletPasswordCheckCaption;
                MessageBoxEx.Show(text, capTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if ((bool)e.Result)
            {
                this.SwitchToView(this.viewCurrentPassword);
            }
            else
            {
                this.SwitchToView(this.viewChangePassword);
            }
        }

        /// <summary>
        /// Hides the error as soon as something is typed; emptying the box leaves a shown error as
        /// it is.
        /// </summary>
        private void OnCurrentPasswordTextboxTextChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.currentPasswordTextbox.Text))
                this.currentPasswordErrorLabel.Visible = false;
        }

        /// <summary>
        /// Toggles the hint. The hint is read fresh each time from the cloud copy or the local
        /// wallet, and an empty hint keeps the label hidden with the link on Show.
        /// </summary>
        private void OnToggleHintLabelLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.hintLabel.Visible)
            {
                this.hintLabel.Visible = false;
                this.toggleHintLabel.Text = eWallet.Properties.Resources.ShowHintLabel;
            }
            else
            {
                string text;
                if (this.usingCloudPassword)
                    text = this.cloudWallet.GetHint();
                else
                    text = this.wallet.Hint;
                if (string.IsNullOrEmpty(text))
                {
                    this.hintLabel.Visible = false;
                    this.toggleHintLabel.Text = eWallet.Properties.Resources.ShowHintLabel;
                }
                else
                {
                    this.hintLabel.Text = text;
                    this.hintLabel.Visible = true;
                    this.toggleHintLabel.Text = eWallet.Properties.Resources.HideHintLabel;
                }
            }
        }

        /// <summary>
        /// Checks the current password. An empty entry shows an error naming the wallet file
        /// without folder or extension, so C:\Wallets\Home.wlt gives Home. Cloud passwords are
        /// checked on a worker; local ones are checked at once, and only a correct one reaches
        /// currentPassword.
        /// </summary>
        private void OnNextEnterPasswordButtonButtonClick(object sender, EventArgs e)
        {
            string text = this.currentPasswordTextbox.Text;
            if (string.IsNullOrEmpty(text))
            {
                string arg = string.Format(this.usingCloudPassword ? eWallet.Properties.Resources.EmptyCloudPasswordError : eWallet.Properties.Resources.EmptyPasswordError, (object)Path.GetFileNameWithoutExtension(this.wallet.Path));
                this.currentPasswordErrorLabel.Text = arg;
                this.currentPasswordErrorLabel.Visible = true;
                this.currentPasswordTextbox.Focus();
            }
            else
            {
                // The result arrives in OnValidatePasswordWorkerCompleted, which reads the text
                // box again; the box stays disabled meanwhile, so its value cannot change.
                if (this.usingCloudPassword)
                {
                    ShowValidatePasswordProgress(true);
                    this.validatePasswordWorker.RunWorkerAsync((object)text);
                }
                else
                {
                    try
                    {
                        // False is an ordinary wrong guess; selecting the text lets the next try
                        // overwrite it.
                        if (!this.wallet.ProvidePassword(text))
                        {
                            this.currentPasswordErrorLabel.Text = eWallet.Properties.Resources.WrongPasswordError;
                            this.currentPasswordErrorLabel.Visible = true;
                            this.currentPasswordTextbox.Focus();
                            this.currentPasswordTextbox.SelectAll();
                            return;
                        }
                    }
                    catch (WalletLockedException)
                    {
                        // The wallet refuses further attempts, so the dialog closes with Cancel
                        // and sets the flag for the caller to inspect.
                        string text1 = eWallet.Properties.Resources.MaximumPasswordAttemptsExceeded;
                        string text2 = eWallet.Properties.Resources.MaximumPasswordAttemptsExceededCaption;
                        MessageBoxEx.Show(text1, text2, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        this.maximumPasswordAttemptsExceeded = true;
                        this.DialogResult = DialogResult.Cancel;
                        return;
                    }
                    // Stored only after a successful check, which lets a later save decide whether
                    // to compare against the cloud.
                    this.currentPassword = text;
                    this.SwitchToView(this.viewChangePassword);
                }
            }
        }

        /// <summary>
        /// Returns to whichever status screen matches the wallet; no password state has changed.
        /// </summary>
        private void OnCancelEnterPasswordButtonClick(object sender, EventArgs e)
        {
            this.SwitchToView(this.wallet.IsNoPassword ? this.viewPasswordNotSet : this.viewPasswordAlreadySet);
        }

        /// <summary>
        /// Worker thread: only the cloud call happens here, and the password arrives as the
        /// argument so no control is read off the UI thread.
        /// </summary>
        private void OnValidatePasswordWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            string password = e.Argument as string;
            try
            {
                bool isValid = this.cloudWallet.IsPasswordValid(password);
                e.Result = isValid;
            }
            catch (CloudWalletDownloadException)
            {
                e.Cancel = true;
            }
            catch (CloudWalletOpenException)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Back on the UI thread. A wrong password keeps the user on this screen with the text
        /// selected for retyping.
        /// </summary>
        private void OnValidatePasswordWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.ShowValidatePasswordProgress(false);
            if (e.Cancelled)
            {
                string text = eWallet.Properties.Resources.CloudWalletPasswordCheckError;
                string capTitle = eWallet.Properties.Resources.CloudWalletPasswordCheckCaption;
                MessageBoxEx.Show(text, capTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            bool isValid = (bool)e.Result;
            if (isValid)
            {
                this.currentPassword = this.currentPasswordTextbox.Text;
                this.SwitchToView(this.viewChangePassword);
            }
            else
            {
                this.currentPasswordErrorLabel.Text = eWallet.Properties.Resources.WrongCloudPasswordError;
                this.currentPasswordErrorLabel.Visible = true;
                this.currentPasswordTextbox.Focus();
                this.currentPasswordTextbox.SelectAll();
            }
        }

        /// <summary>
        /// Locks every input on the current-password screen while a check runs, so a second click
        /// cannot restart the busy worker, which would throw.
        /// </summary>
        private void ShowValidatePasswordProgress(bool show)
        {
            this.currentPasswordTextbox.Enabled = !show;
            this.toggleHintLabel.Enabled = !show;
            this.nextEnterPasswordButton.Enabled = !show;
            this.cancelEnterPasswordButton.Enabled = !show;
            this.validatePasswordProgress.Visible = show;
            this.validatingLabel.Visible = show;
            this.validatePasswordProgress.IsRunning = show;
        }

        private void OnNewPasswordTextboxTextChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.newPasswordTextbox.Text))
                this.newPasswordErrorLabel.Visible = false;
        }

        private void OnNewPasswordConfirmationTextboxTextChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.newPasswordConfirmationTextbox.Text))
                this.newPasswordConfirmationErrorLabel.Visible = false;
        }

        /// <summary>
        /// Choosing no password clears and disables all three fields and hides their errors, so a
        /// later save cannot pick up stale text; unticking re-enables them and focuses the first.
        /// </summary>
        private void OnNoPasswordCheckboxCheckedChanged(object sender, EventArgs e)
        {
            bool noPassword = this.noPasswordCheckbox.Checked;
            if (noPassword)
            {
                this.newPasswordTextbox.Text = string.Empty;
                this.newPasswordConfirmationTextbox.Text = string.Empty;
                this.hintTextbox.Text = string.Empty;
                this.newPasswordErrorLabel.Visible = false;
                this.newPasswordConfirmationErrorLabel.Visible = false;
            }
            this.newPasswordTextbox.Enabled = !noPassword;
            this.newPasswordConfirmationTextbox.Enabled = !noPassword;
            this.hintTextbox.Enabled = !noPassword;
            this.noPasswordWarningLabel.Visible = noPassword;
            if (!noPassword)
                this.newPasswordTextbox.Focus();
        }

        /// <summary>
        /// Validates the form, then takes one of three routes. A cloud-only change runs
        /// changeCloudPasswordWorker. A local change on a wallet that syncs to the cloud, after the
        /// current password was entered, first runs checkCloudPasswordWorker. Anything else goes
        /// straight to UpdateLocalPassword.
        /// </summary>
        private void OnSaveNewPasswordButtonClick(object sender, EventArgs e)
        {
            string text1 = string.Empty;
            string text2 = string.Empty;
            string hint = string.Empty;
            this.noPasswordSelected = this.noPasswordCheckbox.Checked;
            if (this.noPasswordSelected)
            {
                // Null password and hint mean removal; newPassword is left untouched here, and the
                // later steps read the checkbox or the RemovePassword flag instead.
                text1 = (string)null;
                hint = (string)null;
            }
            else
            {
                text1 = this.newPasswordTextbox.Text;
                text2 = this.newPasswordConfirmationTextbox.Text;
                hint = this.hintTextbox.Text;
                // Checks run in order: empty password, empty confirmation, then an exact,
                // case-sensitive match, so "abc" and "ABC" are rejected; only the first failing
                // check is shown.
                if (string.IsNullOrEmpty(text1))
                {
                    this.newPasswordErrorLabel.Text = eWallet.Properties.Resources.EmptyPasswordInlineError;
                    this.newPasswordErrorLabel.Visible = true;
                    this.newPasswordTextbox.Focus();
                    return;
                }
                else if (string.IsNullOrEmpty(text2))
                {
                    this.newPasswordConfirmationErrorLabel.Text = eWallet.Properties.Resources.EmptyPasswordConfirmationInlineError;
                    this.newPasswordConfirmationErrorLabel.Visible = true;
                    this.newPasswordConfirmationTextbox.Focus();
                    return;
                }
                else if (!text1.Equals(text2))
                {
                    this.newPasswordErrorLabel.Text = eWallet.Properties.Resources.PasswordsDontMatchInlineError;
                    this.newPasswordErrorLabel.Visible = true;
                    this.newPasswordTextbox.Focus();
                    this.newPasswordTextbox.SelectAll();
                    return;
                }
                else
                {
                    this.newPassword = text1;
                    this.newPasswordHint = hint;
                }
            }
            if (this.usingCloudPassword)
            {
                // A fresh cloud wallet object is created here even when one exists from the
                // earlier checks.
                CreateCloudWalletInstance();
                if (cloudWallet == null)
                {
                    this.InitialView();
                    string text3 = eWallet.Properties.Resources.CloudSvcCloudWalletCreateError;
                    string capTitle = eWallet.Properties.Resources.CloudSvcCloudWalletCreateErrorCaption;
                    MessageBoxEx.Show(text3, capTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    this.SwitchToView(this.viewUpdatingCloudPassword);
                    this.cloudPasswordChangeLabel.Text = eWallet.Properties.Resources.ChangingCloudPasswordTitle;
                    this.changeCloudPasswordProgress.Visible = true;
                    this.changeCloudPasswordProgress.IsRunning = true;
                    // The request captures every value the worker needs, since it cannot touch the
                    // controls.
                    var data = new PasswordChangeRequest(this.wallet.IsNoPassword, this.currentPassword, this.noPasswordCheckbox.Checked, this.newPassword, this.newPasswordHint, this.cloudWallet);
                    this.changeCloudPasswordWorker.RunWorkerAsync((object)data);
                }
            }
            else if (this.hasCloudTarget && this.currentPassword != null)
            {
                // The set-password path never fills currentPassword, so it skips this cloud check
                // and changes only the local wallet.
                CreateCloudWalletInstance();
                if (cloudWallet == null)
                {
                    this.InitialView();
                    string text3 = eWallet.Properties.Resources.CloudSvcCloudWalletCreateError;
                    string capTitle = eWallet.Properties.Resources.CloudSvcCloudWalletCreateErrorCaption;
                    MessageBoxEx.Show(text3, capTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    this.SwitchToView(this.viewUpdatingCloudPassword);
                    this.cloudPasswordChangeLabel.Text = eWallet.Properties.Resources.CheckingMatchingCloudWalletLabel;
                    this.changeCloudPasswordProgress.Visible = true;
                    this.changeCloudPasswordProgress.IsRunning = true;
                    // Passes the raw text1 and hint, which are null when the password is being
                    // removed.
                    var data = new PasswordChangeRequest(this.wallet.IsNoPassword, this.currentPassword, this.noPasswordCheckbox.Checked, text1, hint, this.cloudWallet);
                    checkCloudPasswordWorker.RunWorkerAsync((object)data);
                }
            }
            else
            {
                // No cloud copy needs to be kept in step, so the local wallet is changed at once.
                this.UpdateLocalPassword(true);
            }
        }

        /// <summary>
        /// In SetPasswordOnly mode there is no status screen to return to, so cancelling closes the
        /// dialog.
        /// </summary>
        private void OnCancelNewPasswordButtonClick(object sender, EventArgs e)
        {
            if (this.securityManagerMode == SecurityManagerMode.SetPasswordOnly)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else
            {
                this.InitialView();
            }
        }

        private void OnSetLockOptionsButtonClick(object sender, EventArgs e)
        {
            this.SwitchToView(this.viewLockOptions);
        }

        /// <summary>
        /// Closing on timeout depends on an inactivity limit, so both controls follow this
        /// checkbox.
        /// </summary>
        private void OnInactivityLockCheckboxCheckedChanged(object sender, EventArgs e)
        {
            this.inactiveMinutesIntegerInput.Enabled = this.inactivityLockCheckbox.Checked;
            this.closeCheckbox.Enabled = this.inactivityLockCheckbox.Checked;
        }

        private void OnBadPasswordLockCheckboxCheckedChanged(object sender, EventArgs e)
        {
            this.badPasswordAttemptsIntegerInput.Enabled = this.badPasswordLockCheckbox.Checked;
            this.lockoutMinutesIntegerInput.Enabled = this.badPasswordLockCheckbox.Checked;
        }

        private void OnInactiveMinutesIntegerInputValueChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.inactiveMinutesIntegerInput.Text))
                this.inactiveMinutesErrorLabel.Visible = false;
        }

        /// <summary>
        /// The two lockout inputs share one error label, so it is hidden only when both have text.
        /// </summary>
        private void OnBadPasswordAttemptsIntegerInputValueChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.badPasswordAttemptsIntegerInput.Text) && !string.IsNullOrEmpty(this.lockoutMinutesIntegerInput.Text))
                this.badPasswordLockErrorLabel.Visible = false;
        }

        private void OnLockoutMinutesIntegerInputValueChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.badPasswordAttemptsIntegerInput.Text) && !string.IsNullOrEmpty(this.lockoutMinutesIntegerInput.Text))
                this.badPasswordLockErrorLabel.Visible = false;
        }

        /// <summary>
        /// Restores defaults on screen only: the inactivity lock on at 5 minutes without closing,
        /// and the lockout off with 5 attempts and 10 minutes. Nothing is saved until OK.
        /// </summary>
        private void OnResetButtonClick(object sender, EventArgs e)
        {
            this.inactivityLockCheckbox.Checked = true;
            this.inactiveMinutesIntegerInput.Value = 5;
            this.closeCheckbox.Checked = false;
            this.badPasswordLockCheckbox.Checked = false;
            this.badPasswordAttemptsIntegerInput.Value = 5;
            this.lockoutMinutesIntegerInput.Value = 10;
        }

        /// <summary>
        /// Invalid input keeps the user on this screen; valid input is written and committed before
        /// returning home.
        /// </summary>
        private void OnOkButtonButtonClick(object sender, EventArgs e)
        {
            if (!this.ValidateLockOptionEntry())
                return;
            this.SetLockSettings();
            this.InitialView();
        }

        private void OnCancelButtonClick(object sender, EventArgs e)
        {
            this.InitialView();
        }

        /// <summary>
        /// Returns the first link whose target type is CloudTarget, or null when the wallet is not
        /// syncing or has no cloud link; only that first link is used later.
        /// </summary>
        private WalletTargetLink GetSyncingCloudTargetLink()
        {
            if (!WalletTargetLinks.IsWalletSyncingWithAnyTargets(this.wallet.Path))
                return null;
            WalletTargetLink[] links = TargetQuickList.GetWalletTargetLinksForWalletAndTargetType(typeof(CloudTarget), this.wallet.Path);
            if (links.Length == 0)
                return null;
            return links[0];
        }

        /// <summary>
        /// Works out how the cloud copy relates to a pending local change. Changing old to new: if
        /// the cloud accepts old, the result is CurrentPasswordMatchesCloud; if it accepts new,
        /// NewPasswordMatchesCloud; if it accepts neither, NewPasswordDoesNotMatchCloud. Download
        /// and open failures become Error.
        /// </summary>
        private void OnCheckCloudPasswordWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            PasswordChangeRequest request = (PasswordChangeRequest)e.Argument;
            CloudWalletInterface cloud = request.CloudWallet;
            try
            {
                bool currentMatches = false;
                bool cloudHasNoPassword = !cloud.DoesCloudWalletHavePassword();
                // A passwordless local wallet matches only a cloud copy that also has no password.
                if (request.LocalWalletHasNoPassword)
                    currentMatches = cloudHasNoPassword;
                else
                    currentMatches = cloud.IsPasswordValid(request.CurrentPassword);
                if (currentMatches)
                {
                    e.Result = PasswordCheckResult.CurrentPasswordMatchesCloud;
                    return;
                }
                bool newMatches;
                // Removing the password counts as a match when the cloud copy already has none.
                if (request.RemovePassword)
                    newMatches = cloudHasNoPassword;
                else
                    newMatches = cloud.IsPasswordValid(request.NewPassword);
                e.Result = newMatches ? PasswordCheckResult.NewPasswordMatchesCloud : PasswordCheckResult.NewPasswordDoesNotMatchCloud;
            }
            catch (CloudWalletDownloadException)
            {
                e.Result = PasswordCheckResult.Error;
            }
            catch (CloudWalletOpenException)
            {
                e.Result = PasswordCheckResult.Error;
            }
        }

        /// <summary>
        /// Maps the check result to the next step. Error warns and still changes the local wallet.
        /// A cloud copy matching the old password asks whether to change it too, and one matching
        /// neither asks whether to go ahead locally. A cloud copy already on the new password needs
        /// nothing, so the local change happens at once.
        /// </summary>
        private void OnCheckCloudPasswordWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.changeCloudPasswordProgress.IsRunning = false;
            PasswordCheckResult result = (PasswordCheckResult)e.Result;
            if (result == PasswordCheckResult.Error)
            {
                MessageBoxEx.Show(eWallet.Properties.Resources.ErrorCheckingCloudWalletPassword, eWallet.Properties.Resources.ErrorCheckingCloudWalletPasswordCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.UpdateLocalPassword(true);
                return;
            }
            if (result == PasswordCheckResult.CurrentPasswordMatchesCloud)
            {
                this.cloudPasswordChangeLabel.Text = this.noPasswordSelected ? eWallet.Properties.Resources.ConfirmCloudNoPasswordChange : eWallet.Properties.Resources.ConfirmCloudPasswordChange;
                this.changeCloudPasswordProgress.Visible = false;
                this.yesButton.Visible = true;
                // The tag tells the Yes and No handlers which question is on screen.
                this.yesButton.Tag = (object)this.updateCloudPasswordTag;
                this.noButton.Visible = true;
                this.noButton.Tag = (object)this.updateCloudPasswordTag;
                return;
            }
            if (result == PasswordCheckResult.NewPasswordDoesNotMatchCloud)
            {
                this.cloudPasswordChangeLabel.Text = eWallet.Properties.Resources.NewLocalPasswordDoesntMatchCloudPassword;
                this.changeCloudPasswordProgress.Visible = false;
                this.yesButton.Visible = true;
                this.yesButton.Tag = (object)this.updateCloudNoPasswordTag;
                this.noButton.Visible = true;
                this.noButton.Tag = (object)this.updateCloudNoPasswordTag;
                return;
            }
            this.UpdateLocalPassword(true);
        }

        /// <summary>
        /// Yes to updating the cloud starts changeCloudPasswordWorker, whose completion also
        /// updates the local wallet; Yes to the mismatch question changes only the local wallet.
        /// </summary>
        private void OnYesButtonClick(object sender, EventArgs e)
        {
            string tag = ((ButtonX)sender).Tag.ToString();
            if (tag.Equals(this.updateCloudPasswordTag))
            {
                this.cloudPasswordChangeLabel.Text = eWallet.Properties.Resources.UpdatingCloudPasswordTitle;
                this.yesButton.Visible = false;
                this.noButton.Visible = false;
                this.changeCloudPasswordProgress.Visible = true;
                this.changeCloudPasswordProgress.IsRunning = true;
                // Built from the stored newPassword and newPasswordHint, with removal taken from
                // the checkbox.
                var data = new PasswordChangeRequest(this.wallet.IsNoPassword, this.currentPassword, this.noPasswordCheckbox.Checked, this.newPassword, this.newPasswordHint, this.cloudWallet);
                this.changeCloudPasswordWorker.RunWorkerAsync((object)data);
                return;
            }
            if (tag.Equals(this.updateCloudNoPasswordTag))
            {
                this.UpdateLocalPassword(true);
            }
        }

        /// <summary>
        /// No to updating the cloud still changes the local wallet; No to the mismatch question
        /// leaves the local password as it was.
        /// </summary>
        private void OnNoButtonClick(object sender, EventArgs e)
        {
            string tag = ((ButtonX)sender).Tag.ToString();
            if (tag.Equals(this.updateCloudPasswordTag))
            {
                this.UpdateLocalPassword(true);
                return;
            }
            if (tag.Equals(this.updateCloudNoPasswordTag))
            {
                this.UpdateLocalPassword(false);
            }
        }

        /// <summary>
        /// Worker thread. A passwordless local wallet sends an empty string as the current
        /// password. Each listed cloud failure becomes a false result, which the completion handler
        /// reports to the user.
        /// </summary>
        private void OnChangeCloudPasswordWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            PasswordChangeRequest request = (PasswordChangeRequest)e.Argument;
            CloudWalletInterface cloud = request.CloudWallet;
            bool changed = false;
            try
            {
                changed = cloud.ChangeCloudWalletPassword(request.RemovePassword, request.NewPassword, request.NewPasswordHint, request.LocalWalletHasNoPassword ? string.Empty : request.CurrentPassword);
            }
            catch (CloudWalletDownloadException)
            {
                changed = false;
            }
            catch (CloudWalletOpenException)
            {
                changed = false;
            }
            catch (CloudWalletUnlockException)
            {
                changed = false;
            }
            catch (CloudWalletExtractException)
            {
                changed = false;
            }
            catch (CloudWalletUploadException)
            {
                changed = false;
            }
            e.Result = changed;
        }

        /// <summary>
        /// Success on a local change goes on to update the local wallet, while success on a
        /// cloud-only change leaves it alone. On failure the user decides whether to change the
        /// local wallet anyway.
        /// </summary>
        private void OnChangeCloudPasswordWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bool updateLocal = false;
            if ((bool)e.Result)
            {
                if (!this.usingCloudPassword)
                    updateLocal = true;
            }
            else if (MessageBoxEx.Show(eWallet.Properties.Resources.CloudPasswordChangeFailed, eWallet.Properties.Resources.CloudPasswordChangeFailedCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                updateLocal = true;
            }
            this.UpdateLocalPassword(updateLocal);
        }

        /// <summary>
        /// When changePassword is true, writes the new password or the removal and commits at once;
        /// a BadCardsException rolls back, shows its message and keeps the current screen. Then
        /// SetPasswordOnly closes with OK and other modes show a status screen. False skips the
        /// write and only moves on.
        /// </summary>
        private void UpdateLocalPassword(bool changePassword)
        {
            if (changePassword)
            {
                if (this.noPasswordCheckbox.Checked)
                {
                    try
                    {
                        // Null for both password and hint removes the password.
                        this.wallet.ChangePassword((string)null, (string)null);
                        this.wallet.Commit();
                    }
                    catch (BadCardsException ex)
                    {
                        MessageBox.Show(this, ex.Message, "Unable to Change the Password", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        this.wallet.Rollback();
                        return;
                    }
                    this.SwitchToView(this.viewPasswordNotSet);
                    return;
                }
                try
                {
                    this.wallet.ChangePassword(this.newPassword, this.newPasswordHint);
                    this.wallet.Commit();
                }
                catch (BadCardsException ex)
                {
                    MessageBox.Show(this, ex.Message, "Unable to Change the Password", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    this.wallet.Rollback();
                    return;
                }
            }
            if (this.securityManagerMode == SecurityManagerMode.SetPasswordOnly)
            {
                this.DialogResult = DialogResult.OK;
                return;
            }
            this.SwitchToView(this.viewPasswordAlreadySet);
        }

        /// <summary>
        /// Names the cloud file after the local one with a .cwlt extension, so C:\Wallets\Home.wlt
        /// becomes Home.cwlt, and asks the link's CloudTarget for a wallet of that name. Without a
        /// link cloudWallet becomes null, which every caller checks.
        /// </summary>
        private void CreateCloudWalletInstance()
        {
            if (this.targetLink == (WalletTargetLink)null)
            {
                this.cloudWallet = null;
                return;
            }
            string cloudWalletName = Path.ChangeExtension(Path.GetFileName(this.wallet.Path), ".cwlt");
            CloudTarget cloudTarget = (object)this.targetLink.Target as CloudTarget;
            this.cloudWallet = cloudTarget.createCloudWalletWithName(cloudWalletName);
        }

        /// <summary>
        /// Hiding before showing matters: several states share one title label, and the reverse
        /// order would hide the label the new state had just shown. Layout is suspended so the swap
        /// is drawn once.
        /// </summary>
        private void SwitchToView(PanelState view)
        {
            this.SuspendLayout();
            PanelState previousView = this.currentView;
            if (previousView != null)
                previousView.Hide();
            view.Show();
            this.currentView = view;
            this.ResumeLayout();
        }

        /// <summary>
        /// Shows the shared options panel with the status panel, and the cloud link only when a
        /// cloud target exists.
        /// </summary>
        private void OnViewPasswordNotSetShow()
        {
            this.viewPasswordPlaceholder.Show();
            this.changeCloudPasswordLabel2.Visible = this.hasCloudTarget;
        }

        private void OnViewPasswordNotSetClose()
        {
            this.viewPasswordPlaceholder.Hide();
        }

        private void OnViewPasswordAlreadySetShow()
        {
            this.viewPasswordPlaceholder.Show();
            this.changeCloudPasswordLabel.Visible = this.hasCloudTarget;
        }

        private void OnViewPasswordAlreadySetClose()
        {
            this.viewPasswordPlaceholder.Hide();
        }

        /// <summary>
        /// Resets the label and hides Yes and No; both callers set their own label text right after
        /// switching.
        /// </summary>
        private void OnViewUpdatingCloudPasswordShow()
        {
            this.cloudPasswordChangeLabel.Text = eWallet.Properties.Resources.CheckingForMatchingCloudWalletTitle;
            this.yesButton.Visible = false;
            this.noButton.Visible = false;
        }

        /// <summary>
        /// Clears the box on every visit so an old entry is not reused; the hint link appears only
        /// when a hint exists for the password being asked for.
        /// </summary>
        private void OnViewEnterCurrentPasswordShow()
        {
            this.currentPasswordTextbox.MaxLength = 255;
            this.currentPasswordTextbox.Text = string.Empty;
            this.currentPasswordLabel.Text = this.usingCloudPassword ? eWallet.Properties.Resources.EnterCurrentCloudPasswordLabel : eWallet.Properties.Resources.EnterCurrentPasswordLabel;
            bool hasHint = false;
            if (this.usingCloudPassword)
                hasHint = !string.IsNullOrEmpty(this.cloudWallet.GetHint());
            else
                hasHint = !string.IsNullOrEmpty(this.wallet.Hint);
            this.toggleHintLabel.Visible = hasHint;
            this.toggleHintLabel.Text = eWallet.Properties.Resources.ShowHintLabel;
            this.hintLabel.Visible = false;
            this.currentPasswordErrorLabel.Visible = false;
            this.currentPasswordTextbox.Focus();
        }

        /// <summary>
        /// Resets all fields on every visit; unticking the checkbox fires its handler if it was
        /// ticked, which re-enables the fields. The checkbox and the cloud wording appear only in
        /// Full mode, so SetPasswordOnly always sets a real password.
        /// </summary>
        private void OnViewChangePasswordShow()
        {
            this.newPasswordTextbox.MaxLength = 255;
            this.newPasswordConfirmationTextbox.MaxLength = 255;
            // Hints are capped at 31 characters and passwords at 255.
            this.hintTextbox.MaxLength = 31;
            this.newPasswordTextbox.Text = string.Empty;
            this.newPasswordConfirmationTextbox.Text = string.Empty;
            this.hintTextbox.Text = string.Empty;
            this.newPasswordErrorLabel.Visible = false;
            this.newPasswordConfirmationErrorLabel.Visible = false;
            this.noPasswordWarningLabel.Visible = false;
            this.noPasswordCheckbox.Checked = false;
            this.noPasswordCheckbox.Visible = this.securityManagerMode == SecurityManagerMode.Full;
            if (this.securityManagerMode == SecurityManagerMode.Full)
            {
                this.newPasswordLabel.Text = this.usingCloudPassword ? eWallet.Properties.Resources.CloudPasswordLabel : eWallet.Properties.Resources.PasswordLabel;
                this.passwordConfirmLabel.Text = this.usingCloudPassword ? eWallet.Properties.Resources.CloudPasswordConfirmLabel : eWallet.Properties.Resources.PasswordConfirmLabel;
            }
            this.newPasswordTextbox.Focus();
        }

        /// <summary>
        /// Loads wallet settings, where 0 attempts or 0 minutes means the rule is off and the input
        /// shows a default of 5, 5 or 10. Example: 0 inactivity minutes with 3 attempts and 15
        /// minutes shows inactivity unticked at 5 and lockout ticked at 3 and 15. A wallet without
        /// a password gets every control disabled and the disabled message.
        /// </summary>
        private void OnViewLockOptionsShow()
        {
            this.inactiveMinutesIntegerInput.MaxValue = 999;
            this.badPasswordAttemptsIntegerInput.MaxValue = 999;
            this.lockoutMinutesIntegerInput.MaxValue = 999;
            this.inactiveMinutesErrorLabel.Visible = false;
            this.badPasswordLockErrorLabel.Visible = false;
            this.inactivityLockCheckbox.Checked = this.wallet.MinutesOfInactivityAllowed != 0;
            this.inactiveMinutesIntegerInput.Value = this.wallet.MinutesOfInactivityAllowed == 0 ? 5 : this.wallet.MinutesOfInactivityAllowed;
            this.closeCheckbox.Checked = this.wallet.CloseAfterInactivityTimeout;
            this.badPasswordLockCheckbox.Checked = this.wallet.FailedPasswordMaximumAttempts != 0;
            this.badPasswordAttemptsIntegerInput.Value = this.wallet.FailedPasswordMaximumAttempts != 0 ? this.wallet.FailedPasswordMaximumAttempts : 5;
            this.lockoutMinutesIntegerInput.Value = this.wallet.FailedPasswordMaximumAttempts == 0 ? 10 : this.wallet.FailedPasswordLockoutDurationInMinutes;
            this.lockOptionsTitleLabel.Text = this.wallet.IsNoPassword ? eWallet.Properties.Resources.LockOptionsDisabledMessage : eWallet.Properties.Resources.LockOptionsEnabledMessage;
            this.inactivityLockCheckbox.Enabled = !this.wallet.IsNoPassword;
            this.inactiveMinutesIntegerInput.Enabled = !this.wallet.IsNoPassword && this.inactivityLockCheckbox.Checked;
            this.inactiveMinutesLabel.Enabled = !this.wallet.IsNoPassword;
            this.andLabel.Enabled = !this.wallet.IsNoPassword;
            this.closeCheckbox.Enabled = !this.wallet.IsNoPassword && this.inactivityLockCheckbox.Checked;
            this.badPasswordLockCheckbox.Enabled = !this.wallet.IsNoPassword;
            this.badPasswordAttemptsIntegerInput.Enabled = !this.wallet.IsNoPassword && this.badPasswordLockCheckbox.Checked;
            this.passwordAttemptsLabel.Enabled = !this.wallet.IsNoPassword;
            this.inactiveMinutesLabel.Enabled = !this.wallet.IsNoPassword;
            this.forLabel.Enabled = !this.wallet.IsNoPassword;
            this.lockoutMinutesIntegerInput.Enabled = !this.wallet.IsNoPassword && this.badPasswordLockCheckbox.Checked;
            this.minutesLabel.Enabled = !this.wallet.IsNoPassword;
        }

        /// <summary>
        /// Checks only ticked rules, in screen order, and stops at the first bad value, focusing
        /// it. Each value must be present and between 1 and 999. A wallet without a password always
        /// passes, since nothing is saved for it.
        /// </summary>
        private bool ValidateLockOptionEntry()
        {
            if (this.wallet.IsNoPassword)
                return true;
            if (this.inactivityLockCheckbox.Checked)
            {
                string text = this.inactiveMinutesIntegerInput.Text;
                if (string.IsNullOrEmpty(text) || this.inactiveMinutesIntegerInput.Value < 1 || this.inactiveMinutesIntegerInput.Value > 999)
                {
                    this.inactiveMinutesErrorLabel.Visible = true;
                    this.inactiveMinutesIntegerInput.Focus();
                    return false;
                }
            }
            if (this.badPasswordLockCheckbox.Checked)
            {
                string text = this.badPasswordAttemptsIntegerInput.Text;
                if (string.IsNullOrEmpty(text) || this.badPasswordAttemptsIntegerInput.Value < 1 || this.badPasswordAttemptsIntegerInput.Value > 999)
                {
                    this.badPasswordLockErrorLabel.Text = eWallet.Properties.Resources.InvalidPasswordRetryCountInlineError;
                    this.badPasswordLockErrorLabel.Visible = true;
                    this.badPasswordAttemptsIntegerInput.Focus();
                    return false;
                }
                string lockoutText = this.lockoutMinutesIntegerInput.Text;
                if (string.IsNullOrEmpty(lockoutText) || this.lockoutMinutesIntegerInput.Value < 1 || this.lockoutMinutesIntegerInput.Value > 999)
                {
                    this.badPasswordLockErrorLabel.Text = eWallet.Properties.Resources.InvalidLockDurationInlineError;
                    this.badPasswordLockErrorLabel.Visible = true;
                    this.lockoutMinutesIntegerInput.Focus();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Writes 0 for a rule that is off, and sets the lockout duration back to 10 when lockout
        /// is off. Attempts are cast to short, which holds the 999 maximum.
        /// </summary>
        private void SetLockSettings()
        {
            if (this.wallet.IsNoPassword)
                return;
            this.wallet.MinutesOfInactivityAllowed = this.inactivityLockCheckbox.Checked ? this.inactiveMinutesIntegerInput.Value : 0;
            this.wallet.CloseAfterInactivityTimeout = this.inactivityLockCheckbox.Checked ? this.closeCheckbox.Checked : false;
            this.wallet.FailedPasswordMaximumAttempts = this.badPasswordLockCheckbox.Checked ? (short)this.badPasswordAttemptsIntegerInput.Value : (short)0;
            this.wallet.FailedPasswordLockoutDurationInMinutes = this.badPasswordLockCheckbox.Checked ? this.lockoutMinutesIntegerInput.Value : 10;
            this.wallet.Commit();
        }

        /// <summary>
        /// FindEmergencyResetCard returns 0 when there is no card; that starts the create wizard
        /// with clean state. An existing card opens the management screen with its stored location.
        /// </summary>
        private void OnManagePasswordResetButtonButtonClick(object sender, EventArgs e)
        {
            long cardId = this.wallet.Cards.FindEmergencyResetCard();
            if (cardId == 0L)
            {
                this.managePasswordResetViewMode = ResetCardKind.createCard;
                this.resetCard = (Card)null;
                this.resetCardId = 0L;
                this.resetCardSafeLocation = "";
                this.SwitchToView(this.viewResetWelcome);
            }
            else
            {
                this.managePasswordResetViewMode = ResetCardKind.deleteAndViewCard;
                this.resetCardId = cardId;
                this.resetCard = new Card(this.wallet, cardId);
                this.resetCardSafeLocation = this.resetCard.PaperCopySafeLocation;
                this.SwitchToView(this.viewResetExistingCard);
            }
        }

        /// <summary>
        /// Shared by the Cancel buttons of every wizard page, the Finish button and the existing-card
        /// Back button; dropping resetCard makes the next visit start over.
        /// </summary>
        private void OnResetExistingBackButtonClick(object sender, EventArgs e)
        {
            this.resetCard = (Card)null;
            if (this.securityManagerMode == SecurityManagerMode.ManageResetOnly)
                this.DialogResult = DialogResult.OK;
            else
                this.InitialView();
        }

        /// <summary>
        /// Turns the reset reminder flag off as the wizard opens; Commit is not called here.
        /// </summary>
        private void OnViewResetWelcomeShow()
        {
            this.wallet.IsResetNotifyTurnedOn = false;
        }

        private void OnResetWelcomeNextButtonClick(object sender, EventArgs e)
        {
            this.SwitchToView(this.viewResetSafeLocation);
        }

        private void OnViewResetSafeLocationShow()
        {
            this.safeLocationTextBox.Text = this.resetCardSafeLocation;
            this.safeLocationTextBox.Focus();
        }

        private void OnResetSafeLocationBackButtonClick(object sender, EventArgs e)
        {
            if (this.managePasswordResetViewMode == ResetCardKind.createCard)
            {
                this.SwitchToView(this.viewResetWelcome);
            }
            else if (this.managePasswordResetViewMode == ResetCardKind.deleteAndViewCard)
            {
                this.SwitchToView(this.viewResetExistingCard);
            }
        }

        /// <summary>
        /// In create mode, an existing card means the user came back from the card-created screen,
        /// so a changed location is written to that card rather than creating a second one;
        /// otherwise the location is only remembered until creation. In manage mode a changed
        /// location is saved. Unchanged text skips the commit.
        /// </summary>
        private void OnResetSafeLocationNextButtonClick(object sender, EventArgs e)
        {
            if (this.managePasswordResetViewMode == ResetCardKind.createCard)
            {
                if (this.resetCard != null)
                {
                    if (!this.safeLocationTextBox.Text.Equals(this.resetCardSafeLocation))
                    {
                        this.resetCardSafeLocation = this.safeLocationTextBox.Text;
                        this.resetCard.PaperCopySafeLocation = this.resetCardSafeLocation;
                        this.wallet.Cards.Update(this.resetCard);
                        this.wallet.Commit();
                    }
                    this.SwitchToView(this.viewResetCardCreated);
                    return;
                }
                this.resetCardSafeLocation = this.safeLocationTextBox.Text;
                this.SwitchToView(this.viewResetChooseCategory);
            }
            else if (this.managePasswordResetViewMode == ResetCardKind.deleteAndViewCard)
            {
                if (!this.safeLocationTextBox.Text.Equals(this.resetCardSafeLocation))
                {
                    this.resetCardSafeLocation = this.safeLocationTextBox.Text;
                    this.resetCard.PaperCopySafeLocation = this.resetCardSafeLocation;
                    this.wallet.Cards.Update(this.resetCard);
                    this.wallet.Commit();
                }
                this.SwitchToView(this.viewResetExistingCard);
            }
        }

        /// <summary>
        /// Fills the tree once with top-level categories and their children and selects the first
        /// top-level node; deeper levels load when a node is expanded.
        /// </summary>
        private void OnViewResetChooseCategoryShow()
        {
            if (!this.categoryTreeInitialized)
            {
                this.categoryTree.ImageList = CardIcons.SmallCardIconImageList;
                this.categoryTree.BeginUpdate();
                bool firstCategory = true;
                foreach (long id in this.wallet.Categories.GetChildCategoryIds(0L))
                {
                    DevComponents.AdvTree.Node node = new DevComponents.AdvTree.Node();
                    node.Text = new Category(this.wallet, id).Name;
                    // Invariant culture keeps node names independent of the user's number format.
                    node.Name = id.ToString((IFormatProvider)CultureInfo.InvariantCulture);
                    node.Tag = (object)new MainForm.WalletItemInfo(id, MainForm.ItemType.Category);
                    node.ImageIndex = this.GetCategoriesImageIndex(id);
                    this.categoryTree.Nodes.Add(node);
                    if (firstCategory)
                    {
                        this.categoryTree.SelectedNode = node;
                        firstCategory = false;
                    }
                    this.AddTopNodeChildren(node);
                }
                this.categoryTree.EndUpdate();
                this.categoryTreeInitialized = true;
            }
            this.categoryTree.Focus();
        }

        /// <summary>
        /// Picks the image-list index. A standard icon uses its enum value, with values above 47
        /// replaced by CommonOnlineLogin. A custom icon uses its CardIcons index and falls back to
        /// the standard icon when that lookup returns a negative index.
        /// </summary>
        private int GetCategoriesImageIndex(long categoryId)
        {
            Category category = new Category(this.wallet, categoryId);
            var iconKind = category.IconKind;
            var standardIcon = category.StandardIcon;
            string customIcon = category.CustomIcon;
            if (iconKind == DBWalletDotNet.IconKind.Standard && (int)standardIcon > 47)
                standardIcon = DBWalletDotNet.StandardIcon.CommonOnlineLogin;
            int num = -1;
            if (iconKind == DBWalletDotNet.IconKind.Standard)
            {
                num = (int)standardIcon;
            }
            else
            {
                num = CardIcons.GetCustomIconIndex(customIcon);
                if (num < 0)
                    num = (int)new Category(this.wallet, categoryId).StandardIcon;
            }
            return num;
        }

        /// <summary>
        /// Loads one level ahead: expanding a node fills in its children's children, so the expand
        /// buttons shown beneath it are correct.
        /// </summary>
        private void OnCategoryTreeBeforeExpand(object sender, DevComponents.AdvTree.AdvTreeNodeCancelEventArgs e)
        {
            this.LoadChildNodes(e.Node);
        }

        private bool LoadChildNodes(DevComponents.AdvTree.Node node)
        {
            this.categoryTree.BeginUpdate();
            foreach (DevComponents.AdvTree.Node childNode in (CollectionBase)node.Nodes)
                this.AddTopNodeChildren(childNode);
            this.categoryTree.EndUpdate();
            return true;
        }

        /// <summary>
        /// Adds child categories under a node unless it already has children, so repeated expansion
        /// adds no duplicates. A CategoryNameTooLongArgumentException stops the loop and keeps the
        /// nodes added so far.
        /// </summary>
        private void AddTopNodeChildren(DevComponents.AdvTree.Node parentNode)
        {
            if (parentNode == null)
                return;
            MainForm.WalletItemInfo itemInfo = (MainForm.WalletItemInfo)parentNode.Tag;
            if (((CollectionBase)parentNode.Nodes).Count > 0)
                return;
            try
            {
                foreach (long id in this.wallet.Categories.GetChildCategoryIds(itemInfo.Id))
                {
                    DevComponents.AdvTree.Node node = new DevComponents.AdvTree.Node();
                    node.Text = new Category(this.wallet, id).Name;
                    node.Name = id.ToString((IFormatProvider)CultureInfo.InvariantCulture);
                    node.Tag = (object)new MainForm.WalletItemInfo(id, MainForm.ItemType.Category);
                    node.ImageIndex = this.GetCategoriesImageIndex(id);
                    parentNode.Nodes.Add(node);
                }
            }
            catch (CategoryNameTooLongArgumentException)
            {
            }
        }

        private void OnChooseCategoryBackButtonClick(object sender, EventArgs e)
        {
            this.SwitchToView(this.viewResetSafeLocation);
        }

        /// <summary>
        /// Without a selection the category comes from ResetDefaultCategoryId's fallback.
        /// </summary>
        private void OnChooseCategoryNextButtonClick(object sender, EventArgs e)
        {
            if (this.categoryTree.SelectedNode != null)
            {
                MainForm.WalletItemInfo iteminfo = (MainForm.WalletItemInfo)this.categoryTree.SelectedNode.Tag;
                this.ResetDefaultCategoryId = iteminfo.Id;
            }
            this.SwitchToView(this.viewResetCreateCard);
        }

        private void OnCreateCardBackButtonClick(object sender, EventArgs e)
        {
            this.SwitchToView(this.viewResetChooseCategory);
        }

        /// <summary>
        /// Creates the card in the chosen category with the location, today's short date in the
        /// current culture and fixed instructions. It then attaches a 300 by 300 QR image and
        /// commits once. Any exception propagates, and the wizard stays on this screen.
        /// </summary>
        private void OnCreateCardNextButtonClick(object sender, EventArgs e)
        {
            try
            {
                string text = DateTime.Now.ToShortDateString();
                string note = "Print or write down a copy of this card and put it in a safe location where it will not be lost and you will always remember to look for it.\r\n\r\nUse this information to recover after you have lost or forgotten your password.\r\n\r\nTo use, tap \"Forgot Password?\" on the password entry screen, then on the Password Reset screen enter Key1-Key4 into the fields.  Or you may scan the QR Code on your card.";
                long cardId = this.wallet.Cards.CreateEmergencyResetCard(this.ResetDefaultCategoryId, this.resetCardSafeLocation, text, note);
                this.resetCard = new Card(this.wallet, cardId);
                // The URI carries the card's Key1 to Key4 as query parameters key0 to key3.
                string resetUri = $"ewallet:/resetpassword/?key0={this.resetCard.Key1}&key1={this.resetCard.Key2}&key2={this.resetCard.Key3}&key3={this.resetCard.Key4}";
                Bitmap qrCode = CreateQrCode(resetUri, 300, 300);
                if (qrCode != null)
                {
                    // The image passes through a temporary PNG file because SetAttachedFile is
                    // given a path; the file is deleted after the card update.
                    string fileName = Path.GetTempFileName();
                    qrCode.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
                    qrCode.Dispose();
                    this.resetCard.SetAttachedFile(fileName, FileAttachmentSlot.Image1, FileAttachmentKind.Image);
                    this.wallet.Cards.Update(this.resetCard);
                    File.Delete(fileName);
                }
                this.wallet.Commit();
                this.resetCardId = cardId;
                // The host is told of the new card; its result is not checked here.
                this.TriggerResetCardAction(ResetCardAction.actionCreatedCard, cardId);
            }
            catch (Exception)
            {
                throw;
            }
            this.SwitchToView(this.viewResetCardCreated);
        }

        /// <summary>
        /// ZXing renders the text as a QR code bitmap of the requested size.
        /// </summary>
        private Bitmap CreateQrCode(string contents, int width, int height)
        {
            ZXing.BarcodeWriter barcodeWriter = new ZXing.BarcodeWriter();
            barcodeWriter.Format = ZXing.BarcodeFormat.QR_CODE;
            barcodeWriter.Options = new ZXing.Common.EncodingOptions()
            {
                Width = width,
                Height = height
            };
            Bitmap bitmap = barcodeWriter.Write(contents);
            return bitmap;
        }

        /// <summary>
        /// resetCard stays set when going back, so the next Next on the location screen updates
        /// this card instead of creating another.
        /// </summary>
        private void OnCardCreatedBackButtonClick(object sender, EventArgs e)
        {
            this.SwitchToView(this.viewResetSafeLocation);
        }

        /// <summary>
        /// Going on without printing leads to the keys for writing down.
        /// </summary>
        private void OnCardCreatedNextButtonClick(object sender, EventArgs e)
        {
            this.SwitchToView(this.viewResetNoPrinter);
        }

        private void OnNoPrinterButtonClick(object sender, EventArgs e)
        {
            this.SwitchToView(this.viewResetNoPrinter);
        }

        /// <summary>
        /// Printing is left to the host; the wizard moves on only when the host reports success,
        /// and without a callback it stays.
        /// </summary>
        private void OnPrintCardButtonClick(object sender, EventArgs e)
        {
            if (!this.TriggerResetCardAction(ResetCardAction.actionPrintCard, this.resetCardId))
                return;
            this.SwitchToView(this.viewResetSetupComplete);
        }

        /// <summary>
        /// Shows the four keys for writing down; nothing is shown if no card is loaded.
        /// </summary>
        private void OnViewResetNoPrinterShow()
        {
            if (this.resetCard == null)
                return;
            this.key1Label.Text = "Key1: " + this.resetCard.Key1;
            this.key2Label.Text = "Key2: " + this.resetCard.Key2;
            this.key3Label.Text = "Key3: " + this.resetCard.Key3;
            this.key4Label.Text = "Key4: " + this.resetCard.Key4;
        }

        private void OnIWroteItDownButtonClick(object sender, EventArgs e)
        {
            this.SwitchToView(this.viewResetSetupComplete);
        }

        private void OnNoPrinterBackButtonClick(object sender, EventArgs e)
        {
            if (this.managePasswordResetViewMode == ResetCardKind.createCard)
            {
                this.SwitchToView(this.viewResetCardCreated);
            }
            else if (this.managePasswordResetViewMode == ResetCardKind.deleteAndViewCard)
            {
                this.SwitchToView(this.viewResetExistingCard);
            }
        }

        /// <summary>
        /// Shows the stored location, or a placeholder when none was entered.
        /// </summary>
        private void OnViewResetSetupCompleteShow()
        {
            if (string.IsNullOrEmpty(this.resetCardSafeLocation))
                this.showSafeLocationLabel.Text = "No location entered";
            else
                this.showSafeLocationLabel.Text = this.resetCardSafeLocation;
        }

        private void OnSetupCompleteBackButtonClick(object sender, EventArgs e)
        {
            if (this.managePasswordResetViewMode == ResetCardKind.createCard)
            {
                this.SwitchToView(this.viewResetCardCreated);
            }
            else if (this.managePasswordResetViewMode == ResetCardKind.deleteAndViewCard)
            {
                this.SwitchToView(this.viewResetExistingCard);
            }
        }

        private void OnEditSafeLocationButtonClick(object sender, EventArgs e)
        {
            this.SwitchToView(this.viewResetSafeLocation);
        }

        /// <summary>
        /// The existing-card screen reuses the create-path handlers.
        /// </summary>
        private void OnPrintCardButton2Click(object sender, EventArgs e)
        {
            this.OnPrintCardButtonClick(sender, e);
        }

        private void OnNoPrinterButton2Click(object sender, EventArgs e)
        {
            this.OnNoPrinterButtonClick(sender, e);
        }

        /// <summary>
        /// Viewing is done by the host, so the dialog closes with OK whatever the callback returns.
        /// </summary>
        private void OnViewCardButtonClick(object sender, EventArgs e)
        {
            this.TriggerResetCardAction(ResetCardAction.actionViewCard, this.resetCardId);
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Asks first, then lets the host delete the card. Only if the host reports success is the
        /// reset reminder turned back on and committed before the wizard is left.
        /// </summary>
        private void OnDeleteCardButtonButtonClick(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to delete the Emergency Password Reset Key Card? If you delete it you won't be able to reset the password if you forget it.", "Confirm Delete Emergency Password Reset Key Card", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                return;
            if (!this.TriggerResetCardAction(ResetCardAction.actionDeletedCard, this.resetCardId))
                return;
            this.wallet.IsResetNotifyTurnedOn = true;
            this.wallet.Commit();
            MessageBox.Show("The Emergency Password Reset Key Card has been deleted");
            this.OnResetExistingBackButtonClick(sender, e);
        }

        /// <summary>
        /// Returns the chosen category, or on first use the first top-level category; a wallet
        /// without categories gets a new top-level My Cards category, committed at once.
        /// </summary>
        private long ResetDefaultCategoryId
        {
            get
            {
                if (this.resetDefaultCategoryId == 0L)
                {
                    var childIds = this.wallet.Categories.GetChildCategoryIds(0L);
                    if (childIds.Count > 0)
                    {
                        this.resetDefaultCategoryId = childIds.First();
                    }
                    else
                    {
                        Category category = new Category();
                        category.Name = "My Cards";
                        this.wallet.Categories.Add(category);
                        this.wallet.Commit();
                        this.resetDefaultCategoryId = category.Id;
                    }
                }
                return this.resetDefaultCategoryId;
            }
            set
            {
                this.resetDefaultCategoryId = value;
            }
        }

        /// <summary>
        /// A null callback yields false, which the print and delete paths treat as failure.
        /// </summary>
        private bool TriggerResetCardAction(ResetCardAction action, long cardId)
        {
            return this.resetCardAction != null && this.resetCardAction(action, cardId);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every panel at once and adds them all to the form, overlapping, so SwitchToView
        /// decides which one is visible. Each button, text box and worker is wired to its handler
        /// here. All wizard Cancel buttons and the existing-card Back share
        /// OnResetExistingBackButtonClick, and the lockout inputs get the 1 to 999 range that is
        /// checked later.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SecurityManagerForm));
            walletPasswordLabel = new LabelX();
            hasNoPasswordPanel = new PanelEx();
            changeCloudPasswordLabel2 = new LabelX();
            labelX3 = new LabelX();
            setPasswordButton = new ButtonX();
            hasPasswordPanel = new PanelEx();
            changeCloudPasswordLabel = new LabelX();
            labelX2 = new LabelX();
            changePasswordButton = new ButtonX();
            enterCurrentPasswordPanel = new PanelEx();
            toggleHintLabel = new System.Windows.Forms.LinkLabel();
            validatingLabel = new LabelX();
            validatePasswordProgress = new CircularProgress();
            cancelEnterPasswordButton = new ButtonX();
            nextEnterPasswordButton = new ButtonX();
            hintLabel = new LabelX();
            currentPasswordErrorLabel = new LabelX();
            currentPasswordTextbox = new TextBoxX();
            currentPasswordLabel = new LabelX();
            enterNewPasswordPanel = new PanelEx();
            noPasswordWarningLabel = new LabelX();
            noPasswordCheckbox = new CheckBoxX();
            labelX5 = new LabelX();
            hintTextbox = new TextBoxX();
            labelX9 = new LabelX();
            newPasswordConfirmationErrorLabel = new LabelX();
            newPasswordConfirmationTextbox = new TextBoxX();
            passwordConfirmLabel = new LabelX();
            cancelNewPasswordButton = new ButtonX();
            saveNewPasswordButton = new ButtonX();
            newPasswordErrorLabel = new LabelX();
            newPasswordTextbox = new TextBoxX();
            newPasswordLabel = new LabelX();
            lockOptionsPanel = new PanelEx();
            badPasswordLockErrorLabel = new LabelX();
            inactiveMinutesErrorLabel = new LabelX();
            cancelButton = new ButtonX();
            okButton = new ButtonX();
            resetButton = new ButtonX();
            lockOptionsTitleLabel = new LabelX();
            lockoutMinutesIntegerInput = new DevComponents.Editors.IntegerInput();
            badPasswordAttemptsIntegerInput = new DevComponents.Editors.IntegerInput();
            inactiveMinutesIntegerInput = new DevComponents.Editors.IntegerInput();
            minutesLabel = new LabelX();
            forLabel = new LabelX();
            passwordAttemptsLabel = new LabelX();
            andLabel = new LabelX();
            badPasswordLockCheckbox = new CheckBoxX();
            closeCheckbox = new CheckBoxX();
            inactiveMinutesLabel = new LabelX();
            inactivityLockCheckbox = new CheckBoxX();
            lockOptionsLabel = new LabelX();
            updatingCloudPasswordPanel = new PanelEx();
            noButton = new ButtonX();
            yesButton = new ButtonX();
            changeCloudPasswordProgress = new CircularProgress();
            cloudPasswordChangeLabel = new LabelX();
            checkCloudPasswordWorker = new System.ComponentModel.BackgroundWorker();
            changeCloudPasswordWorker = new System.ComponentModel.BackgroundWorker();
            validatePasswordWorker = new System.ComponentModel.BackgroundWorker();
            retrieveCloudPasswordWorker = new System.ComponentModel.BackgroundWorker();
            securityOptionsPanel = new PanelEx();
            managePasswordResetButton = new ButtonX();
            labelX4 = new LabelX();
            labelX1 = new LabelX();
            lockOptionsButton = new ButtonX();
            closeButton = new ButtonX();
            labelX7 = new LabelX();
            labelX15 = new LabelX();
            passwordResetLabel = new LabelX();
            resetWelcomePanel = new PanelEx();
            labelX6 = new LabelX();
            welcomeCancelButton = new ButtonX();
            welcomeNextButton = new ButtonX();
            labelX11 = new LabelX();
            resetSafeLocationPanel = new PanelEx();
            safeLocationTextBox = new TextBoxX();
            safeLocationBack = new ButtonX();
            labelX12 = new LabelX();
            labelX8 = new LabelX();
            safeLocationCancel = new ButtonX();
            safeLocationNext = new ButtonX();
            labelX10 = new LabelX();
            resetChooseCategoryPanel = new PanelEx();
            categoryTree = new DevComponents.AdvTree.AdvTree();
            nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
            elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            chooseCategoryBack = new ButtonX();
            labelX14 = new LabelX();
            chooseCategoryCancel = new ButtonX();
            chooseCategoryNext = new ButtonX();
            labelX16 = new LabelX();
            resetCreateCardPanel = new PanelEx();
            createCardBack = new ButtonX();
            labelX13 = new LabelX();
            createCardCancel = new ButtonX();
            createCardNext = new ButtonX();
            labelX17 = new LabelX();
            resetCardCreatedPanel = new PanelEx();
            noPrinterButton = new ButtonX();
            printCardButton = new ButtonX();
            cardCreatedBack = new ButtonX();
            labelX18 = new LabelX();
            cardCreatedCancel = new ButtonX();
            cardCreatedNext = new ButtonX();
            labelX19 = new LabelX();
            resetNoPrinterPanel = new PanelEx();
            key4Label = new LabelX();
            key3Label = new LabelX();
            key2Label = new LabelX();
            key1Label = new LabelX();
            IWroteItDownButton = new ButtonX();
            noPrinterBack = new ButtonX();
            labelX20 = new LabelX();
            noPrinterCancel = new ButtonX();
            noPrinterNext = new ButtonX();
            labelX21 = new LabelX();
            resetSetupCompletePanel = new PanelEx();
            showSafeLocationLabel = new LabelX();
            setupCompleteBack = new ButtonX();
            labelX26 = new LabelX();
            setupCompleteCancel = new ButtonX();
            setupCompleteNext = new ButtonX();
            labelX27 = new LabelX();
            resetExistingCardPanel = new PanelEx();
            deleteCardButton = new ButtonX();
            viewCardButton = new ButtonX();
            noPrinterButton2 = new ButtonX();
            printCardButton2 = new ButtonX();
            editSafeLocationButton = new ButtonX();
            labelX23 = new LabelX();
            buttonX2 = new ButtonX();
            labelX24 = new LabelX();
            hasNoPasswordPanel.SuspendLayout();
            hasPasswordPanel.SuspendLayout();
            enterCurrentPasswordPanel.SuspendLayout();
            enterNewPasswordPanel.SuspendLayout();
            lockOptionsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lockoutMinutesIntegerInput).BeginInit();
            ((System.ComponentModel.ISupportInitialize)badPasswordAttemptsIntegerInput).BeginInit();
            ((System.ComponentModel.ISupportInitialize)inactiveMinutesIntegerInput).BeginInit();
            updatingCloudPasswordPanel.SuspendLayout();
            securityOptionsPanel.SuspendLayout();
            resetWelcomePanel.SuspendLayout();
            resetSafeLocationPanel.SuspendLayout();
            resetChooseCategoryPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)categoryTree).BeginInit();
            resetCreateCardPanel.SuspendLayout();
            resetCardCreatedPanel.SuspendLayout();
            resetNoPrinterPanel.SuspendLayout();
            resetSetupCompletePanel.SuspendLayout();
            resetExistingCardPanel.SuspendLayout();
            SuspendLayout();

            walletPasswordLabel.BackColor = Color.Transparent;
            walletPasswordLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(walletPasswordLabel, "walletPasswordLabel");
            walletPasswordLabel.Name = "walletPasswordLabel";

            resources.ApplyResources(hasNoPasswordPanel, "hasNoPasswordPanel");
            hasNoPasswordPanel.CanvasColor = SystemColors.Control;
            hasNoPasswordPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            hasNoPasswordPanel.Controls.Add(changeCloudPasswordLabel2);
            hasNoPasswordPanel.Controls.Add(labelX3);
            hasNoPasswordPanel.Controls.Add(setPasswordButton);
            hasNoPasswordPanel.DisabledBackColor = Color.Empty;
            hasNoPasswordPanel.Name = "hasNoPasswordPanel";
            hasNoPasswordPanel.Style.Alignment = StringAlignment.Center;
            hasNoPasswordPanel.Style.BackColor1.Alpha = (byte)0;
            hasNoPasswordPanel.Style.BackColor1.Color = Color.Transparent;
            hasNoPasswordPanel.Style.BackColor2.Alpha = (byte)0;
            hasNoPasswordPanel.Style.BackColor2.Color = Color.Transparent;
            hasNoPasswordPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            hasNoPasswordPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            hasNoPasswordPanel.Style.GradientAngle = 90;

            changeCloudPasswordLabel2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(changeCloudPasswordLabel2, "changeCloudPasswordLabel2");
            changeCloudPasswordLabel2.Name = "changeCloudPasswordLabel2";
            changeCloudPasswordLabel2.MarkupLinkClick += new MarkupLinkClickEventHandler(OnChangeCloudPasswordLabelMarkupClick);

            labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX3.ForeColor = Color.Red;
            resources.ApplyResources(labelX3, "labelX3");
            labelX3.Name = "labelX3";
            labelX3.TextLineAlignment = StringAlignment.Near;
            labelX3.WordWrap = true;

            setPasswordButton.AccessibleRole = AccessibleRole.PushButton;
            setPasswordButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(setPasswordButton, "setPasswordButton");
            setPasswordButton.Name = "setPasswordButton";
            setPasswordButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            setPasswordButton.Click += new EventHandler(OnSetPasswordButtonClick);

            resources.ApplyResources(hasPasswordPanel, "hasPasswordPanel");
            hasPasswordPanel.CanvasColor = SystemColors.Control;
            hasPasswordPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            hasPasswordPanel.Controls.Add(changeCloudPasswordLabel);
            hasPasswordPanel.Controls.Add(labelX2);
            hasPasswordPanel.Controls.Add(changePasswordButton);
            hasPasswordPanel.DisabledBackColor = Color.Empty;
            hasPasswordPanel.Name = "hasPasswordPanel";
            hasPasswordPanel.Style.Alignment = StringAlignment.Center;
            hasPasswordPanel.Style.BackColor1.Alpha = (byte)0;
            hasPasswordPanel.Style.BackColor1.Color = Color.Transparent;
            hasPasswordPanel.Style.BackColor2.Alpha = (byte)0;
            hasPasswordPanel.Style.BackColor2.Color = Color.Transparent;
            hasPasswordPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            hasPasswordPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            hasPasswordPanel.Style.GradientAngle = 90;

            changeCloudPasswordLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(changeCloudPasswordLabel, "changeCloudPasswordLabel");
            changeCloudPasswordLabel.Name = "changeCloudPasswordLabel";
            changeCloudPasswordLabel.MarkupLinkClick += new MarkupLinkClickEventHandler(OnChangeCloudPasswordLabelMarkupClick);

            labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX2.ForeColor = SystemColors.ControlText;
            resources.ApplyResources(labelX2, "labelX2");
            labelX2.Name = "labelX2";
            labelX2.TextLineAlignment = StringAlignment.Near;
            labelX2.WordWrap = true;

            changePasswordButton.AccessibleRole = AccessibleRole.PushButton;
            changePasswordButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(changePasswordButton, "changePasswordButton");
            changePasswordButton.Name = "changePasswordButton";
            changePasswordButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            changePasswordButton.Click += new EventHandler(OnChangePasswordButtonClick);

            resources.ApplyResources(enterCurrentPasswordPanel, "enterCurrentPasswordPanel");
            enterCurrentPasswordPanel.CanvasColor = SystemColors.Control;
            enterCurrentPasswordPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            enterCurrentPasswordPanel.Controls.Add(toggleHintLabel);
            enterCurrentPasswordPanel.Controls.Add(validatingLabel);
            enterCurrentPasswordPanel.Controls.Add(validatePasswordProgress);
            enterCurrentPasswordPanel.Controls.Add(cancelEnterPasswordButton);
            enterCurrentPasswordPanel.Controls.Add(nextEnterPasswordButton);
            enterCurrentPasswordPanel.Controls.Add(hintLabel);
            enterCurrentPasswordPanel.Controls.Add(currentPasswordErrorLabel);
            enterCurrentPasswordPanel.Controls.Add(currentPasswordTextbox);
            enterCurrentPasswordPanel.Controls.Add(currentPasswordLabel);
            enterCurrentPasswordPanel.DisabledBackColor = Color.Empty;
            enterCurrentPasswordPanel.Name = "enterCurrentPasswordPanel";
            enterCurrentPasswordPanel.Style.Alignment = StringAlignment.Center;
            enterCurrentPasswordPanel.Style.BackColor1.Alpha = (byte)0;
            enterCurrentPasswordPanel.Style.BackColor1.Color = Color.Transparent;
            enterCurrentPasswordPanel.Style.BackColor2.Alpha = (byte)0;
            enterCurrentPasswordPanel.Style.BackColor2.Color = Color.Transparent;
            enterCurrentPasswordPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            enterCurrentPasswordPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            enterCurrentPasswordPanel.Style.GradientAngle = 90;

            toggleHintLabel.ActiveLinkColor = Color.Blue;
            resources.ApplyResources(toggleHintLabel, "toggleHintLabel");
            toggleHintLabel.Name = "toggleHintLabel";
            toggleHintLabel.TabStop = true;
            toggleHintLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(OnToggleHintLabelLinkClicked);

            validatingLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(validatingLabel, "validatingLabel");
            validatingLabel.Name = "validatingLabel";

            validatePasswordProgress.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            validatePasswordProgress.FocusCuesEnabled = false;
            resources.ApplyResources(validatePasswordProgress, "validatePasswordProgress");
            validatePasswordProgress.Name = "validatePasswordProgress";
            validatePasswordProgress.Style = DevComponents.DotNetBar.eDotNetBarStyle.OfficeXP;

            cancelEnterPasswordButton.AccessibleRole = AccessibleRole.PushButton;
            cancelEnterPasswordButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(cancelEnterPasswordButton, "cancelEnterPasswordButton");
            cancelEnterPasswordButton.Name = "cancelEnterPasswordButton";
            cancelEnterPasswordButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            cancelEnterPasswordButton.Click += new EventHandler(OnCancelEnterPasswordButtonClick);

            nextEnterPasswordButton.AccessibleRole = AccessibleRole.PushButton;
            nextEnterPasswordButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(nextEnterPasswordButton, "nextEnterPasswordButton");
            nextEnterPasswordButton.Name = "nextEnterPasswordButton";
            nextEnterPasswordButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            nextEnterPasswordButton.Click += new EventHandler(OnNextEnterPasswordButtonButtonClick);

            hintLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(hintLabel, "hintLabel");
            hintLabel.Name = "hintLabel";
            hintLabel.TextLineAlignment = StringAlignment.Near;

            currentPasswordErrorLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(currentPasswordErrorLabel, "currentPasswordErrorLabel");
            currentPasswordErrorLabel.ForeColor = Color.Red;
            currentPasswordErrorLabel.Name = "currentPasswordErrorLabel";
            currentPasswordErrorLabel.TextLineAlignment = StringAlignment.Near;

            currentPasswordTextbox.Border.Class = "TextBoxBorder";
            currentPasswordTextbox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(currentPasswordTextbox, "currentPasswordTextbox");
            currentPasswordTextbox.Name = "currentPasswordTextbox";
            currentPasswordTextbox.PreventEnterBeep = true;
            currentPasswordTextbox.UseSystemPasswordChar = true;
            currentPasswordTextbox.TextChanged += new EventHandler(OnCurrentPasswordTextboxTextChanged);

            currentPasswordLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(currentPasswordLabel, "currentPasswordLabel");
            currentPasswordLabel.Name = "currentPasswordLabel";

            resources.ApplyResources(enterNewPasswordPanel, "enterNewPasswordPanel");
            enterNewPasswordPanel.CanvasColor = SystemColors.Control;
            enterNewPasswordPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            enterNewPasswordPanel.Controls.Add(noPasswordWarningLabel);
            enterNewPasswordPanel.Controls.Add(noPasswordCheckbox);
            enterNewPasswordPanel.Controls.Add(labelX5);
            enterNewPasswordPanel.Controls.Add(hintTextbox);
            enterNewPasswordPanel.Controls.Add(labelX9);
            enterNewPasswordPanel.Controls.Add(newPasswordConfirmationErrorLabel);
            enterNewPasswordPanel.Controls.Add(newPasswordConfirmationTextbox);
            enterNewPasswordPanel.Controls.Add(passwordConfirmLabel);
            enterNewPasswordPanel.Controls.Add(cancelNewPasswordButton);
            enterNewPasswordPanel.Controls.Add(saveNewPasswordButton);
            enterNewPasswordPanel.Controls.Add(newPasswordErrorLabel);
            enterNewPasswordPanel.Controls.Add(newPasswordTextbox);
            enterNewPasswordPanel.Controls.Add(newPasswordLabel);
            enterNewPasswordPanel.DisabledBackColor = Color.Empty;
            enterNewPasswordPanel.Name = "enterNewPasswordPanel";
            enterNewPasswordPanel.Style.Alignment = StringAlignment.Center;
            enterNewPasswordPanel.Style.BackColor1.Alpha = (byte)0;
            enterNewPasswordPanel.Style.BackColor1.Color = Color.Transparent;
            enterNewPasswordPanel.Style.BackColor2.Alpha = (byte)0;
            enterNewPasswordPanel.Style.BackColor2.Color = Color.Transparent;
            enterNewPasswordPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            enterNewPasswordPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            enterNewPasswordPanel.Style.GradientAngle = 90;

            noPasswordWarningLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(noPasswordWarningLabel, "noPasswordWarningLabel");
            noPasswordWarningLabel.ForeColor = Color.Red;
            noPasswordWarningLabel.Name = "noPasswordWarningLabel";
            noPasswordWarningLabel.TextLineAlignment = StringAlignment.Near;
            noPasswordWarningLabel.WordWrap = true;

            noPasswordCheckbox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(noPasswordCheckbox, "noPasswordCheckbox");
            noPasswordCheckbox.Name = "noPasswordCheckbox";
            noPasswordCheckbox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            noPasswordCheckbox.CheckedChanged += new EventHandler(OnNoPasswordCheckboxCheckedChanged);

            labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(labelX5, "labelX5");
            labelX5.Name = "labelX5";
            labelX5.TextLineAlignment = StringAlignment.Near;
            labelX5.WordWrap = true;

            hintTextbox.Border.Class = "TextBoxBorder";
            hintTextbox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(hintTextbox, "hintTextbox");
            hintTextbox.Name = "hintTextbox";
            hintTextbox.PreventEnterBeep = true;

            labelX9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(labelX9, "labelX9");
            labelX9.Name = "labelX9";

            newPasswordConfirmationErrorLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(newPasswordConfirmationErrorLabel, "newPasswordConfirmationErrorLabel");
            newPasswordConfirmationErrorLabel.ForeColor = Color.Red;
            newPasswordConfirmationErrorLabel.Name = "newPasswordConfirmationErrorLabel";
            newPasswordConfirmationErrorLabel.TextLineAlignment = StringAlignment.Near;

            newPasswordConfirmationTextbox.Border.Class = "TextBoxBorder";
            newPasswordConfirmationTextbox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(newPasswordConfirmationTextbox, "newPasswordConfirmationTextbox");
            newPasswordConfirmationTextbox.Name = "newPasswordConfirmationTextbox";
            newPasswordConfirmationTextbox.PreventEnterBeep = true;
            newPasswordConfirmationTextbox.UseSystemPasswordChar = true;
            newPasswordConfirmationTextbox.TextChanged += new EventHandler(OnNewPasswordConfirmationTextboxTextChanged);

            passwordConfirmLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(passwordConfirmLabel, "passwordConfirmLabel");
            passwordConfirmLabel.Name = "passwordConfirmLabel";

            cancelNewPasswordButton.AccessibleRole = AccessibleRole.PushButton;
            cancelNewPasswordButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(cancelNewPasswordButton, "cancelNewPasswordButton");
            cancelNewPasswordButton.Name = "cancelNewPasswordButton";
            cancelNewPasswordButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            cancelNewPasswordButton.Click += new EventHandler(OnCancelNewPasswordButtonClick);

            saveNewPasswordButton.AccessibleRole = AccessibleRole.PushButton;
            saveNewPasswordButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(saveNewPasswordButton, "saveNewPasswordButton");
            saveNewPasswordButton.Name = "saveNewPasswordButton";
            saveNewPasswordButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            saveNewPasswordButton.Click += new EventHandler(OnSaveNewPasswordButtonClick);

            newPasswordErrorLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(newPasswordErrorLabel, "newPasswordErrorLabel");
            newPasswordErrorLabel.ForeColor = Color.Red;
            newPasswordErrorLabel.Name = "newPasswordErrorLabel";
            newPasswordErrorLabel.TextLineAlignment = StringAlignment.Near;

            newPasswordTextbox.Border.Class = "TextBoxBorder";
            newPasswordTextbox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(newPasswordTextbox, "newPasswordTextbox");
            newPasswordTextbox.Name = "newPasswordTextbox";
            newPasswordTextbox.PreventEnterBeep = true;
            newPasswordTextbox.UseSystemPasswordChar = true;
            newPasswordTextbox.TextChanged += new EventHandler(OnNewPasswordTextboxTextChanged);

            newPasswordLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(newPasswordLabel, "newPasswordLabel");
            newPasswordLabel.Name = "newPasswordLabel";

            resources.ApplyResources(lockOptionsPanel, "lockOptionsPanel");
            lockOptionsPanel.CanvasColor = SystemColors.Control;
            lockOptionsPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            lockOptionsPanel.Controls.Add(badPasswordLockErrorLabel);
            lockOptionsPanel.Controls.Add(inactiveMinutesErrorLabel);
            lockOptionsPanel.Controls.Add(cancelButton);
            lockOptionsPanel.Controls.Add(okButton);
            lockOptionsPanel.Controls.Add(resetButton);
            lockOptionsPanel.Controls.Add(lockOptionsTitleLabel);
            lockOptionsPanel.Controls.Add(lockoutMinutesIntegerInput);
            lockOptionsPanel.Controls.Add(badPasswordAttemptsIntegerInput);
            lockOptionsPanel.Controls.Add(inactiveMinutesIntegerInput);
            lockOptionsPanel.Controls.Add(minutesLabel);
            lockOptionsPanel.Controls.Add(forLabel);
            lockOptionsPanel.Controls.Add(passwordAttemptsLabel);
            lockOptionsPanel.Controls.Add(andLabel);
            lockOptionsPanel.Controls.Add(badPasswordLockCheckbox);
            lockOptionsPanel.Controls.Add(closeCheckbox);
            lockOptionsPanel.Controls.Add(inactiveMinutesLabel);
            lockOptionsPanel.Controls.Add(inactivityLockCheckbox);
            lockOptionsPanel.DisabledBackColor = Color.Empty;
            lockOptionsPanel.Name = "lockOptionsPanel";
            lockOptionsPanel.Style.Alignment = StringAlignment.Center;
            lockOptionsPanel.Style.BackColor1.Alpha = (byte)0;
            lockOptionsPanel.Style.BackColor1.Color = Color.Transparent;
            lockOptionsPanel.Style.BackColor2.Alpha = (byte)0;
            lockOptionsPanel.Style.BackColor2.Color = Color.Transparent;
            lockOptionsPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            lockOptionsPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            lockOptionsPanel.Style.GradientAngle = 90;

            badPasswordLockErrorLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(badPasswordLockErrorLabel, "badPasswordLockErrorLabel");
            badPasswordLockErrorLabel.ForeColor = Color.Red;
            badPasswordLockErrorLabel.Name = "badPasswordLockErrorLabel";

            inactiveMinutesErrorLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(inactiveMinutesErrorLabel, "inactiveMinutesErrorLabel");
            inactiveMinutesErrorLabel.ForeColor = Color.Red;
            inactiveMinutesErrorLabel.Name = "inactiveMinutesErrorLabel";

            cancelButton.AccessibleRole = AccessibleRole.PushButton;
            cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(cancelButton, "cancelButton");
            cancelButton.Name = "cancelButton";
            cancelButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            cancelButton.Click += new EventHandler(OnCancelButtonClick);

            okButton.AccessibleRole = AccessibleRole.PushButton;
            okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(okButton, "okButton");
            okButton.Name = "okButton";
            okButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            okButton.Click += new EventHandler(OnOkButtonButtonClick);

            resetButton.AccessibleRole = AccessibleRole.PushButton;
            resetButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(resetButton, "resetButton");
            resetButton.Name = "resetButton";
            resetButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            resetButton.Click += new EventHandler(OnResetButtonClick);

            lockOptionsTitleLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(lockOptionsTitleLabel, "lockOptionsTitleLabel");
            lockOptionsTitleLabel.Name = "lockOptionsTitleLabel";

            lockoutMinutesIntegerInput.BackgroundStyle.Class = "DateTimeInputBackground";
            lockoutMinutesIntegerInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            lockoutMinutesIntegerInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            resources.ApplyResources(lockoutMinutesIntegerInput, "lockoutMinutesIntegerInput");
            lockoutMinutesIntegerInput.MaxValue = 999;
            lockoutMinutesIntegerInput.MinValue = 1;
            lockoutMinutesIntegerInput.Name = "lockoutMinutesIntegerInput";
            lockoutMinutesIntegerInput.Value = 1;
            lockoutMinutesIntegerInput.ValueChanged += new EventHandler(OnLockoutMinutesIntegerInputValueChanged);

            badPasswordAttemptsIntegerInput.BackgroundStyle.Class = "DateTimeInputBackground";
            badPasswordAttemptsIntegerInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            badPasswordAttemptsIntegerInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            resources.ApplyResources(badPasswordAttemptsIntegerInput, "badPasswordAttemptsIntegerInput");
            badPasswordAttemptsIntegerInput.MaxValue = 999;
            badPasswordAttemptsIntegerInput.MinValue = 1;
            badPasswordAttemptsIntegerInput.Name = "badPasswordAttemptsIntegerInput";
            badPasswordAttemptsIntegerInput.Value = 1;
            badPasswordAttemptsIntegerInput.ValueChanged += new EventHandler(OnBadPasswordAttemptsIntegerInputValueChanged);

            inactiveMinutesIntegerInput.BackgroundStyle.Class = "DateTimeInputBackground";
            inactiveMinutesIntegerInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            inactiveMinutesIntegerInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            resources.ApplyResources(inactiveMinutesIntegerInput, "inactiveMinutesIntegerInput");
            inactiveMinutesIntegerInput.MaxValue = 999;
            inactiveMinutesIntegerInput.MinValue = 1;
            inactiveMinutesIntegerInput.Name = "inactiveMinutesIntegerInput";
            inactiveMinutesIntegerInput.Value = 1;
            inactiveMinutesIntegerInput.ValueChanged += new EventHandler(OnInactiveMinutesIntegerInputValueChanged);

            minutesLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(minutesLabel, "minutesLabel");
            minutesLabel.Name = "minutesLabel";

            forLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(forLabel, "forLabel");
            forLabel.Name = "forLabel";
            forLabel.TextAlignment = StringAlignment.Far;

            passwordAttemptsLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(passwordAttemptsLabel, "passwordAttemptsLabel");
            passwordAttemptsLabel.Name = "passwordAttemptsLabel";

            andLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(andLabel, "andLabel");
            andLabel.Name = "andLabel";
            andLabel.TextAlignment = StringAlignment.Far;

            badPasswordLockCheckbox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(badPasswordLockCheckbox, "badPasswordLockCheckbox");
            badPasswordLockCheckbox.Name = "badPasswordLockCheckbox";
            badPasswordLockCheckbox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            badPasswordLockCheckbox.CheckedChanged += new EventHandler(OnBadPasswordLockCheckboxCheckedChanged);

            closeCheckbox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(closeCheckbox, "closeCheckbox");
            closeCheckbox.Name = "closeCheckbox";
            closeCheckbox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;

            inactiveMinutesLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(inactiveMinutesLabel, "inactiveMinutesLabel");
            inactiveMinutesLabel.Name = "inactiveMinutesLabel";

            inactivityLockCheckbox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(inactivityLockCheckbox, "inactivityLockCheckbox");
            inactivityLockCheckbox.Name = "inactivityLockCheckbox";
            inactivityLockCheckbox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            inactivityLockCheckbox.CheckedChanged += new EventHandler(OnInactivityLockCheckboxCheckedChanged);

            lockOptionsLabel.BackColor = Color.Transparent;
            lockOptionsLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(lockOptionsLabel, "lockOptionsLabel");
            lockOptionsLabel.Name = "lockOptionsLabel";

            resources.ApplyResources(updatingCloudPasswordPanel, "updatingCloudPasswordPanel");
            updatingCloudPasswordPanel.CanvasColor = SystemColors.Control;
            updatingCloudPasswordPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            updatingCloudPasswordPanel.Controls.Add(noButton);
            updatingCloudPasswordPanel.Controls.Add(yesButton);
            updatingCloudPasswordPanel.Controls.Add(changeCloudPasswordProgress);
            updatingCloudPasswordPanel.Controls.Add(cloudPasswordChangeLabel);
            updatingCloudPasswordPanel.DisabledBackColor = Color.Empty;
            updatingCloudPasswordPanel.Name = "updatingCloudPasswordPanel";
            updatingCloudPasswordPanel.Style.Alignment = StringAlignment.Center;
            updatingCloudPasswordPanel.Style.BackColor1.Alpha = (byte)0;
            updatingCloudPasswordPanel.Style.BackColor1.Color = Color.Transparent;
            updatingCloudPasswordPanel.Style.BackColor2.Alpha = (byte)0;
            updatingCloudPasswordPanel.Style.BackColor2.Color = Color.Transparent;
            updatingCloudPasswordPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            updatingCloudPasswordPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            updatingCloudPasswordPanel.Style.GradientAngle = 90;

            noButton.AccessibleRole = AccessibleRole.PushButton;
            noButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(noButton, "noButton");
            noButton.Name = "noButton";
            noButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            noButton.Click += new EventHandler(OnNoButtonClick);

            yesButton.AccessibleRole = AccessibleRole.PushButton;
            yesButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(yesButton, "yesButton");
            yesButton.Name = "yesButton";
            yesButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            yesButton.Click += new EventHandler(OnYesButtonClick);

            changeCloudPasswordProgress.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            changeCloudPasswordProgress.FocusCuesEnabled = false;
            resources.ApplyResources(changeCloudPasswordProgress, "changeCloudPasswordProgress");
            changeCloudPasswordProgress.Name = "changeCloudPasswordProgress";
            changeCloudPasswordProgress.Style = DevComponents.DotNetBar.eDotNetBarStyle.OfficeXP;

            cloudPasswordChangeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            cloudPasswordChangeLabel.ForeColor = SystemColors.ControlText;
            resources.ApplyResources(cloudPasswordChangeLabel, "cloudPasswordChangeLabel");
            cloudPasswordChangeLabel.Name = "cloudPasswordChangeLabel";
            cloudPasswordChangeLabel.TextLineAlignment = StringAlignment.Near;
            cloudPasswordChangeLabel.WordWrap = true;

            checkCloudPasswordWorker.DoWork += new DoWorkEventHandler(OnCheckCloudPasswordWorkerDoWork);
            checkCloudPasswordWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnCheckCloudPasswordWorkerCompleted);

            changeCloudPasswordWorker.DoWork += new DoWorkEventHandler(OnChangeCloudPasswordWorkerDoWork);
            changeCloudPasswordWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnChangeCloudPasswordWorkerCompleted);

            validatePasswordWorker.DoWork += new DoWorkEventHandler(OnValidatePasswordWorkerDoWork);
            validatePasswordWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnValidatePasswordWorkerCompleted);

            retrieveCloudPasswordWorker.DoWork += new DoWorkEventHandler(OnRetrieveCloudPasswordWorkerDoWork);
            retrieveCloudPasswordWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnRetrieveCloudPasswordWorkerCompleted);

            resources.ApplyResources(securityOptionsPanel, "securityOptionsPanel");
            securityOptionsPanel.CanvasColor = SystemColors.Control;
            securityOptionsPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            securityOptionsPanel.Controls.Add(managePasswordResetButton);
            securityOptionsPanel.Controls.Add(labelX4);
            securityOptionsPanel.Controls.Add(labelX1);
            securityOptionsPanel.Controls.Add(lockOptionsButton);
            securityOptionsPanel.Controls.Add(closeButton);
            securityOptionsPanel.Controls.Add(labelX7);
            securityOptionsPanel.Controls.Add(labelX15);
            securityOptionsPanel.DisabledBackColor = Color.Empty;
            securityOptionsPanel.Name = "securityOptionsPanel";
            securityOptionsPanel.Style.Alignment = StringAlignment.Center;
            securityOptionsPanel.Style.BackColor1.Alpha = (byte)0;
            securityOptionsPanel.Style.BackColor1.Color = Color.Transparent;
            securityOptionsPanel.Style.BackColor2.Alpha = (byte)0;
            securityOptionsPanel.Style.BackColor2.Color = Color.Transparent;
            securityOptionsPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            securityOptionsPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            securityOptionsPanel.Style.GradientAngle = 90;

            managePasswordResetButton.AccessibleRole = AccessibleRole.PushButton;
            managePasswordResetButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(managePasswordResetButton, "managePasswordResetButton");
            managePasswordResetButton.Name = "managePasswordResetButton";
            managePasswordResetButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            managePasswordResetButton.Click += new EventHandler(OnManagePasswordResetButtonButtonClick);

            labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(labelX4, "labelX4");
            labelX4.Name = "labelX4";

            labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(labelX1, "labelX1");
            labelX1.Name = "labelX1";

            lockOptionsButton.AccessibleRole = AccessibleRole.PushButton;
            lockOptionsButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(lockOptionsButton, "lockOptionsButton");
            lockOptionsButton.Name = "lockOptionsButton";
            lockOptionsButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            lockOptionsButton.Click += new EventHandler(OnSetLockOptionsButtonClick);

            closeButton.AccessibleRole = AccessibleRole.PushButton;
            closeButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(closeButton, "closeButton");
            closeButton.Name = "closeButton";
            closeButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            closeButton.Click += new EventHandler(OnCloseButtonClick);

            labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(labelX7, "labelX7");
            labelX7.Name = "labelX7";

            labelX15.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(labelX15, "labelX15");
            labelX15.Name = "labelX15";

            passwordResetLabel.BackColor = Color.Transparent;
            passwordResetLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(passwordResetLabel, "passwordResetLabel");
            passwordResetLabel.Name = "passwordResetLabel";

            resources.ApplyResources(resetWelcomePanel, "resetWelcomePanel");
            resetWelcomePanel.CanvasColor = SystemColors.Control;
            resetWelcomePanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            resetWelcomePanel.Controls.Add(labelX6);
            resetWelcomePanel.Controls.Add(welcomeCancelButton);
            resetWelcomePanel.Controls.Add(welcomeNextButton);
            resetWelcomePanel.Controls.Add(labelX11);
            resetWelcomePanel.DisabledBackColor = Color.Empty;
            resetWelcomePanel.Name = "resetWelcomePanel";
            resetWelcomePanel.Style.Alignment = StringAlignment.Center;
            resetWelcomePanel.Style.BackColor1.Alpha = (byte)0;
            resetWelcomePanel.Style.BackColor1.Color = Color.Transparent;
            resetWelcomePanel.Style.BackColor2.Alpha = (byte)0;
            resetWelcomePanel.Style.BackColor2.Color = Color.Transparent;
            resetWelcomePanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            resetWelcomePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            resetWelcomePanel.Style.GradientAngle = 90;

            labelX6.BackColor = Color.Transparent;
            labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(labelX6, "labelX6");
            labelX6.Name = "labelX6";
            labelX6.TextAlignment = StringAlignment.Center;

            welcomeCancelButton.AccessibleRole = AccessibleRole.PushButton;
            welcomeCancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(welcomeCancelButton, "welcomeCancelButton");
            welcomeCancelButton.Name = "welcomeCancelButton";
            welcomeCancelButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            welcomeCancelButton.Click += new EventHandler(OnResetExistingBackButtonClick);

            welcomeNextButton.AccessibleRole = AccessibleRole.PushButton;
            welcomeNextButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(welcomeNextButton, "welcomeNextButton");
            welcomeNextButton.Name = "welcomeNextButton";
            welcomeNextButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            welcomeNextButton.Click += new EventHandler(OnResetWelcomeNextButtonClick);

            labelX11.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(labelX11, "labelX11");
            labelX11.Name = "labelX11";
            labelX11.WordWrap = true;

            resources.ApplyResources(resetSafeLocationPanel, "resetSafeLocationPanel");
            resetSafeLocationPanel.CanvasColor = SystemColors.Control;
            resetSafeLocationPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            resetSafeLocationPanel.Controls.Add(safeLocationTextBox);
            resetSafeLocationPanel.Controls.Add(safeLocationBack);
            resetSafeLocationPanel.Controls.Add(labelX12);
            resetSafeLocationPanel.Controls.Add(labelX8);
            resetSafeLocationPanel.Controls.Add(safeLocationCancel);
            resetSafeLocationPanel.Controls.Add(safeLocationNext);
            resetSafeLocationPanel.Controls.Add(labelX10);
            resetSafeLocationPanel.DisabledBackColor = Color.Empty;
            resetSafeLocationPanel.Name = "resetSafeLocationPanel";
            resetSafeLocationPanel.Style.Alignment = StringAlignment.Center;
            resetSafeLocationPanel.Style.BackColor1.Alpha = (byte)0;
            resetSafeLocationPanel.Style.BackColor1.Color = Color.Transparent;
            resetSafeLocationPanel.Style.BackColor2.Alpha = (byte)0;
            resetSafeLocationPanel.Style.BackColor2.Color = Color.Transparent;
            resetSafeLocationPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            resetSafeLocationPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            resetSafeLocationPanel.Style.GradientAngle = 90;

            resources.ApplyResources(safeLocationTextBox, "safeLocationTextBox");
            safeLocationTextBox.Border.Class = "TextBoxBorder";
            safeLocationTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            safeLocationTextBox.Name = "safeLocationTextBox";
            safeLocationTextBox.PreventEnterBeep = true;

            safeLocationBack.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(safeLocationBack, "safeLocationBack");
            safeLocationBack.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            safeLocationBack.Name = "safeLocationBack";
            safeLocationBack.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            safeLocationBack.Click += new EventHandler(OnResetSafeLocationBackButtonClick);

            resources.ApplyResources(labelX12, "labelX12");
            labelX12.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX12.Name = "labelX12";

            resources.ApplyResources(labelX8, "labelX8");
            labelX8.BackColor = Color.Transparent;
            labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX8.Name = "labelX8";
            labelX8.TextAlignment = StringAlignment.Center;

            safeLocationCancel.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(safeLocationCancel, "safeLocationCancel");
            safeLocationCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            safeLocationCancel.Name = "safeLocationCancel";
            safeLocationCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            safeLocationCancel.Click += new EventHandler(OnResetExistingBackButtonClick);

            safeLocationNext.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(safeLocationNext, "safeLocationNext");
            safeLocationNext.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            safeLocationNext.Name = "safeLocationNext";
            safeLocationNext.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            safeLocationNext.Click += new EventHandler(OnResetSafeLocationNextButtonClick);

            resources.ApplyResources(labelX10, "labelX10");
            labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX10.Name = "labelX10";
            labelX10.WordWrap = true;

            resources.ApplyResources(resetChooseCategoryPanel, "resetChooseCategoryPanel");
            resetChooseCategoryPanel.CanvasColor = SystemColors.Control;
            resetChooseCategoryPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            resetChooseCategoryPanel.Controls.Add(categoryTree);
            resetChooseCategoryPanel.Controls.Add(chooseCategoryBack);
            resetChooseCategoryPanel.Controls.Add(labelX14);
            resetChooseCategoryPanel.Controls.Add(chooseCategoryCancel);
            resetChooseCategoryPanel.Controls.Add(chooseCategoryNext);
            resetChooseCategoryPanel.Controls.Add(labelX16);
            resetChooseCategoryPanel.DisabledBackColor = Color.Empty;
            resetChooseCategoryPanel.Name = "resetChooseCategoryPanel";
            resetChooseCategoryPanel.Style.Alignment = StringAlignment.Center;
            resetChooseCategoryPanel.Style.BackColor1.Alpha = (byte)0;
            resetChooseCategoryPanel.Style.BackColor1.Color = Color.Transparent;
            resetChooseCategoryPanel.Style.BackColor2.Alpha = (byte)0;
            resetChooseCategoryPanel.Style.BackColor2.Color = Color.Transparent;
            resetChooseCategoryPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            resetChooseCategoryPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            resetChooseCategoryPanel.Style.GradientAngle = 90;

            categoryTree.AccessibleRole = AccessibleRole.Outline;
            categoryTree.BackColor = SystemColors.Window;
            categoryTree.BackgroundStyle.Class = "TreeBorderKey";
            categoryTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            categoryTree.ExpandBorderColor = Color.Black;
            categoryTree.ExpandButtonType = DevComponents.AdvTree.eExpandButtonType.Triangle;
            categoryTree.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(categoryTree, "categoryTree");
            categoryTree.Name = "categoryTree";
            categoryTree.NodesConnector = nodeConnector1;
            categoryTree.NodeStyle = elementStyle1;
            categoryTree.PathSeparator = ";";
            categoryTree.Styles.Add(elementStyle1);
            categoryTree.BeforeExpand += new DevComponents.AdvTree.AdvTreeNodeCancelEventHandler(OnCategoryTreeBeforeExpand);

            nodeConnector1.LineColor = SystemColors.ControlText;
            elementStyle1.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            elementStyle1.Name = "elementStyle1";
            elementStyle1.TextColor = SystemColors.ControlText;

            chooseCategoryBack.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(chooseCategoryBack, "chooseCategoryBack");
            chooseCategoryBack.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            chooseCategoryBack.Name = "chooseCategoryBack";
            chooseCategoryBack.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            chooseCategoryBack.Click += new EventHandler(OnChooseCategoryBackButtonClick);

            resources.ApplyResources(labelX14, "labelX14");
            labelX14.BackColor = Color.Transparent;
            labelX14.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX14.Name = "labelX14";
            labelX14.TextAlignment = StringAlignment.Center;

            chooseCategoryCancel.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(chooseCategoryCancel, "chooseCategoryCancel");
            chooseCategoryCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            chooseCategoryCancel.Name = "chooseCategoryCancel";
            chooseCategoryCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            chooseCategoryCancel.Click += new EventHandler(OnResetExistingBackButtonClick);

            chooseCategoryNext.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(chooseCategoryNext, "chooseCategoryNext");
            chooseCategoryNext.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            chooseCategoryNext.Name = "chooseCategoryNext";
            chooseCategoryNext.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            chooseCategoryNext.Click += new EventHandler(OnChooseCategoryNextButtonClick);

            resources.ApplyResources(labelX16, "labelX16");
            labelX16.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX16.Name = "labelX16";
            labelX16.WordWrap = true;

            resources.ApplyResources(resetCreateCardPanel, "resetCreateCardPanel");
            resetCreateCardPanel.CanvasColor = SystemColors.Control;
            resetCreateCardPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            resetCreateCardPanel.Controls.Add(createCardBack);
            resetCreateCardPanel.Controls.Add(labelX13);
            resetCreateCardPanel.Controls.Add(createCardCancel);
            resetCreateCardPanel.Controls.Add(createCardNext);
            resetCreateCardPanel.Controls.Add(labelX17);
            resetCreateCardPanel.DisabledBackColor = Color.Empty;
            resetCreateCardPanel.Name = "resetCreateCardPanel";
            resetCreateCardPanel.Style.Alignment = StringAlignment.Center;
            resetCreateCardPanel.Style.BackColor1.Alpha = (byte)0;
            resetCreateCardPanel.Style.BackColor1.Color = Color.Transparent;
            resetCreateCardPanel.Style.BackColor2.Alpha = (byte)0;
            resetCreateCardPanel.Style.BackColor2.Color = Color.Transparent;
            resetCreateCardPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            resetCreateCardPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            resetCreateCardPanel.Style.GradientAngle = 90;

            createCardBack.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(createCardBack, "createCardBack");
            createCardBack.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            createCardBack.Name = "createCardBack";
            createCardBack.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            createCardBack.Click += new EventHandler(OnCreateCardBackButtonClick);

            resources.ApplyResources(labelX13, "labelX13");
            labelX13.BackColor = Color.Transparent;
            labelX13.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX13.Name = "labelX13";
            labelX13.TextAlignment = StringAlignment.Center;

            createCardCancel.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(createCardCancel, "createCardCancel");
            createCardCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            createCardCancel.Name = "createCardCancel";
            createCardCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            createCardCancel.Click += new EventHandler(OnResetExistingBackButtonClick);

            createCardNext.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(createCardNext, "createCardNext");
            createCardNext.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            createCardNext.Name = "createCardNext";
            createCardNext.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            createCardNext.Click += new EventHandler(OnCreateCardNextButtonClick);

            resources.ApplyResources(labelX17, "labelX17");
            labelX17.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX17.Name = "labelX17";
            labelX17.WordWrap = true;

            resources.ApplyResources(resetCardCreatedPanel, "resetCardCreatedPanel");
            resetCardCreatedPanel.CanvasColor = SystemColors.Control;
            resetCardCreatedPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            resetCardCreatedPanel.Controls.Add(noPrinterButton);
            resetCardCreatedPanel.Controls.Add(printCardButton);
            resetCardCreatedPanel.Controls.Add(cardCreatedBack);
            resetCardCreatedPanel.Controls.Add(labelX18);
            resetCardCreatedPanel.Controls.Add(cardCreatedCancel);
            resetCardCreatedPanel.Controls.Add(cardCreatedNext);
            resetCardCreatedPanel.Controls.Add(labelX19);
            resetCardCreatedPanel.DisabledBackColor = Color.Empty;
            resetCardCreatedPanel.Name = "resetCardCreatedPanel";
            resetCardCreatedPanel.Style.Alignment = StringAlignment.Center;
            resetCardCreatedPanel.Style.BackColor1.Alpha = (byte)0;
            resetCardCreatedPanel.Style.BackColor1.Color = Color.Transparent;
            resetCardCreatedPanel.Style.BackColor2.Alpha = (byte)0;
            resetCardCreatedPanel.Style.BackColor2.Color = Color.Transparent;
            resetCardCreatedPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            resetCardCreatedPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            resetCardCreatedPanel.Style.GradientAngle = 90;

            noPrinterButton.AccessibleRole = AccessibleRole.PushButton;
            noPrinterButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(noPrinterButton, "noPrinterButton");
            noPrinterButton.Name = "noPrinterButton";
            noPrinterButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            noPrinterButton.Click += new EventHandler(OnNoPrinterButtonClick);

            printCardButton.AccessibleRole = AccessibleRole.PushButton;
            printCardButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(printCardButton, "printCardButton");
            printCardButton.Name = "printCardButton";
            printCardButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            printCardButton.Click += new EventHandler(OnPrintCardButtonClick);

            cardCreatedBack.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(cardCreatedBack, "cardCreatedBack");
            cardCreatedBack.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            cardCreatedBack.Name = "cardCreatedBack";
            cardCreatedBack.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            cardCreatedBack.Click += new EventHandler(OnCardCreatedBackButtonClick);

            resources.ApplyResources(labelX18, "labelX18");
            labelX18.BackColor = Color.Transparent;
            labelX18.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX18.Name = "labelX18";
            labelX18.TextAlignment = StringAlignment.Center;

            cardCreatedCancel.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(cardCreatedCancel, "cardCreatedCancel");
            cardCreatedCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            cardCreatedCancel.Name = "cardCreatedCancel";
            cardCreatedCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            cardCreatedCancel.Click += new EventHandler(OnResetExistingBackButtonClick);

            cardCreatedNext.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(cardCreatedNext, "cardCreatedNext");
            cardCreatedNext.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            cardCreatedNext.Name = "cardCreatedNext";
            cardCreatedNext.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            cardCreatedNext.Click += new EventHandler(OnCardCreatedNextButtonClick);

            resources.ApplyResources(labelX19, "labelX19");
            labelX19.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX19.Name = "labelX19";
            labelX19.WordWrap = true;

            resources.ApplyResources(resetNoPrinterPanel, "resetNoPrinterPanel");
            resetNoPrinterPanel.CanvasColor = SystemColors.Control;
            resetNoPrinterPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            resetNoPrinterPanel.Controls.Add(key4Label);
            resetNoPrinterPanel.Controls.Add(key3Label);
            resetNoPrinterPanel.Controls.Add(key2Label);
            resetNoPrinterPanel.Controls.Add(key1Label);
            resetNoPrinterPanel.Controls.Add(IWroteItDownButton);
            resetNoPrinterPanel.Controls.Add(noPrinterBack);
            resetNoPrinterPanel.Controls.Add(labelX20);
            resetNoPrinterPanel.Controls.Add(noPrinterCancel);
            resetNoPrinterPanel.Controls.Add(noPrinterNext);
            resetNoPrinterPanel.Controls.Add(labelX21);
            resetNoPrinterPanel.DisabledBackColor = Color.Empty;
            resetNoPrinterPanel.Name = "resetNoPrinterPanel";
            resetNoPrinterPanel.Style.Alignment = StringAlignment.Center;
            resetNoPrinterPanel.Style.BackColor1.Alpha = (byte)0;
            resetNoPrinterPanel.Style.BackColor1.Color = Color.Transparent;
            resetNoPrinterPanel.Style.BackColor2.Alpha = (byte)0;
            resetNoPrinterPanel.Style.BackColor2.Color = Color.Transparent;
            resetNoPrinterPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            resetNoPrinterPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            resetNoPrinterPanel.Style.GradientAngle = 90;

            key4Label.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(key4Label, "key4Label");
            key4Label.Name = "key4Label";
            key4Label.TextAlignment = StringAlignment.Center;

            key3Label.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(key3Label, "key3Label");
            key3Label.Name = "key3Label";
            key3Label.TextAlignment = StringAlignment.Center;

            key2Label.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(key2Label, "key2Label");
            key2Label.Name = "key2Label";
            key2Label.TextAlignment = StringAlignment.Center;

            key1Label.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(key1Label, "key1Label");
            key1Label.Name = "key1Label";
            key1Label.TextAlignment = StringAlignment.Center;

            IWroteItDownButton.AccessibleRole = AccessibleRole.PushButton;
            IWroteItDownButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(IWroteItDownButton, "IWroteItDownButton");
            IWroteItDownButton.Name = "IWroteItDownButton";
            IWroteItDownButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            IWroteItDownButton.Click += new EventHandler(OnIWroteItDownButtonClick);

            noPrinterBack.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(noPrinterBack, "noPrinterBack");
            noPrinterBack.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            noPrinterBack.Name = "noPrinterBack";
            noPrinterBack.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            noPrinterBack.Click += new EventHandler(OnNoPrinterBackButtonClick);

            resources.ApplyResources(labelX20, "labelX20");
            labelX20.BackColor = Color.Transparent;
            labelX20.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX20.Name = "labelX20";
            labelX20.TextAlignment = StringAlignment.Center;

            noPrinterCancel.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(noPrinterCancel, "noPrinterCancel");
            noPrinterCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            noPrinterCancel.Name = "noPrinterCancel";
            noPrinterCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            noPrinterCancel.Click += new EventHandler(OnResetExistingBackButtonClick);

            noPrinterNext.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(noPrinterNext, "noPrinterNext");
            noPrinterNext.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            noPrinterNext.Name = "noPrinterNext";
            noPrinterNext.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            noPrinterNext.Click += new EventHandler(OnIWroteItDownButtonClick);

            resources.ApplyResources(labelX21, "labelX21");
            labelX21.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX21.Name = "labelX21";
            labelX21.WordWrap = true;

            resources.ApplyResources(resetSetupCompletePanel, "resetSetupCompletePanel");
            resetSetupCompletePanel.CanvasColor = SystemColors.Control;
            resetSetupCompletePanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            resetSetupCompletePanel.Controls.Add(showSafeLocationLabel);
            resetSetupCompletePanel.Controls.Add(setupCompleteBack);
            resetSetupCompletePanel.Controls.Add(labelX26);
            resetSetupCompletePanel.Controls.Add(setupCompleteCancel);
            resetSetupCompletePanel.Controls.Add(setupCompleteNext);
            resetSetupCompletePanel.Controls.Add(labelX27);
            resetSetupCompletePanel.DisabledBackColor = Color.Empty;
            resetSetupCompletePanel.Name = "resetSetupCompletePanel";
            resetSetupCompletePanel.Style.Alignment = StringAlignment.Center;
            resetSetupCompletePanel.Style.BackColor1.Alpha = (byte)0;
            resetSetupCompletePanel.Style.BackColor1.Color = Color.Transparent;
            resetSetupCompletePanel.Style.BackColor2.Alpha = (byte)0;
            resetSetupCompletePanel.Style.BackColor2.Color = Color.Transparent;
            resetSetupCompletePanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            resetSetupCompletePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            resetSetupCompletePanel.Style.GradientAngle = 90;

            showSafeLocationLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(showSafeLocationLabel, "showSafeLocationLabel");
            showSafeLocationLabel.Name = "showSafeLocationLabel";
            showSafeLocationLabel.TextAlignment = StringAlignment.Center;
            showSafeLocationLabel.TextLineAlignment = StringAlignment.Near;

            setupCompleteBack.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(setupCompleteBack, "setupCompleteBack");
            setupCompleteBack.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            setupCompleteBack.Name = "setupCompleteBack";
            setupCompleteBack.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            setupCompleteBack.Click += new EventHandler(OnSetupCompleteBackButtonClick);

            resources.ApplyResources(labelX26, "labelX26");
            labelX26.BackColor = Color.Transparent;
            labelX26.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX26.Name = "labelX26";
            labelX26.TextAlignment = StringAlignment.Center;

            setupCompleteCancel.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(setupCompleteCancel, "setupCompleteCancel");
            setupCompleteCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            setupCompleteCancel.Name = "setupCompleteCancel";
            setupCompleteCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            setupCompleteCancel.Click += new EventHandler(OnResetExistingBackButtonClick);

            setupCompleteNext.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(setupCompleteNext, "setupCompleteNext");
            setupCompleteNext.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            setupCompleteNext.Name = "setupCompleteNext";
            setupCompleteNext.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            setupCompleteNext.Click += new EventHandler(OnResetExistingBackButtonClick);

            resources.ApplyResources(labelX27, "labelX27");
            labelX27.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX27.Name = "labelX27";
            labelX27.WordWrap = true;

            resources.ApplyResources(resetExistingCardPanel, "resetExistingCardPanel");
            resetExistingCardPanel.CanvasColor = SystemColors.Control;
            resetExistingCardPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            resetExistingCardPanel.Controls.Add(deleteCardButton);
            resetExistingCardPanel.Controls.Add(viewCardButton);
            resetExistingCardPanel.Controls.Add(noPrinterButton2);
            resetExistingCardPanel.Controls.Add(printCardButton2);
            resetExistingCardPanel.Controls.Add(editSafeLocationButton);
            resetExistingCardPanel.Controls.Add(labelX23);
            resetExistingCardPanel.Controls.Add(buttonX2);
            resetExistingCardPanel.Controls.Add(labelX24);
            resetExistingCardPanel.DisabledBackColor = Color.Empty;
            resetExistingCardPanel.Name = "resetExistingCardPanel";
            resetExistingCardPanel.Style.Alignment = StringAlignment.Center;
            resetExistingCardPanel.Style.BackColor1.Alpha = (byte)0;
            resetExistingCardPanel.Style.BackColor1.Color = Color.Transparent;
            resetExistingCardPanel.Style.BackColor2.Alpha = (byte)0;
            resetExistingCardPanel.Style.BackColor2.Color = Color.Transparent;
            resetExistingCardPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            resetExistingCardPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            resetExistingCardPanel.Style.GradientAngle = 90;

            deleteCardButton.AccessibleRole = AccessibleRole.PushButton;
            deleteCardButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(deleteCardButton, "deleteCardButton");
            deleteCardButton.Name = "deleteCardButton";
            deleteCardButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            deleteCardButton.Click += new EventHandler(OnDeleteCardButtonButtonClick);

            viewCardButton.AccessibleRole = AccessibleRole.PushButton;
            viewCardButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(viewCardButton, "viewCardButton");
            viewCardButton.Name = "viewCardButton";
            viewCardButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            viewCardButton.Click += new EventHandler(OnViewCardButtonClick);

            noPrinterButton2.AccessibleRole = AccessibleRole.PushButton;
            noPrinterButton2.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(noPrinterButton2, "noPrinterButton2");
            noPrinterButton2.Name = "noPrinterButton2";
            noPrinterButton2.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            noPrinterButton2.Click += new EventHandler(OnNoPrinterButton2Click);

            printCardButton2.AccessibleRole = AccessibleRole.PushButton;
            printCardButton2.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(printCardButton2, "printCardButton2");
            printCardButton2.Name = "printCardButton2";
            printCardButton2.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            printCardButton2.Click += new EventHandler(OnPrintCardButton2Click);

            editSafeLocationButton.AccessibleRole = AccessibleRole.PushButton;
            editSafeLocationButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            resources.ApplyResources(editSafeLocationButton, "editSafeLocationButton");
            editSafeLocationButton.Name = "editSafeLocationButton";
            editSafeLocationButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            editSafeLocationButton.Click += new EventHandler(OnEditSafeLocationButtonClick);

            resources.ApplyResources(labelX23, "labelX23");
            labelX23.BackColor = Color.Transparent;
            labelX23.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX23.Name = "labelX23";
            labelX23.TextAlignment = StringAlignment.Center;

            buttonX2.AccessibleRole = AccessibleRole.PushButton;
            resources.ApplyResources(buttonX2, "buttonX2");
            buttonX2.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            buttonX2.Name = "buttonX2";
            buttonX2.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            buttonX2.Click += new EventHandler(OnResetExistingBackButtonClick);

            resources.ApplyResources(labelX24, "labelX24");
            labelX24.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX24.Name = "labelX24";
            labelX24.WordWrap = true;

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(212, 228, 234);
            BackgroundImage = eWallet.Properties.Resources.BlueBackgroundLarge;
            ControlBox = false;
            Controls.Add(enterCurrentPasswordPanel);
            Controls.Add(securityOptionsPanel);
            Controls.Add(hasPasswordPanel);
            Controls.Add(resetWelcomePanel);
            Controls.Add(resetSafeLocationPanel);
            Controls.Add(resetChooseCategoryPanel);
            Controls.Add(resetExistingCardPanel);
            Controls.Add(resetCardCreatedPanel);
            Controls.Add(resetSetupCompletePanel);
            Controls.Add(resetNoPrinterPanel);
            Controls.Add(resetCreateCardPanel);
            Controls.Add(updatingCloudPasswordPanel);
            Controls.Add(lockOptionsPanel);
            Controls.Add(hasNoPasswordPanel);
            Controls.Add(walletPasswordLabel);
            Controls.Add(enterNewPasswordPanel);
            Controls.Add(lockOptionsLabel);
            Controls.Add(passwordResetLabel);
            DoubleBuffered = true;
            EnableGlass = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SecurityManagerForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += new EventHandler(SecurityManagerForm_Load);
            hasNoPasswordPanel.ResumeLayout(false);
            hasPasswordPanel.ResumeLayout(false);
            enterCurrentPasswordPanel.ResumeLayout(false);
            enterCurrentPasswordPanel.PerformLayout();
            enterNewPasswordPanel.ResumeLayout(false);
            lockOptionsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)lockoutMinutesIntegerInput).EndInit();
            ((System.ComponentModel.ISupportInitialize)badPasswordAttemptsIntegerInput).EndInit();
            ((System.ComponentModel.ISupportInitialize)inactiveMinutesIntegerInput).EndInit();
            updatingCloudPasswordPanel.ResumeLayout(false);
            securityOptionsPanel.ResumeLayout(false);
            resetWelcomePanel.ResumeLayout(false);
            resetSafeLocationPanel.ResumeLayout(false);
            resetChooseCategoryPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)categoryTree).EndInit();
            resetCreateCardPanel.ResumeLayout(false);
            resetCardCreatedPanel.ResumeLayout(false);
            resetNoPrinterPanel.ResumeLayout(false);
            resetSetupCompletePanel.ResumeLayout(false);
            resetExistingCardPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Which path the reset wizard is on; the Back buttons shared by both paths branch on it.
        /// </summary>
        private enum ResetCardKind
        {
            createCard,
            deleteAndViewCard
        }

        /// <summary>
        /// Outcome of comparing the cloud copy with the old and new passwords.
        /// </summary>
        private enum PasswordCheckResult
        {
            CurrentPasswordMatchesCloud,
            NewPasswordMatchesCloud,
            NewPasswordDoesNotMatchCloud,
            Error
        }

        /// <summary>
        /// Fixed snapshot of a password change, handed to a background worker so the worker thread
        /// reads no controls or form fields.
        /// </summary>
        private class PasswordChangeRequest
        {
            private bool localWalletHasNoPassword;
            private string currentPassword;
            private bool removePassword;
            private string newPassword;
            private string newPasswordHint;
            private CloudWalletInterface cloudWallet;

            public PasswordChangeRequest(bool localWalletHasNoPassword, string currentPassword, bool removePassword, string newPassword, string newPasswordHint, CloudWalletInterface cloudWallet)
            {
                this.localWalletHasNoPassword = localWalletHasNoPassword;
                this.currentPassword = currentPassword;
                this.removePassword = removePassword;
                this.newPassword = newPassword;
                this.newPasswordHint = newPasswordHint;
                this.cloudWallet = cloudWallet;
            }

            public bool LocalWalletHasNoPassword
            {
                get { return this.localWalletHasNoPassword; }
            }

            public string CurrentPassword
            {
                get { return this.currentPassword; }
            }

            public bool RemovePassword
            {
                get { return this.removePassword; }
            }

            public string NewPassword
            {
                get { return this.newPassword; }
            }

            public string NewPasswordHint
            {
                get { return this.newPasswordHint; }
            }

            public CloudWalletInterface CloudWallet
            {
                get { return this.cloudWallet; }
            }
        }

        /// <summary>
        /// Ties a panel to an optional title label and optional show and hide actions. Show makes
        /// the panel visible and brings it to the front, runs the show action, then raises the
        /// title; Hide sends everything back and runs the hide action.
        /// </summary>
        private class PanelState
        {
            private PanelEx panel;
            private StateAction showAction;
            private StateAction hideAction;
            private LabelX titleLabel;

            public PanelState(PanelEx panel, LabelX titleLabel, StateAction showAction, StateAction hideAction = null)
            {
                this.panel = panel;
                this.titleLabel = titleLabel;
                // Adding a null delegate leaves the field null, so the null checks in Show and
                // Hide skip a missing action.
                this.showAction += showAction;
                this.hideAction += hideAction;
            }

            public void Show()
            {
                this.panel.Visible = true;
                this.panel.BringToFront();
                if (this.showAction != null)
                    this.showAction();
                // The title is raised after the show action, so a panel shown by that action, such
                // as the shared options panel, cannot cover it.
                if (this.titleLabel != null)
                {
                    this.titleLabel.Visible = true;
                    this.titleLabel.BringToFront();
                }
            }

            public void Hide()
            {
                this.panel.Visible = false;
                this.panel.SendToBack();
                if (this.hideAction != null)
                    this.hideAction();
                if (this.titleLabel != null)
                {
                    this.titleLabel.Visible = false;
                    this.titleLabel.SendToBack();
                }
            }

            public delegate void StateAction();
        }

        /// <summary>
        /// Tells the host callback what to do with the card id it receives.
        /// </summary>
        public enum ResetCardAction
        {
            actionNone,
            actionCreatedCard,
            actionViewCard,
            actionDeletedCard,
            actionPrintCard
        }
    }
}
