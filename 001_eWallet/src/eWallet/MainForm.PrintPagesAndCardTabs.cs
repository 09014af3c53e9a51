/*
 * Prints the open wallet's cards page by page, draws a footer on each page, and handles the ribbon
 * commands for editing card fields, card names, icons and notes. PrintCardsPage runs once per page
 * and keeps its place in shared fields (printCardIndex, printFieldIndex, printedCardTitle,
 * printLabelRest, printValueRest, printPageNumber), so a card or even a single label or value can
 * continue on the next page. The field-kind commands funnel through ChangeFieldKind, which asks
 * ConfirmFieldKindChange before storing the new kind and then refreshes the grid with
 * UpdateFieldTypeChecks. Card edits are written back through
 * PersistenceExtensions.UpdateCardSafely, and the ribbon controls are then synced to the stored
 * values.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Security;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Office2007;
using ZXing;
using ZXing.QrCode;

using DBWalletDotNet;
using eWallet.Properties;
using System.Runtime.InteropServices.ComTypes;
using NAIboCWO2UxrObq9ugb;
using Persistence;
using TextValidation = NAIboCWO2UxrObq9ugb.Utilities;

namespace eWallet
{
    public partial class MainForm : RibbonForm, IMessageFilter
    {
        /// <summary>
        /// The event handler used when printing.  This generates each page of output
        /// </summary>
        private void PrintCardsPage(object sender, PrintPageEventArgs e)
        {
            // With no open wallet there is nothing to print, so the job ends on this page without
            // a footer.
            if (wallet == null || !wallet.IsOpen)
            {
                e.HasMorePages = false;
                return;
            }
            // All layout is inside the margin bounds, and yValue is the running top of the next
            // thing to draw on this page.
            var bottomMargin = (float)e.MarginBounds.Bottom;
            var textWidth = e.MarginBounds.Right - e.MarginBounds.Left;
            var yValue = (float)e.MarginBounds.Top;
            var lineHeight = 0f;
            var xValue1 = (float)e.MarginBounds.Left;
            // The label column is a quarter of the width less a 5-unit gap, and the value column
            // takes the rest. For a 650-unit margin width: columnWidth = (650 - 5) / 4 = 161.25,
            // xValue2 = left + 166.25, column2Width = 650 - 161.25 - 5 = 483.75.
            var columnWidth = (textWidth - 5f)/4f;
            var xValue2 = xValue1 + columnWidth + 5f;
            var column2Width = textWidth - columnWidth - 5f;
            using (var stringFormat = new StringFormat())
            {
            // LineLimit makes MeasureString count only whole lines that fit the given height, so
            // charactersFitted gives an exact split point for carrying the remaining text to the
            // next page.
            stringFormat.FormatFlags |= StringFormatFlags.LineLimit;
            stringFormat.Trimming = StringTrimming.None;
            // Set when the card's field list can't be read, so the first field read that then
            // fails prints a card-level error line instead of a field-level one.
            var valueException = false;
            var exitFieldLoop = false;
            while (!exitFieldLoop)
            {
                // Running past the last card id ends the job. This is the only place inside the
                // loop where the last page gets its footer.
                if ((printCardIndex < 0) || (printCardIndex >= printCardIds.Count))
                {
                    e.HasMorePages = false;
                    DrawPrintFooter( e );
                    return;
                }
                using (var card = new Card(wallet, printCardIds[printCardIndex]))
                {
                    // Shortcut cards are skipped entirely and take no space on the page.
                    if ((card == null) || card.IsShortcut)
                    {
                        ++printCardIndex;
                        continue;
                    }
                    try
                    {
                        // If this throws, printFieldIds keeps whatever list it held before, and
                        // the failure is reported through valueException in the field loop below.
                        printFieldIds = card.ValuedFields;
                    }
                    catch (Exception exception)
                    {
                        valueException = true;
                        App.Licensing.Program.IgnoreException(exception);
                    }
                    // The title is drawn once per card, and only for cards that have valued
                    // fields. printedCardTitle stops it from being repeated when the card's fields
                    // carry over onto a following page.
                    if (!printedCardTitle && (printFieldIds.Count > 0))
                    {
                        var imageHeight = 0f;
                        var imageWidth = 0f;
                        if (card.IsEmergencyResetCard)
                        {
                            // Emergency reset cards get their embedded image drawn as a 75x75
                            // square to the left of the title. A card with no readable image gets
                            // no image and no indent.
                            using ( var image = LoadEmbeddedCardImage( card ) )
                            if ( image != null )
                            {
                                // If the square doesn't fit in what is left of the page, the page
                                // ends and the card starts again at the top of the next one.
                                if ( yValue + 75 > bottomMargin )
                                {
                                    e.HasMorePages = true;
                                    DrawPrintFooter( e );
                                    return;
                                }
                                e.Graphics.DrawImage( image, e.MarginBounds.Left, Convert.ToInt32( yValue ), 75, 75 );
                                imageWidth = 75;
                                imageHeight = 75;
                            }
                        }
                        var cat = new Category( wallet, card.CategoryId );
                        var cardNameString = (cat == null ) ?
                            card.Name :
                            string.Format( Properties.Resources.PrintCardNameFormat, card.Name, cat.Name );
                        // The title is wrapped to the width left of the image so that it never
                        // overlaps it.
                        var titleSize = e.Graphics.MeasureString(cardNameString, boldFont,
                                                                 Convert.ToInt32(textWidth - imageWidth));
                        if ((yValue + titleSize.Height) > bottomMargin)
                        {
                            e.HasMorePages = true;
                            DrawPrintFooter( e );
                            return;
                        }
                        var cardNameYValue = yValue;
                        // When the image is taller than the title, the title is centred against
                        // it: a 75-unit image with a 20-unit title moves the title down (75 - 20)
                        // / 2 = 27.5.
                        if ( imageHeight > titleSize.Height )
                        {
                            cardNameYValue += (( imageHeight - titleSize.Height ) / 2 );
                        }
                        e.Graphics.DrawString( cardNameString, boldFont, Brushes.Black,
                                              new RectangleF( e.MarginBounds.Left + imageWidth, cardNameYValue, 
                                                              textWidth - imageWidth, titleSize.Height ) );
                        // The next row starts below whichever of the image and the title is
                        // taller.
                        yValue += Math.Max( titleSize.Height, imageHeight );
                        printedCardTitle = true;
                    }
                    lineHeight = regularFont.GetHeight( e.Graphics );
                    // At least one line of regular text must fit before any field is started.
                    // Otherwise the page ends, and because printedCardTitle is already set, the
                    // next page resumes with fields and not with the title.
                    if (yValue + lineHeight > bottomMargin)
                    {
                        e.HasMorePages = true;
                        DrawPrintFooter( e );
                        return;
                    }
                    var nextLine = true;
                    while (nextLine && !exitFieldLoop)
                    {
                        // When the field index passes the end of the list, the inner loop stops
                        // and control falls through to the spacing and next-card logic below.
                        if ((printFieldIndex < 0) || (printFieldIndex >= printFieldIds.Count))
                        {
                            nextLine = false;
                            continue;
                        }
                        // Non-empty leftovers from the previous page are printed first. New label
                        // and value text is only fetched once both leftovers are used up.
                        var field1String = printLabelRest;
                        var field2String = printValueRest;
                        if (string.IsNullOrEmpty(field1String) && string.IsNullOrEmpty(field2String))
                        {
                            try
                            {
                                field1String = card.GetFieldLabel(printFieldIds[printFieldIndex]);
                                field2String = card.GetFieldValue(printFieldIds[printFieldIndex]);
                                if (card.GetFieldKind(printFieldIds[printFieldIndex]) == FieldKind.Date)
                                {
                                    // Date fields are stored in an internal form and are printed
                                    // as the short date of the current culture.
                                    field2String = Card.DateFromFieldValue(field2String).ToShortDateString();
                                }
                            }
                            catch (Exception exception)
                            {
                                // With valueException set, one "Unable to access card info" line
                                // is printed and the field loop for this card ends. Any other read
                                // failure prints a field-level message with an empty value and
                                // moves on.
                                if (valueException)
                                {
                                    field1String = "Unable to access card info";
                                    valueException = false;
                                    nextLine = false;
                                }
                                else
                                {
                                    field1String = "Unable to access field info";
                                }
                                field2String = "";
                                App.Licensing.Program.IgnoreException(exception);
                            }
                        }
                        int charactersFitted1;
                        int linesFitted1;
                        // Both columns are measured against the height left on the page, so each
                        // column may be cut short at the bottom margin independently of the other.
                        var field1Bounds = e.Graphics.MeasureString(field1String, regularFont,
                                                                    new SizeF(columnWidth, bottomMargin - yValue),
                                                                    stringFormat, out charactersFitted1, out linesFitted1);
                        int charactersFitted2;
                        int linesFitted2;
                        var field2Bounds = e.Graphics.MeasureString( field2String, regularFont, 
                                                                     new SizeF( column2Width, bottomMargin - yValue ),
                                                                     stringFormat, out charactersFitted2, out linesFitted2 );
                        if (!string.IsNullOrEmpty(field1String))
                        {
                            e.Graphics.DrawString(field1String, regularFont, Brushes.Black, new RectangleF(xValue1, yValue, field1Bounds.Width, field1Bounds.Height), stringFormat);
                            // The characters that did not fit are stored for the next page. An
                            // empty remainder means the label was fully printed.
                            printLabelRest = field1String.Substring( charactersFitted1 );
                        }
                        if (!string.IsNullOrEmpty(field2String))
                        {
                            e.Graphics.DrawString(field2String, regularFont, Brushes.Black, new RectangleF(xValue2, yValue, field2Bounds.Width, field2Bounds.Height), stringFormat);
                            printValueRest = field2String.Substring( charactersFitted2 );
                        }
                        // The field index only advances once both the label and the value are
                        // fully printed, so a split field resumes on the next page with its
                        // remaining text.
                        if ((printLabelRest.Length <= 0) && ( printValueRest.Length <= 0 ))
                        {
                            ++printFieldIndex;
                            // never print this field of an emergency reset card
                            if ((printFieldIndex < printFieldIds.Count) &&
                                (printFieldIds[printFieldIndex] == 32772) && card.IsEmergencyResetCard)
                            {
                                ++printFieldIndex;
                            }
                        }
                        // A row is as tall as its taller column, which keeps the next label and
                        // value aligned.
                        yValue += (field2Bounds.Height > field1Bounds.Height) ? field2Bounds.Height : field1Bounds.Height;
                        if ((yValue + lineHeight) > bottomMargin)
                        {
                            // The inner loop stops when another line would not fit, leaving the
                            // field indexes and leftovers set for the next page.
                            exitFieldLoop = true;
                        }
                    }
                    // A card's trailing blank line must also fit. If it doesn't, the page ends
                    // with the card still current, and the next page resumes its remaining fields,
                    // or adds only the gap if none remain.
                    if ((yValue + lineHeight) > bottomMargin)
                    {
                        e.HasMorePages = true;
                        DrawPrintFooter( e );
                        return;
                    }
                    // A blank line separates cards. The per-card state is reset here so the next
                    // card starts with its title and its first field.
                    yValue += lineHeight;
                    ++printCardIndex;
                    printFieldIndex = 0;
                    printedCardTitle = false;
                }
            }
            }
            e.HasMorePages = false;
        }

        /// <summary>
        /// Numbers each page it is called for by incrementing the shared printPageNumber. It draws
        /// the wallet's file name at the left margin and the page number flush with the right
        /// margin, on one line three font heights above the bottom of the printable area.
        /// </summary>
        private void DrawPrintFooter( PrintPageEventArgs e )
        { 
            string walletName = Path.GetFileName( wallet.Path );
            printPageNumber++;
            string printableString = printPageNumber.ToString();
            SizeF pageSize = e.Graphics.MeasureString( printableString, m_italicPageNumberFont );
            float fontHeight = m_italicPageNumberFont.GetHeight( e.Graphics );
            float yValue = e.PageSettings.PrintableArea.Bottom - fontHeight * 3;
            float xValue1 = e.MarginBounds.Left;
            float xValue2 = e.MarginBounds.Right - pageSize.Width;
            e.Graphics.DrawString( walletName, m_italicPageNumberFont, Brushes.Black,
                                   xValue1, yValue );
            e.Graphics.DrawString( printPageNumber.ToString(), m_italicPageNumberFont, Brushes.Black,
                                   xValue2, yValue );
        }

        /// <summary>
        /// Returns the card's embedded trunk image as a standalone Bitmap, or null when the card
        /// has none, the wallet reports a DBWalletException, or the bytes are not a loadable image.
        /// The caller owns the result and must dispose it.
        /// </summary>
        private Image LoadEmbeddedCardImage( Card card )
        {
            Image trunkImage = null;
            byte[] trunkData = null;
            try
            {
                trunkData = card.GetEmbeddedFileData( FileAttachmentSlot.TrunkImage );
            }
            catch ( DBWalletException )
            {
            }   // ignore
            if ( trunkData != null )
            {
                // The bytes are written into a MemoryStream, which is then rewound to position 0
                // so that Image.FromStream reads from the first byte.
                using ( BinaryWriter writer = new BinaryWriter( new MemoryStream() ) )
                {
                    writer.Write( trunkData );
                    System.IO.Stream stream = writer.BaseStream;
                    if ( stream != null )
                    {
                        try
                        {
                            stream.Position = 0;
                            using ( Image loadedImage = Image.FromStream( stream ) )
                            {
                                // The image is copied into a new Bitmap because an image loaded
                                // with Image.FromStream needs its stream kept open for its
                                // lifetime. The copy stays usable after the stream and the loaded
                                // image are disposed.
                                trunkImage = new Bitmap( loadedImage );
                            }
                        }
                        catch ( ArgumentException )
                        {
                        }
                    }
                }
            }
            return trunkImage;
        }
        #region Card Field View Events

        /// <summary>
        /// The design tab is initialised first, and UpdateReadOnlyState then disables the dashboard
        /// and details bars for a read-only wallet.
        /// </summary>
        private void OnFieldTabShown(object sender, EventArgs e)
        {
            InitializeDesignFieldTab();
            UpdateReadOnlyState();
        }

        /// <summary>
        /// Adds a generated password to the selected field. An existing value gets the password
        /// after a space, "abc" becoming "abc Xy9"; a Pin field gets it with no space, "12"
        /// becoming "1234". If the dialog asks for it, the memory aid is also added to field 32868
        /// on a new line.
        /// </summary>
        private void OnGeneratePasswordIntoField(object sender, EventArgs e)
        {
            var badFieldId = editFields.SelectedFieldId;
            if (!badFieldId.HasValue)
            {
                return;
            }
            var edit = editFields.IsCurrentCellInEditMode;
            // Any cell edit in progress is committed before the card is read, so the value that
            // gets appended to is the current one.
            editFields.EndCurrentCellEdit();
            using (var card = new Card(wallet, currentCardId))
            {
            var fieldKind = card.GetFieldKind(badFieldId.Value);
            // The dialog is told whether the target field is a Pin.
            using (var passwordDialog = new GeneratePasswordForm(fieldKind == FieldKind.Pin))
            {
                var dialogResult = passwordDialog.ShowDialog();
                var generatedPassword = passwordDialog.GeneratedPassword;
                var generatedMemoryAid = passwordDialog.GeneratedMemoryAid;
                var copyMemoryAidToNotes = passwordDialog.CopyMemoryAidToNotes;
                if ((dialogResult == DialogResult.OK) && !string.IsNullOrEmpty(generatedPassword))
                {
                    var appendedFieldValue = string.Empty;
                    var noteValue = string.Empty;
                    try
                    {
                        appendedFieldValue = card.GetFieldValue(badFieldId.Value);
                        if (string.IsNullOrEmpty(appendedFieldValue))
                        {
                            appendedFieldValue = generatedPassword;
                        }
                        else
                        {
                            if (fieldKind != FieldKind.Pin)
                            {
                                appendedFieldValue += " ";
                            }
                            appendedFieldValue += generatedPassword;
                        }
                        card.SetFieldValue(badFieldId.Value, appendedFieldValue);
                        if (copyMemoryAidToNotes && ( ! string.IsNullOrWhiteSpace( generatedMemoryAid ) ) )
                        {
                            noteValue = card.GetFieldValue(32868);
                            if ( ! string.IsNullOrEmpty( noteValue ) )
                            {
                                noteValue += "\r\n";
                            }
                            noteValue += generatedMemoryAid;
                            card.SetFieldValue(32868, noteValue);
                        }
                        // The card is saved only after both values are set. On
                        // FieldTooLongArgumentException nothing is saved, the grid is not updated,
                        // and the method returns without restarting the cell edit.
                        PersistenceExtensions.UpdateCardSafely(card, wallet);
                    }
                    catch (FieldTooLongArgumentException)
                    {
                        MessageBoxEx.Show(Properties.Resources.FieldValueTooLong, Properties.Resources.FieldValueTooLongCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    if (!string.IsNullOrEmpty(appendedFieldValue))
                    {
                        editFields.UpdateCurrentFieldValue(appendedFieldValue);
                    }
                    if ( copyMemoryAidToNotes && ( ! string.IsNullOrWhiteSpace( generatedMemoryAid ) ) )
                    {
                        editFields.UpdateFieldValue(32868, noteValue);
                    }
                }
            }
            }
            // Cell editing is resumed only if it was active before and the view is still in the
            // DesignFields mode.
            if (edit && (currentDisplayMode == ViewMode.DesignFields))
            {
                editFields.BeginCurrentCellEdit();
            }
        }

        /// <summary>
        /// Saves the text of dashboardSearchBox as the selected field's label. It does nothing for
        /// a read-only wallet, for an empty box, when no field is selected, or when the text
        /// already matches the stored label, so no save happens without a change.
        /// </summary>
        private void OnFieldLabelChanged(object sender)
        {
            if (wallet.IsReadOnly)
            {
                return;
            }
            if (string.IsNullOrEmpty(dashboardSearchBox.Text))
            {
                return;
            }
            var currentFieldId = editFields.SelectedFieldId;
            if (!currentFieldId.HasValue)
            {
                return;
            }
            var card = new Card(wallet, currentCardId);
            // See if the text changed
            if (card.GetFieldLabel(currentFieldId.Value) == dashboardSearchBox.Text)
            {
                return;
            }
            card.SetFieldLabel(currentFieldId.Value, dashboardSearchBox.Text);
            PersistenceExtensions.UpdateCardSafely(card, wallet);
            editFields.UpdateCurrentFieldLabel(dashboardSearchBox.Text);
        }

        /// <summary>
        /// Clears the label with null and then reads back whatever label the card reports, so the
        /// box and the grid show the card's result. The field's default kind is applied only if
        /// ConfirmFieldKindChange accepts it, but the card is saved either way.
        /// </summary>
        private void OnResetFieldLabelClick(object sender, EventArgs e)
        {
            var currentFieldId = editFields.SelectedFieldId;
            if (!currentFieldId.HasValue)
            {
                return;
            }
            var card = new Card(wallet, currentCardId);
            card.SetFieldLabel(currentFieldId.Value, null);
            var defaultFieldKind = card.GetDefaultFieldKind(currentFieldId.Value);
            if (ConfirmFieldKindChange(currentFieldId.Value, defaultFieldKind))
            {
                card.SetFieldKind(currentFieldId.Value, defaultFieldKind);
                editFields.UpdateCurrentFieldType(defaultFieldKind);
            }
            PersistenceExtensions.UpdateCardSafely(card, wallet);
            var newLabel = card.GetFieldLabel(currentFieldId.Value);
            dashboardSearchBox.Text = newLabel;
            editFields.UpdateCurrentFieldLabel(newLabel);
            UpdateFieldTypeChecks(card.GetFieldKind(currentFieldId.Value));
        }

        /// <summary>
        /// Each of these type buttons passes one fixed FieldKind to ChangeFieldKind. The number in
        /// a handler's name is not the enum's value.
        /// </summary>
        private void OnSetFieldType9Click(object sender, EventArgs e)
        {
            ChangeFieldKind(FieldKind.Password);
        }

        private void OnSetFieldType8Click(object sender, EventArgs e)
        {
            ChangeFieldKind(FieldKind.UserName);
        }

        private void OnSetFieldType7Click(object sender, EventArgs e)
        {
            ChangeFieldKind(FieldKind.Url);
        }

        private void OnSetFieldType11Click(object sender, EventArgs e)
        {
            ChangeFieldKind(FieldKind.Date);
        }

        private void OnSetFieldType3Click(object sender, EventArgs e)
        {
            ChangeFieldKind(FieldKind.Address);
        }

        private void OnSetFieldType1Click(object sender, EventArgs e)
        {
            ChangeFieldKind(FieldKind.PhoneNumber);
        }

        private void OnSetFieldType10Click(object sender, EventArgs e)
        {
            ChangeFieldKind(FieldKind.Pin);
        }

        private void OnSetFieldType4Click(object sender, EventArgs e)
        {
            ChangeFieldKind(FieldKind.Number);
        }

        private void OnSetFieldType0Click(object sender, EventArgs e)
        {
            ChangeFieldKind(FieldKind.Text);
        }

        private void OnSetFieldType2Click(object sender, EventArgs e)
        {
            ChangeFieldKind(FieldKind.Email);
        }

        private void OnOpenCardsClick(object sender, EventArgs e)
        {
            // isClosing is cleared before the tab switch.
            isClosing = false;
            SelectRibbonTabForDisplayMode(StartupPage.CardAction.Open);
        }

        /// <summary>
        /// Syncs the design-field ribbon controls to the selected field. It returns with nothing
        /// changed unless a card with a kind is selected, the field grid exists, and a field is
        /// selected.
        /// </summary>
        public void InitializeDesignFieldTab()
        {
            if ( ! GetSelectedItemInfo().IsCard)
            {
                return;
            }
            if ( editFields == null )
            {
                return;
            }
            var card = new Card( wallet, currentCardId );
            var kind = card.Kind;
            if(! kind.HasValue)
            {
                return;
            }
            var fieldId = editFields.SelectedFieldId;
            if ( ! fieldId.HasValue )
            {
                return;
            }
            var fieldKind = card.GetFieldKind( fieldId.Value );
            // For emergency reset cards and for field 32868 the label box and add button are
            // disabled, and the label box is cleared below.
            dashboardSearchBox.Enabled = ( ( kind.Value != CardKind.EmergencyResetCard ) && ( fieldId.Value != 32868 ) );
            dashboardAddButton.Enabled = ( (kind.Value != CardKind.EmergencyResetCard) && ( fieldId.Value != 32868 ));
            var standardFieldMenuEnabled = true;
            // The standard-field menu is also disabled for custom detail fields.
            if ( (kind.Value == CardKind.EmergencyResetCard) ||
                 (fieldId.Value == 32868 ) ||
                 card.IsCustomDetailField(fieldId.Value ))
            {
                standardFieldMenuEnabled = false;
            }
            dashboardRefreshButton.Enabled = standardFieldMenuEnabled;
            // Date fields can't use the details edit button.
            detailsEditButton.Enabled = (fieldKind != FieldKind.Date);
            if ( ( kind.Value == CardKind.EmergencyResetCard ) || ( fieldId.Value == 32868 ) )
            {
                dashboardSearchBox.Text = string.Empty;
            }
            else
            {
                dashboardSearchBox.Text = card.GetFieldLabel( fieldId.Value );
                // The type checks are refreshed only on this branch, so for the disabled cases the
                // buttons keep their previous check state.
                UpdateFieldTypeChecks( fieldKind );
            }
        }

        private void UpdateReadOnlyState()
        {
            ribbonBarDashboard.Enabled = ! wallet.IsReadOnly;
            ribbonBarDetails.Enabled = ! wallet.IsReadOnly;
        }

        /// <summary>
        /// Each button is tied to a different kind, so at most one button is checked, and none for
        /// a kind not listed here.
        /// </summary>
        private void UpdateFieldTypeChecks( FieldKind fieldKind )
        {
            dashboardEditButton.Checked = ( fieldKind == FieldKind.Password );
            dashboardDeleteButton.Checked = ( fieldKind == FieldKind.UserName );
            fieldType7Button.Checked = ( fieldKind == FieldKind.Url );
            dashboardPrintButton.Checked = ( fieldKind == FieldKind.Date );
            dashboardFilterButton.Checked = ( fieldKind == FieldKind.Address );
            dashboardSortButton.Checked = ( fieldKind == FieldKind.PhoneNumber );
            dashboardGroupButton.Checked = ( fieldKind == FieldKind.Pin );
            dashboardMoveButton.Checked = ( fieldKind == FieldKind.Number );
            dashboardCopyButton.Checked = ( fieldKind == FieldKind.Text );
            dashboardSelectAllButton.Checked = ( fieldKind == FieldKind.Email );
        }

        /// <summary>
        /// Reads the current kind with a short-lived card and does nothing when it already equals
        /// newKind. Otherwise it ends any cell edit, confirms, converts the stored value if needed,
        /// stores the kind, saves, and resumes editing.
        /// </summary>
        private void ChangeFieldKind( FieldKind newKind )
        {
            var fieldId = editFields.SelectedFieldId;
            if(! fieldId.HasValue)
            {
                return;
            }
            var card = new Card( wallet, currentCardId );
            var oldKind = card.GetFieldKind( fieldId.Value );
            card.Dispose();
            if ( newKind == oldKind )
            {   // no change
                return;
            }
            var edit = editFields.IsCurrentCellInEditMode;
            editFields.EndCurrentCellEdit();
            using ( card = new Card( wallet, currentCardId ) )
            {
            if(! ConfirmFieldKindChange( fieldId.Value, newKind ))
            {
                // On refusal the checks are reset to the kind that is still stored.
                UpdateFieldTypeChecks( oldKind );
                return;
            }
            // A date value leaving the Date kind for any kind except Pin is rewritten as a short
            // date string, so the field keeps a readable value. Date to Pin keeps the stored value
            // as it is.
            if ( ( oldKind == FieldKind.Date ) &&
                 ( newKind != FieldKind.Pin ) &&
                 ( newKind != FieldKind.Date ) )
            {   // changed from a date type to a non date type, so store the date as a string for display
                var oldTextValue = card.GetFieldValue( fieldId.Value );
                if ( ! string.IsNullOrEmpty( oldTextValue ) )
                {
                    oldTextValue = Card.DateFromFieldValue( oldTextValue ).ToShortDateString();
                    try
                    {
                        card.SetFieldValue( fieldId.Value, oldTextValue );
                    }
                    catch ( FieldTooLongArgumentException )
                    {
                        // A converted value that is too long aborts the whole change: the kind is
                        // not set, nothing is saved, and cell editing is not resumed.
                        MessageBoxEx.Show(Properties.Resources.FieldValueTooLong, Properties.Resources.FieldValueTooLongCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }
            card.SetFieldKind( fieldId.Value, newKind );
            editFields.UpdateCurrentFieldType(newKind);
            PersistenceExtensions.UpdateCardSafely( card, wallet );
            if ( edit )
            {
                editFields.BeginCurrentCellEdit();
            }
            }
        }

        /// <summary>
        /// Returns whether newKind may be applied to the field. Pin requires a value that
        /// ContainsNonNumericChars accepts, and Date requires an empty value; both show a warning
        /// and return false otherwise. Password, Url and UserName ask before taking a kind another
        /// field already has. Every other kind is allowed.
        /// </summary>
        private bool ConfirmFieldKindChange(int fieldId, FieldKind newKind)
        {
            if ( newKind == FieldKind.Pin )
            {
                var testCard = new Card( wallet, currentCardId );
                var fieldValue = testCard.GetFieldValue( fieldId );
                if (TextValidation.ContainsNonNumericChars(fieldValue))
                {
                    MessageBoxEx.Show(Properties.Resources.FieldTypeIncompatibleError, Properties.Resources.FieldTypeIncompatibleCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            else if ( newKind == FieldKind.Date )
            {
                var testCard = new Card( wallet, currentCardId );
                var fieldValue = testCard.GetFieldValue( fieldId );
                if ( ! string.IsNullOrEmpty( fieldValue ) )
                {   // only valid on an unset field, of course
                    MessageBoxEx.Show(Properties.Resources.FieldTypeIncompatibleError, Properties.Resources.FieldTypeIncompatibleCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            else if ( ( newKind == FieldKind.Password ) ||
                       ( newKind == FieldKind.Url ) ||
                       ( newKind == FieldKind.UserName ))
            {   // only one of each of these allowed
                var testCard = new Card( wallet, currentCardId );
                var existingFieldId = testCard.FindFirstFieldWithKind(newKind);
                // FindFirstFieldWithKind returns 0 when no field has the kind. Any other id makes
                // the user confirm, and Yes lets the change go ahead.
                if (existingFieldId != 0)
                {
                    // fieldTypeNames is indexed by the kind's integer value to name it in the
                    // message.
                    var dialogResult = MessageBoxEx.Show(string.Format(CultureInfo.CurrentCulture, Properties.Resources.AutoPassTypeInUseMessage, fieldTypeNames[(int)newKind]), Properties.Resources.AutoPassTypeInUseCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dialogResult == DialogResult.No)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion

        #region Card tab events

        /// <summary>
        /// Fills the card tab from the selected card. For a shortcut it stops after the name and
        /// edit state, so the icon, gallery, font size and attachment controls are left unchanged.
        /// </summary>
        private void LoadSelectedCard()
        {
            selectedItem = GetSelectedItemInfo();
            if (!selectedItem.IsCard)
            {
                return;
            }
            // OnCardNameChanged2 returns without saving while isDirty is true, so raising it
            // around this assignment keeps a reload from being written back as a rename.
            isDirty = true;
            var card = new Card(wallet, selectedItem.Id);
            accountSearchBox.Text = card.Name;
            isDirty = false;
            UpdateCardEditState(card.IsShortcut);
            if (card.IsShortcut)
            {
                return;
            }
            accountAddButton.Image = GetCardIconImage(selectedItem.Id, true, false);
            BuildIconGallery(true, accountColorGallery, copyItemCommand, "NoteCardIconOptionGroup");
            // A display size of 9 checks accountMergeButton, and any other size checks
            // accountSplitButton.
            if (activeView.GetNoteFontDisplaySize(card.FontSize) == 9)
            {
                accountMergeButton.Checked = true;
            }
            else
            {
                accountSplitButton.Checked = true;
            }
            UpdateAttachmentButtons(null);
        }

        private void OnLoadSelectedCard(object sender, EventArgs e)
        {
            LoadSelectedCard();
        }

        private void OnNoteEditorLeave( object sender, EventArgs e )
        {
            // The note is saved when the editor loses focus, but only while the accounts panel is
            // hidden.
            if ((activeView != null) && !ribbonPanelAccounts.Visible)
            {
                activeView.SaveNote();
            }
        }

        /// <summary>
        /// Renames the selected card from accountSearchBox. An empty box or an unchanged name saves
        /// nothing. The kind is read before the rename so the title can be updated after the card
        /// is disposed.
        /// </summary>
        private void OnCardNameChanged2(object sender)
        {
            if (isDirty)
            {
                isDirty = false;
                return;
            }
            if (string.IsNullOrEmpty(accountSearchBox.Text))
            {
                return;
            }
            CardKind? kind = null;
            using (var card = new Card( wallet, selectedItem.Id ))
            {
                if (card == null)
                {
                    return; // shouldn't happen, but let's not crash if it does
                }
                if (string.Equals(card.Name, accountSearchBox.Text, StringComparison.CurrentCulture))
                {   // text didn't change
                    return;
                }
                kind = card.Kind;
                card.Name = accountSearchBox.Text;
                PersistenceExtensions.UpdateCardSafely(card, wallet);
            }
            SetCardTitle(accountSearchBox.Text, kind, false );
            SetItemText(accountSearchBox.Text, selectedItem.Id);
        }

        /// <summary>
        /// The password goes into the notes only when the dialog returns OK with a non-empty
        /// password, and the memory aid follows on its own line if requested.
        /// </summary>
        private void OnGeneratePasswordForNotesClick(object sender, EventArgs e)
        {
            using (var passwordDialog = new GeneratePasswordForm(false))
            {
                if (passwordDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                var generatedPassword = passwordDialog.GeneratedPassword;
                var generatedMemoryAid = passwordDialog.GeneratedMemoryAid;
                var copyMemoryAidToNotes = passwordDialog.CopyMemoryAidToNotes;
                if (!string.IsNullOrEmpty(generatedPassword))
                {
                    AppendToNotes(generatedPassword);
                    if ( copyMemoryAidToNotes && ( ! string.IsNullOrWhiteSpace( generatedMemoryAid ) ) )
                    {
                        AppendToNotes(generatedMemoryAid);
                    }
                }
            }
        }

        /// <summary>
        /// Appends text to the active view's content, putting a CRLF before it unless the content
        /// is empty. Without an active view nothing happens.
        /// </summary>
        private void AppendToNotes(string newText)
        {
            if (activeView == null)
            {
                return;
            }
            var rtfText = activeView.GetText();
            if (!string.IsNullOrEmpty(rtfText))
            {
                rtfText += "\r\n";
            }
            rtfText += newText;
            activeView.SetText(rtfText);
        }

        /// <summary>
        /// A read-only wallet disables both card ribbon bars and returns before anything is
        /// enabled.
        /// </summary>
        private void UpdateCardEditState( bool shortcut )
        {
            if (wallet.IsReadOnly)
            {
                ribbonBarAccounts.Enabled = false;
                ribbonBarAccountsTools.Enabled = false;
                return;
            }
            accountSearchBox.Enabled = true;
            accountAddButton.Enabled = ! shortcut;     // never allow changing shortcut card icon
        }

        /// <summary>
        /// The command parameter selects the icon range. 0 to 47 are standard icons, stored as
        /// StandardIcon. Up to 47 + CustomIconFileCount are custom icons named after the clicked
        /// button. Anything higher opens the emoji picker. With 5 custom icons, index 50 is custom
        /// and index 53 is emoji.
        /// </summary>
        private void OnCardIconSelected(object sender, EventArgs e)
        {
            int index = (int)(sender as ICommandSource).CommandParameter;
            if (index < 0 || index > CardIcons.LargeCardIconImageList.Images.Count)
            {
                return;
            }
            accountAddButton.Image = CardIcons.LargeCardIconImageList.Images[index];
            using (var card = new Card(wallet, selectedItem.Id))
            {
                if (card == null)
                {
                    return;
                }
                // A current emoji icon, found by its EmojiIconPrefix, is passed in without the
                // prefix so the picker can start from it. Cancelling returns without saving the
                // card.
                if (index > 47 + CardIcons.CustomIconFileCount)
                {
                    string emojiName = null;
                    if ( CardIcons.IsEmojiIconName( card.CustomIcon ))
                    {
                        emojiName = card.CustomIcon.Substring( CardIcons.EmojiIconPrefix.Length );
                    }
                    using (var emojiDialog = new EmojiPickerDialog(emojiName))
                    {
                        if (emojiDialog.ShowDialog() == DialogResult.OK)
                        {
                            card.CustomIcon = CardIcons.EmojiIconPrefix + emojiDialog.EmojiString;
                            PersistenceExtensions.UpdateCardSafely(card, wallet);
                            accountAddButton.Image = GetCardIconImage(selectedItem.Id, true, false);
                            UpdateEmojiItem(accountColorGallery, card.CustomIcon);
                            RefreshItemView(selectedItem.Id);
                        }
                        return;
                    }
                }
                if (index > 47)
                {
                    // The custom icon name comes from the clicked ButtonItem's Name, normalised
                    // before it is stored.
                    var tag = (sender as ButtonItem).Name;
                    CardIcons.NormalizeCustomIconName(ref tag);
                    card.CustomIcon = tag;
                }
                else
                {
                    card.StandardIcon = (StandardIcon)index;
                }
                PersistenceExtensions.UpdateCardSafely(card, wallet);
                UpdateEmojiItem(accountColorGallery, card.CustomIcon);
            }
            RefreshItemView(selectedItem.Id);
        }

        private void OnIconMenuOpening(object sender, EventArgs e)
        {
            // Scrolls the gallery to the first checked icon so the current choice is visible when
            // the menu opens.
            foreach (ButtonItem item in accountColorGallery.SubItems)
            {
                if (item.Checked)
                {
                    accountColorGallery.EnsureVisible(item);
                    return;
                }
            }
        }

        private void OnNotesSaveClick( object sender, EventArgs e )
        {
            // The note is saved before AttachFileToCard runs.
            activeView.SaveNote();
            AttachFileToCard();
        }

        private void OnExtractAttachmentClick4(object sender, EventArgs e)
        {
            extractAttachment();
        }

        private void OnOpenAttachmentClick( object sender, EventArgs e )
        {
            RemoveCardAttachment();
        }

        private void OnSmallNoteFontClick( object sender, EventArgs e )
        {
            var card = new Card( wallet, selectedItem.Id );
            if ( card == null )
            {
                return;
            }
            // The size is stored on the card first, and the font-size menu is then set from the
            // card's stored value.
            card.FontSize = -10;
            PersistenceExtensions.UpdateCardSafely( card, wallet );
            if ( activeView != null )
            {
                activeView.SetCardFontSizeMenuFromSize( card.FontSize );
            }
        }

        #endregion

    }
}
