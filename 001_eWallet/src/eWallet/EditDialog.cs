/*
 * Lets the user pick one of four sync directions for a wallet-target link and reports the choice
 * through SyncDirection. The public constructor stores the link. On Load the dialog puts the
 * target's name into each option label, shows an icon that matches the target's type, and checks
 * the option that matches the link's current direction. SyncDirection reads the radio buttons back
 * at the moment it is called. Subclasses can move the OK and Cancel buttons through the protected
 * position helpers and can hook buttonOk_Click.
 */
using System;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using SyncDotNet;
using System.Drawing;
using System.Globalization;

namespace eWallet
{
    public partial class EditDialog : Office2007Form
    {
        /// <summary>
        /// Leaves walletTargetLink null, so Load only applies the tooltip setting and returns; no
        /// option gets checked, and SyncDirection then reports NoSync.
        /// </summary>
        protected EditDialog()
        {
            InitializeComponent();
        }

        public EditDialog(WalletTargetLink walletTargetLink)
        {
            InitializeComponent();
            this.walletTargetLink = walletTargetLink;
        }

        protected WalletTargetLink WalletTargetLink
        {
            get
            {
                return this.walletTargetLink;
            }
        }

        /// <summary>
        /// Tests the boxes in a fixed order (bidirectional, local overwrites target, target
        /// overwrites local), and the first checked one wins; NoSync is returned both when that box
        /// is checked and when none is checked.
        /// </summary>
        public SyncDotNet.Direction SyncDirection
        {
            get
            {
                if (this.checkBoxSyncBidirectional.Checked)
                {
                    return SyncDotNet.Direction.Bidirectional;
                }
                else if (this.checkBoxLocalOverwritesTarget.Checked)
                {
                    return SyncDotNet.Direction.FromLocalOverwritesTarget;
                }
                else if (this.checkBoxTargetOverwritesLocal.Checked)
                {
                    return SyncDotNet.Direction.FromTargetOverwritesLocal;
                }
                else
                {
                    return SyncDotNet.Direction.NoSync;
                }
            }
        }

        /// <summary>
        /// Keeps each button's X and sets its Y to the form height minus the button height minus
        /// 36; for example, a 300-pixel-high form with a 23-pixel button gives Y = 241.
        /// </summary>
        protected void PositionOkCancelButtons()
        {
            // Set the Y position
            this.buttonOk.Location = new Point(this.buttonOk.Location.X, this.Size.Height - this.buttonOk.Size.Height - 36);
            this.buttonCancel.Location = new Point(this.buttonCancel.Location.X, this.Size.Height - this.buttonCancel.Size.Height - 36);
        }

        protected Point OkButtonLocation
        {
            get
            {
                return this.buttonOk.Location;
            }

            set
            {
                this.buttonOk.Location = value;
            }
        }

        protected Point CancelButtonLocation
        {
            get
            {
                return this.buttonCancel.Location;
            }

            set
            {
                this.buttonCancel.Location = value;
            }
        }

        protected Size OkButtonSize
        {
            get
            {
                return this.buttonOk.Size;
            }
        }

