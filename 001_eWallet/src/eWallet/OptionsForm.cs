/*
 * The program's options: tooltips, the gloss on cards, AutoPass for web links, clearing the
 * clipboard on exit, large touch areas in the wallet tree and the automatic backup, all kept in
 * the user settings; and, for an open writable wallet, whether hidden field values show on its
 * cards, kept in the wallet. Sync options opens the sync options dialog. OK saves and commits
 * what changed; Cancel keeps everything. Afterwards the caller reads RefreshStandardCard and
 * RefreshFlexViewCard to redraw the card shown when a change alters how cards look.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DBWalletDotNet;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Persistence;
using Settings = eWallet.Properties.Settings;

namespace eWallet
{
    public class OptionsForm : Office2007Form
    {
        private Wallet wallet;
        private bool refreshStandardCard;
        private bool refreshFlexViewCard;
        private CheckBoxX checkBoxTooltips;
        private CheckBoxX checkBoxGloss;
        private CheckBoxX checkBoxAutoPass;
        private CheckBoxX checkBoxClearClipboard;
        private CheckBoxX checkBoxBigTouchArea;
        private CheckBoxX checkBoxAutoBackup;
        private CheckBoxX checkBoxShowHiddenFields;
        private ButtonX buttonSyncOptions;
        private ButtonX buttonOK;
        private ButtonX buttonCancel;

        /// <summary>
        /// Each box shows the opposite of its stored Disable flag, so a checked box means the
        /// feature is on; only the large touch area setting is stored as is.
        /// </summary>
        public OptionsForm(Wallet wallet)
        {
            this.wallet = wallet;
            InitializeComponent();
            Settings settings = Settings.Default;
            checkBoxTooltips.Checked = !settings.DisableTooltips;
            checkBoxGloss.Checked = !settings.DisableGlossEffect;
            checkBoxAutoPass.Checked = !settings.DisableAutoPass;
            checkBoxClearClipboard.Checked = !settings.DisableClipboardClearOnClose;
            checkBoxBigTouchArea.Checked = settings.UseBigTouchAreaForList;
            checkBoxAutoBackup.Checked = !settings.DisableAutoBackup;
            // With no wallet, a closed one or a read-only one, the box is greyed and unchecked;
            // the && short-circuits, so wallet.Cards is never read in that case.
            checkBoxShowHiddenFields.Enabled = IsWalletWritable;
            checkBoxShowHiddenFields.Checked = IsWalletWritable && wallet.Cards.HiddenFields == ShowHide.Show;
        }

        /// <summary>
        /// True when a change alters how cards of the standard view look.
        /// </summary>
        public bool RefreshStandardCard
        {
            get { return refreshStandardCard; }
        }

        /// <summary>
        /// True when a change alters how cards of the flex view look.
        /// </summary>
        public bool RefreshFlexViewCard
        {
            get { return refreshFlexViewCard; }
        }

        private bool IsWalletWritable
        {
            // The null test comes first because the form may be opened with no wallet at all.
            get { return wallet != null && wallet.IsOpen && !wallet.IsReadOnly; }
        }

        private void buttonSyncOptions_Click(object sender, EventArgs e)
        {
            // The sync options dialog is shown modally, and its result is not read here.
            using (SyncOptionsForm syncOptions = new SyncOptionsForm())
                syncOptions.ShowDialog(this);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            Settings settings = Settings.Default;
            refreshStandardCard = settings.DisableGlossEffect == checkBoxGloss.Checked;
            settings.DisableTooltips = !checkBoxTooltips.Checked;
            settings.DisableGlossEffect = !checkBoxGloss.Checked;
            settings.DisableAutoPass = !checkBoxAutoPass.Checked;
            settings.DisableClipboardClearOnClose = !checkBoxClearClipboard.Checked;
            settings.UseBigTouchAreaForList = checkBoxBigTouchArea.Checked;
            settings.DisableAutoBackup = !checkBoxAutoBackup.Checked;
            // The user settings are saved before the wallet is touched, so a failed wallet commit
            // below does not undo them.
            settings.SaveSettingsSafely();

            // The wallet is written and committed only when the box differs from the wallet's
            // current state; an unchanged box costs no commit.
            if (IsWalletWritable && (wallet.Cards.HiddenFields == ShowHide.Show) != checkBoxShowHiddenFields.Checked)
            {
                try
                {
                    wallet.Cards.HiddenFields = checkBoxShowHiddenFields.Checked ? ShowHide.Show : ShowHide.Hide;
                    wallet.Commit();
                    // Both views are redrawn only after the commit succeeds.
                    refreshStandardCard = true;
                    refreshFlexViewCard = true;
                }
                catch (DBWalletException)
                {
                    // Rollback drops the HiddenFields change. DialogResult is left as OK, so the
                    // form still closes after the error message.
                    wallet.Rollback();
                    Dialogs.ErrorDialogs.ShowCommitError(Properties.Resources.ErrorCommitCaption, "The option for hidden fields could not be saved in the wallet.");
                }
            }
        }

        /// <summary>
        /// The seven boxes are stacked 26 px apart from y = 12, so the last starts at 168 and ends
        /// at 190, above the buttons at 206.
        /// </summary>
        private void InitializeComponent()
        {
            checkBoxTooltips = new CheckBoxX { Name = "checkBoxTooltips", Text = "Show tooltips" };
            checkBoxGloss = new CheckBoxX { Name = "checkBoxGloss", Text = "Draw cards with a gloss" };
            checkBoxAutoPass = new CheckBoxX { Name = "checkBoxAutoPass", Text = "Sign in to web sites with AutoPass when a web link is opened" };
            checkBoxClearClipboard = new CheckBoxX { Name = "checkBoxClearClipboard", Text = "Clear the clipboard when the program closes" };
            checkBoxBigTouchArea = new CheckBoxX { Name = "checkBoxBigTouchArea", Text = "Open items in the wallet tree with a single click" };
            checkBoxAutoBackup = new CheckBoxX { Name = "checkBoxAutoBackup", Text = "Back up the wallet when it closes" };
            checkBoxShowHiddenFields = new CheckBoxX { Name = "checkBoxShowHiddenFields", Text = "Show the values of hidden fields on this wallet's cards" };
            CheckBoxX[] boxes = { checkBoxTooltips, checkBoxGloss, checkBoxAutoPass, checkBoxClearClipboard, checkBoxBigTouchArea, checkBoxAutoBackup, checkBoxShowHiddenFields };
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].Location = new Point(12, 12 + i * 26);
                boxes[i].Size = new Size(396, 22);
            }
            buttonSyncOptions = new ButtonX { Name = "buttonSyncOptions", Text = "Sync Options...", Location = new Point(12, 206), Size = new Size(110, 24) };
            buttonOK = new ButtonX { Name = "buttonOK", Text = "OK", Location = new Point(252, 206), Size = new Size(75, 24), DialogResult = DialogResult.OK };
            buttonCancel = new ButtonX { Name = "buttonCancel", Text = "Cancel", Location = new Point(333, 206), Size = new Size(75, 24), DialogResult = DialogResult.Cancel };
            buttonSyncOptions.Click += new EventHandler(buttonSyncOptions_Click);
            buttonOK.Click += new EventHandler(buttonOK_Click);

            Controls.AddRange(boxes);
            Controls.AddRange(new Control[] { buttonSyncOptions, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(420, 242);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "OptionsForm";
            Text = "Options";
        }
    }
}
