/*
 * Shows a card as a picture above a notes area, inside the panels that the CardDisplay base class
 * supplies, and rebuilds its child controls each time a card is shown. ShowCard first tears down
 * the previous card through RemoveCard. It then adds either a PictureBox holding BackgroundImage
 * or a grey placeholder label, builds the notes area, may pop a balloon tip at that control, and
 * lays everything out through Resize. In design mode, notes are edited in a TextBoxX created here
 * and written back through SaveNotes when it loses focus; otherwise they are shown in
 * NotesRichTextbox. The layout gives the upper 60% of the height below the title to the picture
 * and the rest to notes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DBWalletDotNet;

namespace eWallet {
    public class PictureCardDisplay : CardDisplay {
        private System.Windows.Forms.PictureBox pictureBox;
        private DevComponents.DotNetBar.LabelX noPictureLabel;
        private bool _editNotesArea;
        private DevComponents.DotNetBar.Controls.TextBoxX editableNotesTextbox;
        private DevComponents.DotNetBar.BalloonTip _noPictureBalloon;
        private System.Windows.Forms.Control _noPictureControl;
        
        /// <summary>
        /// Unscaled pixel margins. The static constructor converts them once into imageInset and
        /// detailsInset.
        /// </summary>
        const int notesAreaMargins = 60;
        const int imageMargins = 20;
        
        /// <summary>
        /// imageInset is the vertical gap above the picture, subtracted twice from the picture
        /// height and once below the notes panel. detailsInset is cut from each side of the
        /// picture's width.
        /// </summary>
        private static int imageInset;
        private static int detailsInset;
        /// <summary>
        /// The y position of the picture or placeholder label, recomputed on every ShowCard.
        /// </summary>
        private int detailsRequiredHeight;
        
        /// <summary>
        /// Runs once before first use, so both insets keep the values computed here for the
        /// lifetime of the process.
        /// </summary>
        static PictureCardDisplay() {
            imageInset = NAIboCWO2UxrObq9ugb.Utilities.ScaleHeightByDpi(imageMargins);
            detailsInset = NAIboCWO2UxrObq9ugb.Utilities.ScaleWidthByDpi(notesAreaMargins);
        }
        
        /// <summary>
        /// When true, createDetailsPanel gives focus to the editable notes box in design mode, so
        /// it has to be set before ShowCard is called.
        /// </summary>
        public bool editNotesArea {
            get {
                return this._editNotesArea;
            }
            set {
                this._editNotesArea = value;
            }
        }
        
        public PictureCardDisplay(DevComponents.DotNetBar.ExpandablePanel mainContainer, DevComponents.DotNetBar.ContextMenuBar parentmenu, DevComponents.DotNetBar.ButtonItem edititem, DevComponents.DotNetBar.ButtonItem copyitem) : 
                base(mainContainer, parentmenu, edititem, copyitem) {
            this.editNotesArea = false;
        }
        
        /// <summary>
        /// This method always returns true. RemoveCard runs before anything is added, so repeated
        /// calls replace the previous card's controls instead of stacking them. _noPictureControl
        /// ends up as whichever control was created, and the balloon attaches to it.
        /// </summary>
        public override bool ShowCard(DBWalletDotNet.Wallet w, long id, bool isdesigning, bool enabletips) {
            base.ShowCard(w, id, isdesigning, enabletips);
            this.RemoveCard();
            this.registerBalloonControls();
            // For example, with a TitleHeight of 40 and an imageInset of 20, the picture or label
            // is placed at y = 60.
            this.detailsRequiredHeight = CardPanel.TitleHeight + imageInset;
            System.Drawing.Image im = this.BackgroundImage;
            if ((im == null)) {
                this.noPictureLabel = new DevComponents.DotNetBar.LabelX();
                this.noPictureLabel.Text = (isdesigning ? eWallet.Properties.Resources.DesignPictureCardNoImage : eWallet.Properties.Resources.DisplayPictureCardNoImage);
                this.noPictureLabel.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular);
                this.noPictureLabel.ForeColor = System.Drawing.Color.DarkGray;
                this.noPictureLabel.BackColor = System.Drawing.Color.Transparent;
                // This is a temporary size. Resize later sets the label's width to match the
                // details panel, while its height stays at 200.
                this.noPictureLabel.Size = new System.Drawing.Size(200, 200);
                this.noPictureLabel.TextAlignment = System.Drawing.StringAlignment.Center;
                this.noPictureLabel.TextLineAlignment = System.Drawing.StringAlignment.Near;
                this.CardPanel.Controls.Add(this.noPictureLabel);
                this._noPictureControl = this.noPictureLabel;
            }
            else {
                this.pictureBox = new System.Windows.Forms.PictureBox();
                this.pictureBox.Image = im;
                this.pictureBox.Margin = new System.Windows.Forms.Padding(0);
                this.pictureBox.Size = new System.Drawing.Size(200, 200);
                this.pictureBox.BackColor = System.Drawing.Color.Transparent;
                // Sizes the box for the panel before the fit test below, so the test compares the
                // image against the real box size and not the 200x200 placeholder.
                this.resizePictureBox();
                // If the image fits both dimensions, it is shown at its native size, centred.
                // Otherwise Zoom scales it down and keeps its aspect ratio. For example, a 150x100
                // image in a 480x236 box is centred, while an 800x600 image is zoomed.
                if (((im.Width <= this.pictureBox.Width) 
                            && (im.Height <= this.pictureBox.Height))) {
                    this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                }
                else {
                    this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                }
                
                // The handler is attached after the first sizing, so the mode set just above
                // covers the initial size. Later resizes reapply the same rule.
                this.pictureBox.SizeChanged += new System.EventHandler(this.pictureBox_SizeChanged);
                this.CardPanel.Controls.Add(this.pictureBox);
                this._noPictureControl = this.pictureBox;
            }
            
            if (((this._noPictureBalloon != null) 
                        && (this._noPictureControl != null))) {
                this._noPictureBalloon.SetBalloonCaption(this._noPictureControl, eWallet.Properties.Resources.BalloonCaptionNewPicture);
                this._noPictureBalloon.SetBalloonText(this._noPictureControl, eWallet.Properties.Resources.BalloonTextNewPicture);
            }
            
            this.createDetailsPanel();
            this.DetailsAndNotesPanel.Visible = true;
            // _noPictureBalloon is non-null here because registerBalloonControls ran earlier in
            // this method. The tip shows only when tips are enabled and GetDpiScale returns less
            // than 1.26.
            if (((enabletips 
                        && (this._noPictureControl != null)) 
                        && (NAIboCWO2UxrObq9ugb.Utilities.GetDpiScale() < 1.26))) {
                this._noPictureBalloon.Enabled = true;
                this._noPictureBalloon.ShowBalloon(this._noPictureControl);
            }
            
            // Layout runs last, once the picture or label and the notes controls all exist.
            this.Resize();
            return true;
        }
        
        /// <summary>
        /// Opens the card by CardId only to read its notes, and disposes of it at the end. Notes
        /// that are null, empty or whitespace are shown as an empty string.
        /// </summary>
        private void createDetailsPanel() {
            DBWalletDotNet.Card thiscard = new Card(Wallet, this.CardId);
            if (this.DesignMode) {
                this.editableNotesTextbox = new DevComponents.DotNetBar.Controls.TextBoxX();
                this.editableNotesTextbox.AcceptsReturn = true;
                this.editableNotesTextbox.BackColor = System.Drawing.Color.White;
                this.editableNotesTextbox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                this.editableNotesTextbox.Border.Class = "TextBoxBorder";
                this.editableNotesTextbox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
                this.editableNotesTextbox.Font = CardDisplay.fieldFont;
                this.editableNotesTextbox.ForeColor = System.Drawing.Color.Black;
                this.editableNotesTextbox.Multiline = true;
                // Mirrors the wallet's read-only state. SaveNotes also returns early for a
                // read-only wallet.
                this.editableNotesTextbox.ReadOnly = this.Wallet.IsReadOnly;
                this.editableNotesTextbox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
                this.editableNotesTextbox.WordWrap = true;
                this.editableNotesTextbox.Text = (string.IsNullOrWhiteSpace(thiscard.Notes) ? string.Empty : thiscard.Notes);
                // Both Leave and LostFocus route to SaveNotes, so leaving the box can trigger it
                // twice. A call writes only when the text differs from the card's Notes.
                this.editableNotesTextbox.Leave += new System.EventHandler(this.UpdateNotesListener);
                this.editableNotesTextbox.LostFocus += new System.EventHandler(this.DelegateSaveNotes);
                this.NotesPanel.Controls.Add(this.editableNotesTextbox);
                if (this.editNotesArea) {
                    this.editableNotesTextbox.Focus();
                    this.editableNotesTextbox.Select();
                }
                
            }
            else {
                this.NotesRichTextbox.Text = (string.IsNullOrWhiteSpace(thiscard.Notes) ? string.Empty : thiscard.Notes);
                this.registerNotesRichTextbox();
            }
            thiscard.Dispose();
        }
        
        private void DelegateSaveNotes(object sender, System.EventArgs e) {
            this.SaveNotes();
        }
        
        /// <summary>
        /// Returns without writing when the wallet is null or closed, when it is read-only, or when
        /// no editable box exists, which is the case outside design mode. The out-of-space and
        /// too-long errors caught below are reported in a message box and swallowed. The textbox
        /// keeps the typed text even though the card was not updated.
        /// </summary>
        public void SaveNotes() {
            if (((this.Wallet == null) 
                        || (this.Wallet.IsOpen == false))) {
                return;
            }
            
            if (this.Wallet.IsReadOnly) {
                return;
            }
            
            if ((this.editableNotesTextbox == null)) {
                return;
            }
            
            using (Card thiscard = new Card(this.Wallet, this.CardId)) {
                if ((thiscard == null)) {
                    return;
                }
                
                try {
                    // This is a current-culture comparison, so a null Notes compared with an empty
                    // textbox is non-zero and still leads to a write.
                    if ((string.Compare(thiscard.Notes, this.editableNotesTextbox.Text, System.StringComparison.CurrentCulture) != 0)) {
                        // Stores the text in the card's field with id 32868, then passes the card
                        // and wallet to UpdateCardSafely.
                        thiscard.SetFieldValue(32868, this.editableNotesTextbox.Text);
                        Persistence.PersistenceExtensions.UpdateCardSafely(thiscard, this.Wallet);
                    }
                }
                catch (DBWalletDotNet.CardOutOfSpaceException) {
                    DevComponents.DotNetBar.MessageBoxEx.Show(eWallet.Properties.Resources.CardOutOfSpaceWhileUpdating, eWallet.Properties.Resources.CardNotAddedCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                catch (DBWalletDotNet.CardsSectionOutOfSpaceException) {
                    DevComponents.DotNetBar.MessageBoxEx.Show(eWallet.Properties.Resources.CardDataOutOfSpaceWhileUpdating, eWallet.Properties.Resources.CardNotAddedCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                catch (DBWalletDotNet.WalletOutOfSpaceException) {
                    DevComponents.DotNetBar.MessageBoxEx.Show(eWallet.Properties.Resources.WalletOutOfSpaceWhileUpdating, eWallet.Properties.Resources.CardNotAddedCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
                catch (DBWalletDotNet.FieldTooLongArgumentException) {
                    DevComponents.DotNetBar.MessageBoxEx.Show(eWallet.Properties.Resources.FieldValueTooLong, eWallet.Properties.Resources.FieldValueTooLongCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
            }
        }
        
        private void UpdateNotesListener(object sender, System.EventArgs e) {
            this.SaveNotes();
        }
        
        /// <summary>
        /// Sizes the picture first and then the notes area. Both steps read CardPanel.ClientSize,
        /// so this has to run after the panel reaches its new size.
        /// </summary>
        public void Resize() {
            this.resizePictureBox();
            this.resizeInternals();
        }
        
        /// <summary>
        /// For example, with a 600x500 client area, a TitleHeight of 40, a detailsInset of 60 and
        /// an imageInset of 20: h = 460, width = 600 - 120 = 480, height = 460 * 0.6 - 40 = 236,
        /// and x = (600 - 480) / 2 = 60. A hidden or missing control is skipped.
        /// </summary>
        private void resizePictureBox() {
            int h = (this.CardPanel.ClientSize.Height - CardPanel.TitleHeight);
            if (((this.pictureBox != null) 
                        && this.pictureBox.Visible)) {
                int w = (this.CardPanel.ClientSize.Width - (2 * detailsInset));
                int dalloted = (int)((((double)(h) 
                            * 0.6) 
                            - (2 * imageInset)));
                this.pictureBox.Size = new System.Drawing.Size(w, dalloted);
                int nx = (int)(((this.CardPanel.ClientSize.Width - this.pictureBox.Size.Width) 
                                * 0.5));
              
                this.pictureBox.Location = new System.Drawing.Point(nx, this.detailsRequiredHeight);
            }
            else if (((this.noPictureLabel != null) 
                        && this.noPictureLabel.Visible)) {
                // The label takes the details panel's width and is centred horizontally at the
                // same y as a picture would be.
                this.noPictureLabel.Width = this.DetailsAndNotesPanel.Width;
                int nx = (int)(((this.CardPanel.ClientSize.Width - this.noPictureLabel.Size.Width) 
                                * 0.5));
                
                this.noPictureLabel.Location = new System.Drawing.Point(nx, this.detailsRequiredHeight);
            }
        }
        
        /// <summary>
        /// The notes panel starts right below the picture's 60% share. In the 600x500 example, ny =
        /// 40 + 276 = 316 and the available height is 500 - 316 - 20 = 164. Below 100, the method
        /// returns after moving the panel, leaving heights and visibility unchanged.
        /// </summary>
        private void resizeInternals() {
            int h = (this.CardPanel.ClientSize.Height - CardPanel.TitleHeight);
            if (((this.DetailsAndNotesPanel != null) 
                        && this.DetailsAndNotesPanel.Visible)) {
                this.DetailsAndNotesPanel.Width = CardDisplay.DetailsAndNotesPanelWidth;
                int nx = (int)(((this.CardPanel.ClientSize.Width - this.DetailsAndNotesPanel.Width) 
                                * 0.5));
                int ny = (CardPanel.TitleHeight + (int)((h * 0.6)));
                this.DetailsAndNotesPanel.Location = new System.Drawing.Point(nx, ny);
                int dalloted = (this.CardPanel.ClientSize.Height - ny - imageInset);
                if (dalloted < 100) {
                    return;
                }
                
                this.DetailsAndNotesPanel.Height = dalloted;
                // DetailsPanel is hidden so that NotesPanel can take the whole height of the
                // combined panel.
                this.DetailsPanel.Visible = false;
                this.NotesPanel.Height = this.DetailsAndNotesPanel.Height;
                if (this.DesignMode) {
                    if ((this.editableNotesTextbox != null)) {
                        // The editable box takes the rich text box's position and width and
                        // stretches to the bottom of NotesPanel, replacing it visually in design
                        // mode.
                        this.editableNotesTextbox.Location = new System.Drawing.Point(this.NotesRichTextbox.Location.X, this.NotesRichTextbox.Location.Y);
                        this.editableNotesTextbox.Height = (this.NotesPanel.Height - this.editableNotesTextbox.Location.Y);
                        this.editableNotesTextbox.Width = this.NotesRichTextbox.Width;
                    }
                    
                }
                else {
                    this.NotesRichTextbox.Height = (this.NotesPanel.Height 
                                - this.NotesRichTextbox.Location.Y);
                }
                
                // Exactly one of the two notes controls is left visible, depending on DesignMode.
                this.NotesRichTextbox.Visible = !this.DesignMode;
                if ((this.editableNotesTextbox != null)) {
                    this.editableNotesTextbox.Visible = this.DesignMode;
                }
            }
        }
        
        /// <summary>
        /// Reapplies the fit rule from ShowCard after each size change and assigns SizeMode only
        /// when the mode actually changes. For example, shrinking a box below the image's width
        /// switches CenterImage to Zoom.
        /// </summary>
        private void pictureBox_SizeChanged(object sender, System.EventArgs e) {
            System.Drawing.Image im = this.BackgroundImage;
            if ((im != null)) {
                if (((im.Width <= this.pictureBox.Width) 
                            && (im.Height <= this.pictureBox.Height))) {
                    if ((this.pictureBox.SizeMode != System.Windows.Forms.PictureBoxSizeMode.CenterImage)) {
                        this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                    }
                }
                else {
                    if ((this.pictureBox.SizeMode != System.Windows.Forms.PictureBoxSizeMode.Zoom)) {
                        this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                    }
                }
            }
        }
        
        /// <summary>
        /// The notes box's handlers are detached before the box is removed and disposed, so no
        /// further SaveNotes calls come from it. The balloon and _noPictureControl are not cleared,
        /// and the balloon is reused for the next card.
        /// </summary>
        public override void RemoveCard() {
            this.unregisterNotesRichTextbox();
            if ((this.pictureBox != null)) {
                this.CardPanel.Controls.Remove(this.pictureBox);
                this.pictureBox.Dispose();
                this.pictureBox = null;
            }
            
            if ((this.editableNotesTextbox != null)) {
                this.editableNotesTextbox.Leave -= new System.EventHandler(this.UpdateNotesListener);
                this.editableNotesTextbox.LostFocus -= new System.EventHandler(this.DelegateSaveNotes);
                this.NotesPanel.Controls.Remove(this.editableNotesTextbox);
                this.editableNotesTextbox.Dispose();
                this.editableNotesTextbox = null;
            }
            
            this.DetailsAndNotesPanel.Visible = false;
            if ((this.noPictureLabel != null)) {
                this.CardPanel.Controls.Remove(this.noPictureLabel);
                this.noPictureLabel.Dispose();
                this.noPictureLabel = null;
            }
        }
        
        /// <summary>
        /// Creates the balloon only on the first call. Later calls just disable it until ShowCard
        /// decides whether to show it again. BalloonDisplaying is subscribed once, here.
        /// </summary>
        private void registerBalloonControls() {
            if ((this._noPictureBalloon != null)) {
                this._noPictureBalloon.Enabled = false;
            }
            else {
                this._noPictureBalloon = new DevComponents.DotNetBar.BalloonTip();
                this._noPictureBalloon.AlertAnimation = DevComponents.DotNetBar.eAlertAnimation.None;
                this._noPictureBalloon.AlertAnimationDuration = 100;
                this._noPictureBalloon.AutoCloseTimeOut = 20000;
                this._noPictureBalloon.CaptionImage = eWallet.Properties.Resources.ImageInsert16;
                this._noPictureBalloon.Enabled = false;
                this._noPictureBalloon.ShowAlways = true;
                this._noPictureBalloon.ShowBalloonOnFocus = true;
                this._noPictureBalloon.BalloonDisplaying += new System.EventHandler(this.balloon_Displaying);
            }
        }
        
        private void balloon_Displaying(object sender, System.EventArgs e) {
            this._noPictureBalloon.BalloonControl.TipPosition = DevComponents.DotNetBar.eTipPosition.Bottom;
            this._noPictureBalloon.BalloonControl.TipPositionChanged += new System.EventHandler(this.balloon_TipPosChanged);
            // Places the balloon at the panel's right edge, just above the bottom of the title.
            // For example, with a panel width of 600, a default balloon width of 250, a title of
            // 40 and a balloon height of 90, this gives (350, -50) in panel coordinates.
            System.Drawing.Point loc = new System.Drawing.Point((this.CardPanel.Size.Width - this._noPictureBalloon.DefaultBalloonWidth), (CardPanel.TitleHeight - this._noPictureBalloon.BalloonControl.Size.Height));
            
            // PointToScreen converts the point because the balloon's Location is set in screen
            // coordinates.
            loc = this.CardPanel.PointToScreen(loc);
            this._noPictureBalloon.BalloonControl.Location = loc;
        }
        
        /// <summary>
        /// Puts the tip back at the bottom whenever the balloon moves it, keeping the placement
        /// computed in balloon_Displaying.
        /// </summary>
        private void balloon_TipPosChanged(object sender, System.EventArgs e) {
            ((DevComponents.DotNetBar.Balloon)(sender)).TipPosition = DevComponents.DotNetBar.eTipPosition.Bottom;
        }
    }
}
