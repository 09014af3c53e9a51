/*
 * Shows a note card as one multiline text box filling the card panel, and writes every edit back
 * to the wallet. Each ShowCard call first removes any earlier text box. It then builds a new one
 * from the card's font size, colours and note field, and adds it to the panel. A balloon tip is
 * created on the first call and reused afterwards. It is only enabled and shown when showbaloon is
 * requested. The Initializing flag keeps the text that ShowCard loads from being saved straight
 * back as an edit. After loading, every change runs a Card update and Commit, and space or length
 * errors are reported in message boxes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DBWalletDotNet;

namespace eWallet
{
    public class NoteCardDisplay : CardDisplay
    {
        public const short DefaultLargeFontSize = 14;
        public const short DefaultSmallFontSize = 10;

        /// <summary>
        /// This is null before the first ShowCard and after RemoveCard, and NoteCardText handles
        /// both cases.
        /// </summary>
        CalterioTextBox textBox = null;
        /// <summary>
        /// This is created once by CreateNoteBalloonTip and kept across cards, while the text box
        /// is rebuilt each time.
        /// </summary>
        BalloonTip balloonTip = null;

        public NoteCardDisplay(ExpandablePanel panel) : base(panel, (ContextMenuBar)null, (ButtonItem)null) { }

        public override bool ShowCard(DBWalletDotNet.Wallet wallet,long cardId, bool select, bool showbaloon)
        {
            base.ShowCard(wallet, cardId, select, showbaloon);
            // The old text box is removed before the new one is added, so the panel never holds
            // two notes.
            RemoveCard();

            CreateNoteBalloonTip();

            textBox = new CalterioTextBox();
            textBox.Dock = DockStyle.Fill;
            textBox.Multiline = true;
            textBox.ScrollBars = ScrollBars.Vertical;
            textBox.TextChanged += new EventHandler(textBox_TextChanged);
            // A read-only wallet gives a read-only box, and textBox_TextChanged also refuses to
            // save in that case.
            textBox.ReadOnly = Wallet.IsReadOnly;
            
            if (balloonTip != null)
            {
                balloonTip.SetBalloonCaption(textBox, eWallet.Properties.Resources.Note);
                balloonTip.SetBalloonText(textBox, eWallet.Properties.Resources.NoteExplanation);
            }

            Card card = new Card(Wallet, cardId);

            short? fontSize = card.FontSize;
            // A missing size defaults to 14, and a negative size has its sign flipped, so -12
            // becomes 12.
            if (!fontSize.HasValue) fontSize = DefaultLargeFontSize;
            if (fontSize.Value < 0) fontSize = (short)( fontSize *-1);
            textBox.Font = new Font("Tahoma", fontSize.Value);

            textBox.BackColor = card.BackgroundColor.HasValue ? card.BackgroundColor.Value : Color.White;
            textBox.ForeColor = card.TextColor.HasValue ? card.TextColor.Value : Color.Black;

            // This reads the same field id that textBox_TextChanged writes. The card is disposed
            // as soon as the value is read.
            string value = card.GetFieldValue(32790);
            card.Dispose();
            // Initializing makes the handler skip saving this programmatic assignment and clear
            // the flag itself. Resetting it afterwards covers the case where the assignment raised
            // no TextChanged.
            textBox.Initializing = true;
            if (String.IsNullOrEmpty(value))
                textBox.Text = "";
            else
                textBox.Text = value;
            textBox.Initializing = false;

            CardPanel.Controls.Add(textBox);

            if (select) textBox.Focus();

            // balloonTip is always non-null here, because CreateNoteBalloonTip ran earlier in this
            // method.
            if (showbaloon)
            {
                balloonTip.Enabled = true;
                balloonTip.ShowBalloon(textBox);
            }

            return true;
        }

        public override void RemoveCard()
        {
            if (textBox != null)
            {
                CardPanel.Controls.Remove(textBox);
                textBox.Dispose();
                textBox = null;
            }
        }

        public string NoteCardText
        {
            get
            {
                if (textBox == null) return String.Empty;
                return textBox.Text;
            }
            // When a text box exists, setting this raises TextChanged, which saves the new text to
            // the card.
            set 
            {
                if (textBox != null)
                    textBox.Text = value;
            }
        }

        /// <summary>
        /// Calls after the first one only disable the existing tip, so it stays hidden unless
        /// showbaloon re-enables it.
        /// </summary>
        private void CreateNoteBalloonTip()
        {
            if (balloonTip != null)
            {
                balloonTip.Enabled = false;
                return;
            }

            balloonTip = new BalloonTip();
            balloonTip.AlertAnimation = eAlertAnimation.None;
            balloonTip.AlertAnimationDuration = 100;
            balloonTip.AutoCloseTimeOut = 20000;
            balloonTip.CaptionImage = Properties.Resources.infoSuper;
            balloonTip.Enabled = false;
            balloonTip.ShowAlways = true;
            balloonTip.ShowBalloonOnFocus = true;
            balloonTip.BalloonDisplaying += new EventHandler(balloonTip_BalloonDisplaying);
        }

        void balloonTip_BalloonDisplaying(object sender, EventArgs e)
        {
            // This places the balloon at the text box's right edge, converted to screen
            // coordinates, with its tip pointing left.
            balloonTip.BalloonControl.TipPosition = eTipPosition.Left;
            balloonTip.BalloonControl.TipPositionChanged += new EventHandler(BalloonControl_TipPositionChanged);

            // Position the Balloon
            Point newLocation = new Point(textBox.Location.X + textBox.Width, textBox.Location.Y);
            newLocation = textBox.PointToScreen(newLocation);
            balloonTip.BalloonControl.Location = newLocation;
        }

        void BalloonControl_TipPositionChanged(object sender, EventArgs e)
        {
            Balloon balloonControl = (Balloon)sender;
            // The tip is forced back to the left whenever the balloon tries to move it.
            balloonControl.TipPosition = eTipPosition.Left;
        }


        /// <summary>
        /// Each edit reopens the card by CardId, then sets the note field, updates the card and
        /// commits the wallet.
        /// </summary>
        void textBox_TextChanged(object sender, EventArgs e)
        {
            if (Wallet.IsReadOnly) return;

            // The flag is consumed by the first event after loading, so the next keystroke saves
            // normally.
            if( textBox.Initializing )
            {
                textBox.Initializing = false;
                return;
            }

            using (Card card = new Card(Wallet, CardId))
            {
                if (card == null) return;

                try
                {
                    card.SetFieldValue(32790, textBox.Text);
                    Wallet.Cards.Update(card);
                    Wallet.Commit();
                }
                catch (DBWalletDotNet.CardOutOfSpaceException)
                {
                    MessageBoxEx.Show(Properties.Resources.SorryYouHaveRunOutOfSpaceOnThisCard, Properties.Resources.OutOfSpace, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                catch (DBWalletDotNet.CardsSectionOutOfSpaceException)
                {
                    MessageBoxEx.Show(Properties.Resources.SorryYouHaveRunOutOfSpaceInYourDatabase, Properties.Resources.OutOfSpace, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                catch (DBWalletDotNet.WalletOutOfSpaceException)
                {
                    MessageBoxEx.Show(Properties.Resources.SorryYouHaveRunOutOfSpaceInYourDatabase, Properties.Resources.OutOfSpace, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                catch (DBWalletDotNet.FieldTooLongArgumentException)
                {
                    MessageBoxEx.Show(Properties.Resources.InvalidValue0, Properties.Resources.InvalidValue, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
        }
    }

}