        protected Size CancelButtonSize
        {
            get
            {
                return this.buttonCancel.Size;
            }
        }
        private void EditDialog_Load(object sender, EventArgs e)
        {
            // The tooltip setting is applied before the null check, so it takes effect even when
            // no link was given.
            this.superTooltip1.Enabled = !eWallet.Properties.Settings.Default.DisableTooltips;

            if (this.walletTargetLink == null)
            {
                return;
            }

            // Each option label from the resources serves as a format string with the target's
            // name as its only argument, so editing a label's braces changes where the name
            // appears, or whether it appears at all.
            string targetName = this.walletTargetLink.Target.UserFriendlyName;

            this.checkBoxSyncBidirectional.Text = String.Format(CultureInfo.CurrentCulture, this.checkBoxSyncBidirectional.Text, targetName);
            this.checkBoxLocalOverwritesTarget.Text = String.Format(CultureInfo.CurrentCulture, this.checkBoxLocalOverwritesTarget.Text, targetName);
            this.checkBoxTargetOverwritesLocal.Text = String.Format(CultureInfo.CurrentCulture, this.checkBoxTargetOverwritesLocal.Text, targetName);
            this.checkBoxNoSync.Text = String.Format(CultureInfo.CurrentCulture, this.checkBoxNoSync.Text, targetName);

            // Set the target picture
            Image image = null;

            // The type tests pick one icon per kind of target, and both Android target kinds share
            // one icon; a target of any other type leaves image null.
            if (this.walletTargetLink.Target is FolderTarget)
            {
                image = global::eWallet.Properties.Resources.FolderTargetImage;
            }
            else if (this.walletTargetLink.Target is FtpTarget)
            {
                image = global::eWallet.Properties.Resources.FtpTargetImage;
            }
            else if (this.walletTargetLink.Target is PocketPCTarget)
            {
                image = global::eWallet.Properties.Resources.PocketPCTargetImage;
            }
            else if (this.walletTargetLink.Target is SmartphoneTarget)
            {
                image = global::eWallet.Properties.Resources.SmartphoneTargetImage;
            }
            else if (this.walletTargetLink.Target is IPhoneTarget)
            {
                image = global::eWallet.Properties.Resources.IPhoneTargetImage;
            }
            else if (this.walletTargetLink.Target is BlackBerryTarget)
            {
                image = global::eWallet.Properties.Resources.BlackBerryTargetImage;
            }
            else if (this.walletTargetLink.Target is AndroidTarget || this.walletTargetLink.Target is AndroidWirelessTarget)
            {
                image = global::eWallet.Properties.Resources.AndroidTargetImage;
            }

            // When no type matched, the four target pictures keep whatever the designer resources
            // gave them.
            if (image != null)
            {
                this.pictureTarget1.Image = image;
                this.pictureTarget2.Image = image;
                this.pictureTarget3.Image = image;
                this.pictureTarget4.Image = image;
            }
            
            // Each box is checked only if the link's direction equals its value, so at most one
            // ends up checked; a direction outside these four leaves all of them unchecked.
            this.checkBoxSyncBidirectional.Checked = (this.walletTargetLink.Direction == SyncDotNet.Direction.Bidirectional);
            this.checkBoxLocalOverwritesTarget.Checked = (this.walletTargetLink.Direction == SyncDotNet.Direction.FromLocalOverwritesTarget);
            this.checkBoxTargetOverwritesLocal.Checked = (this.walletTargetLink.Direction == SyncDotNet.Direction.FromTargetOverwritesLocal);
            this.checkBoxNoSync.Checked = (this.walletTargetLink.Direction == SyncDotNet.Direction.NoSync);

            // Gives keyboard focus to the checked option; if none is checked, focus is left where
            // it was.
            if (this.checkBoxSyncBidirectional.Checked)
            {
                this.checkBoxSyncBidirectional.Select();
            }
            else if (this.checkBoxLocalOverwritesTarget.Checked)
            {
                this.checkBoxLocalOverwritesTarget.Select();
            }
            else if (this.checkBoxTargetOverwritesLocal.Checked)
            {
                this.checkBoxTargetOverwritesLocal.Select();
            }
            else if (this.checkBoxNoSync.Checked)
            {
                this.checkBoxNoSync.Select();
            }
        }

        /// <summary>
        /// Empty virtual hook that runs when OK is clicked; the button's DialogResult of OK is what
        /// closes the dialog.
        /// </summary>
        protected virtual void buttonOk_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The link being edited, or null when the protected constructor was used; this class only
        /// reads it and never writes the chosen direction back to it.
        /// </summary>
        private WalletTargetLink walletTargetLink;
    }
}
