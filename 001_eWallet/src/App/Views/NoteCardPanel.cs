/*
 * Shows one card's note in an editable multi-line text box inside the card panel and writes edits
 * back to the wallet. ShowCard clears any previous box, raises the title event, builds the balloon
 * tip and a fresh text box loaded from the card's note field, then lays out the panels and focuses
 * the box. SaveNote is called from Leave, LostFocus and SetText, and writes only when the text
 * differs from the stored value. RemoveCard unhooks and disposes the box, so GetText, SetText,
 * UpdateFontSize and SaveNote do nothing until the next ShowCard.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DBWalletDotNet;
using eWallet;
using Persistence;
using Properties = eWallet.Properties;

namespace App.Views
{
    class NoteCardPanel : CardDisplay
    {
        /// <summary>
        /// Field id used both to load the note in CreateNotesTextBox and to compare and store it in
        /// SaveNote, so the two always read and write the same field.
        /// </summary>
        private const int NoteFieldId = 32790;

        /// <summary>
        /// Rebuilt on every ShowCard and disposed and set to null in RemoveCard; null means no card
        /// is shown.
        /// </summary>
        private DevComponents.DotNetBar.Controls.TextBoxX notesTextBox;
        /// <summary>
        /// Created on the first ShowCard and reused afterwards; it stays disabled unless ShowCard
        /// turns it on.
        /// </summary>
        private DevComponents.DotNetBar.BalloonTip editNoteBalloonTip;
        /// <summary>
        /// Set once by the static constructor and shared by all instances; used in the layout and
        /// the balloon position.
        /// </summary>
        private static int PanelBorderSize;
        private static int NotePanelHorizontalMargin;

        #region NotesWindow methods

        #region Methods for physical controls

        /// <summary>
        /// Control the balloon tip is attached to and positioned against; ShowCard points it at the
        /// current text box.
        /// </summary>
        private Control GetCtrl4BalloonTip;
        #endregion

        #endregion

        #region Public methods

        /// <summary>
        /// Returns an empty string instead of failing when no card is shown.
        /// </summary>
        public string GetText()
        {
            if (notesTextBox == null)
                return string.Empty;

            return notesTextBox.Text;
        }

        /// <summary>
        /// Assigns the text and saves it at once, so the value reaches the wallet without waiting
        /// for the box to lose focus; it is dropped when no card is shown.
        /// </summary>
        public void SetText(string value)
        {
            if (notesTextBox != null)
            {
                notesTextBox.Text = value;
                SaveNote();
            }
        }

        /// <summary>
        /// Uses the same Tahoma font and size mapping as CreateNotesTextBox, so a changed size
        /// looks the same as a freshly shown card.
        /// </summary>
        public void UpdateFontSize(short? value)
        {
            if (notesTextBox != null)
            {
                notesTextBox.Font = new Font("Tahoma", GetNoteFontDisplaySize(value).Value, FontStyle.Regular, GraphicsUnit.Point);
            }
        }

        /// <summary>
        /// Shows the note in the size just chosen from the card font-size menu (the card's stored
        /// FontSize); the same as UpdateFontSize.
        /// </summary>
        public void SetCardFontSizeMenuFromSize(short? value)
        {
            UpdateFontSize(value);
        }

        #endregion

        /// <summary>
        /// The three other base arguments are passed as null.
        /// </summary>
        public NoteCardPanel(DevComponents.DotNetBar.ExpandablePanel newCardPanel) 
            : base(newCardPanel, null, null, null)
        {

        }
        /// <summary>
        /// Returns false without changing anything when the card id is 0; otherwise rebuilds the
        /// note view for that card and returns true.
        /// </summary>
        public override bool ShowCard(Wallet aWallet, long aCardId, bool aIntent, bool allowBalloonTip)
        {
            if (aCardId == 0)
                return false;

            // Runs before the rebuild, because CreateNotesTextBox and SaveNote read the inherited
            // Wallet and CardId.
            base.ShowCard(aWallet, aCardId, aIntent, allowBalloonTip);
            // Removes the previous card's text box and its handlers, so two boxes never share
            // NotesPanel.
            RemoveCard();

            ShowCardPanelTitle(aWallet, aCardId);
            CreateEditNoteBalloonTip();
            CreateNotesTextBox();
            GetCtrl4BalloonTip = notesTextBox;
            if (editNoteBalloonTip != null && GetCtrl4BalloonTip != null)
            {
                editNoteBalloonTip.SetBalloonCaption(GetCtrl4BalloonTip, Properties.Resources.BalloonCaptionEditNote);
                editNoteBalloonTip.SetBalloonText(GetCtrl4BalloonTip, Properties.Resources.BalloonTextEditNote);
            }
            // Must be visible before LayoutNotes, because ResizeNotesPanels does nothing while
            // DetailsAndNotesPanel is hidden.
            DetailsAndNotesPanel.Visible = true;

            LayoutNotes();
            // The balloon is shown only when the caller allows it and the value returned by
            // GetDpiScale is below 1.26.
            if (allowBalloonTip && GetCtrl4BalloonTip != null && NAIboCWO2UxrObq9ugb.Utilities.GetDpiScale() < 1.26)
            {
                editNoteBalloonTip.Enabled = true;
                editNoteBalloonTip.ShowBalloon(GetCtrl4BalloonTip);
            }

            notesTextBox.Focus();
            // Places the caret after the last character with no selection, so typing appends to
            // the note.
            notesTextBox.Select(notesTextBox.Text.Length, 0);
            return true;
        }

        /// <summary>
        /// Raises OnSetCardPanelTitle with the card's name and kind only when a handler is
        /// attached; the Card is disposed when the using block ends.
        /// </summary>
        private void ShowCardPanelTitle(Wallet aWallet, long aCardId)
        {
            if (OnSetCardPanelTitle != null)
            {
                using (Card Card = new Card(aWallet, aCardId))

                if (Card != null)
                {
                    SetCardPanelTitleEventArgs args;
                    args = new SetCardPanelTitleEventArgs(Card.Name, Card.Kind, false);
                    OnSetCardPanelTitle(this, args);
                }
            }
        }

        /// <summary>
        /// Builds the note text box with a font from the card's stored FontSize, and makes it
        /// read-only when the wallet is read-only; its size and position are set later by
        /// ResizeNotesPanels.
        /// </summary>
        private void CreateNotesTextBox()
        {
            Card Card = new Card(Wallet, CardId);

            this.notesTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.notesTextBox.AcceptsReturn = true;
            this.notesTextBox.BackColor = Color.White;
            this.notesTextBox.BorderStyle = BorderStyle.Fixed3D;
            this.notesTextBox.Border.Class = "TextBoxBorder";
            this.notesTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.notesTextBox.Font = new Font("Tahoma", GetNoteFontDisplaySize(Card.FontSize).Value, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.notesTextBox.ForeColor = Color.Black;
            this.notesTextBox.Multiline = true;
            this.notesTextBox.ReadOnly = Wallet.IsReadOnly;
            this.notesTextBox.ScrollBars = ScrollBars.Vertical;
            this.notesTextBox.WordWrap = true;          

            // The value is read before the Card is disposed; a null or whitespace-only note
            // becomes an empty box.
            string cardNoteValue = Card.GetFieldValue(NoteFieldId);
            Card.Dispose();
            this.notesTextBox.Text = string.IsNullOrWhiteSpace(cardNoteValue) ? string.Empty : cardNoteValue;
            // Both Leave and LostFocus save; the second call writes nothing because SaveNote finds
            // the stored text already equal.
            this.notesTextBox.Leave += new System.EventHandler(notesTextbox_Leave);
            this.notesTextBox.LostFocus += new System.EventHandler(notesTextbox_LostFocus);
            NotesPanel.Controls.Add(this.notesTextBox);
        }

        private void notesTextbox_LostFocus(object sender, System.EventArgs e)
        {
            SaveNote();
        }

        private void notesTextbox_Leave(object sender, System.EventArgs e)
        {
            SaveNote();
        }


        #region Methods for writing to the database

        /// <summary>
        /// Take the text from the note textbox and add it
        /// to the card in the database.
        /// </summary>
        public void SaveNote()
        {
            // Nothing is written for a missing, closed or read-only wallet, or when no text box
            // exists; the edit stays only in the box.
            if (Wallet == null ||
                !Wallet.IsOpen ||
                Wallet.IsReadOnly)
            {
                return;
            }

            if (notesTextBox == null)
                return;

            using (Card FocusedCard = new Card(Wallet, CardId))
            {
                if (FocusedCard == null)
                    return;

                // Out-of-space errors show an error box and a too-long value shows a warning; in
                // every case the text box keeps the user's text and the Card is still disposed by
                // the using block.
                try
                {
                    // Opens the card again and compares the stored value with the box using the
                    // current culture; the card is updated only when they differ, so repeated
                    // saves of unchanged text write nothing.
                    if (String.Equals(FocusedCard.GetFieldValue(NoteFieldId), notesTextBox.Text, StringComparison.CurrentCulture) == false)
                    {
                        FocusedCard.SetFieldValue(NoteFieldId, notesTextBox.Text);
                        PersistenceExtensions.UpdateCardSafely(FocusedCard, Wallet);
                    }

                    return;
                }
                catch (CardOutOfSpaceException)
                {
                    DevComponents.DotNetBar.MessageBoxEx.Show(
                        Properties.Resources.CardOutOfSpaceWhileUpdating,
                        Properties.Resources.CardNotAddedCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }
                catch (CardsSectionOutOfSpaceException)
                {
                    DevComponents.DotNetBar.MessageBoxEx.Show(
                        Properties.Resources.CardDataOutOfSpaceWhileUpdating,
                        Properties.Resources.CardNotAddedCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }
                catch (WalletOutOfSpaceException)
                {
                    DevComponents.DotNetBar.MessageBoxEx.Show(
                        Properties.Resources.WalletOutOfSpaceWhileUpdating,
                        Properties.Resources.CardNotAddedCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }
                catch (FieldTooLongArgumentException)
                {
                    DevComponents.DotNetBar.MessageBoxEx.Show(
                        Properties.Resources.FieldValueTooLong,
                        Properties.Resources.FieldValueTooLongCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
        }

        #endregion

        /// <summary>
        /// Public entry point for relayout, such as after the card panel is resized.
        /// </summary>
        public void LayoutNotes()
        {
            ResizeNotesPanels();
        }

        /// <summary>
        /// Resizes and repositions both.
        /// DetailsAndNotesPanel, the panel contaning
        /// the DetailsPanel and NotesPanel.
        /// Also resizes the DetailsPanel and NotesPanel
        /// to match.
        /// </summary>

        private void ResizeNotesPanels()
        {
            // Height below the title bar; with a client height of 300, a title of 30 and both
            // scaled margins at 20, the container becomes 270 - 40 = 230 high.
            int spaceAvailableForDetailsPanel = CardPanel.ClientSize.Height - CardPanel.TitleHeight;

            if (DetailsAndNotesPanel != null && DetailsAndNotesPanel.Visible)
            {
                int x = CardPanel.Width - (2 * NotePanelHorizontalMargin);
                int y = spaceAvailableForDetailsPanel - (2 * PanelBorderSize);
                
                DetailsAndNotesPanel.Size = new Size(x, y);

                // Centers the container: with a width of 400 it is 360 wide at x = 20, and y = 30
                // + (270 - 230) / 2 = 50.
                int xpos = (CardPanel.ClientSize.Width - DetailsAndNotesPanel.Size.Width) / 2;
                int ypos = CardPanel.TitleHeight + (spaceAvailableForDetailsPanel - DetailsAndNotesPanel.Height) / 2;

                DetailsAndNotesPanel.Location = new Point(xpos, ypos);

                // Only the notes part is used here, so the details panel is hidden and NotesPanel
                // fills the whole container.
                DetailsPanel.Visible = false; 

                NotesPanel.Height = DetailsAndNotesPanel.Height;
                NotesPanel.Width = DetailsAndNotesPanel.Width;
                if (notesTextBox != null)
                {
                    // The TextBoxX takes the rich text box's place, grows to the bottom of
                    // NotesPanel and fills its width; the rich text box is hidden next.
                    notesTextBox.Location = new Point(NotesRichTextbox.Location.X, NotesRichTextbox.Location.Y);
                    // 7276 adjust the TextboxX height
                    notesTextBox.Height = NotesPanel.Height - notesTextBox.Location.Y;
                    notesTextBox.Width = NotesPanel.Width;
                }
                NotesRichTextbox.Visible = false;
                notesTextBox.Visible = true;
            }
        }

        /// <summary>
        /// Unhooks the save handlers before disposing, so a focus event from the removed box cannot
        /// call SaveNote.
        /// </summary>
        public override void RemoveCard()
        {
            if (notesTextBox != null)
            {
                notesTextBox.Leave -= new System.EventHandler(notesTextbox_Leave);
                notesTextBox.LostFocus -= new System.EventHandler(notesTextbox_LostFocus);
                NotesPanel.Controls.Remove(notesTextBox);
                notesTextBox.Dispose();
                notesTextBox = null;
            }

            DetailsAndNotesPanel.Visible = false;
        }

        #region Custom Balloon Tip for tutorial purposes

        /// <summary>
        /// On later calls the existing tip is only disabled and returned, so the BalloonDisplaying
        /// handler is attached once.
        /// </summary>
        private void CreateEditNoteBalloonTip()
        {
            if (editNoteBalloonTip != null)
            {
                editNoteBalloonTip.Enabled = false;
                return;
            }
            else
            {
                editNoteBalloonTip = new DevComponents.DotNetBar.BalloonTip();
                editNoteBalloonTip.AlertAnimation = DevComponents.DotNetBar.eAlertAnimation.None;
                editNoteBalloonTip.AlertAnimationDuration = 100;
                editNoteBalloonTip.AutoCloseTimeOut = 20000;
                editNoteBalloonTip.CaptionImage = Properties.Resources.Edit16;
                editNoteBalloonTip.Enabled = false;
                editNoteBalloonTip.ShowAlways = true;
                editNoteBalloonTip.ShowBalloonOnFocus = true;
                editNoteBalloonTip.BalloonDisplaying += new System.EventHandler(editNoteBalloonTip_BalloonDisplaying);
            }
        }

        /// <summary>
        /// Keeps the tip on the bottom edge and places the balloon in the card panel's top-right
        /// area, above the text box: x = panel width - margin - default balloon width, y = box top
        /// - title height - balloon height.
        /// </summary>
        private void editNoteBalloonTip_BalloonDisplaying(object sender, System.EventArgs e)
        {
            editNoteBalloonTip.BalloonControl.TipPosition = DevComponents.DotNetBar.eTipPosition.Bottom;
            // Make the tip always appear at the bottom
            editNoteBalloonTip.BalloonControl.TipPositionChanged += new System.EventHandler(BalloonForm_TipPositionChanged);
            // Position the tip next to the Client Area of the CardPanel.
            Point cardPanelClientArea = new Point(CardPanel.Size.Width - NotePanelHorizontalMargin - editNoteBalloonTip.DefaultBalloonWidth,
                notesTextBox.Location.Y - CardPanel.TitleHeight - editNoteBalloonTip.BalloonControl.Size.Height);
            // The point is taken as relative to the anchor control and converted, so the balloon's
            // Location is set in screen coordinates.
            cardPanelClientArea = GetCtrl4BalloonTip.PointToScreen(cardPanelClientArea);
            editNoteBalloonTip.BalloonControl.Location = cardPanelClientArea;
        }

        /// <summary>
        /// Resets the tip to Bottom whenever the balloon changes it, so it stays on the bottom
        /// edge.
        /// </summary>
        private void BalloonForm_TipPositionChanged(object sender, System.EventArgs e)
        {
            ((DevComponents.DotNetBar.Balloon)sender).TipPosition = DevComponents.DotNetBar.eTipPosition.Bottom;
        }

        #endregion

        #region Static constructor
        /// <summary>
        /// DPI-scaled values are computed once, before the first use of the class.
        /// </summary>
        static NoteCardPanel()
        {
            PanelBorderSize = NAIboCWO2UxrObq9ugb.Utilities.ScaleHeightByDpi(20);
            NotePanelHorizontalMargin = NAIboCWO2UxrObq9ugb.Utilities.ScaleWidthByDpi(20);
        }
        #endregion
    }
}
