/*
 * Renders a wallet card as a 312 by 184 pixel face bitmap, with a two-column details grid beside
 * it, and turns mouse activity on both into actions. ShowCard first tears down the previous card.
 * GetCardFaceBitmap then paints the background, border, background image, icon and gloss, and
 * LayoutManager.Layout groups the card kind's field display data into rows, sizes the rows and
 * draws labels and values on top. Each drawn label or value is stored as a CardFaceItem rectangle.
 * The mouse handlers hit-test those rectangles to open links, show tooltips for truncated text,
 * redraw the face with a hidden field toggled, and fill the copy-field context menu.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using DBWalletDotNet;
using eWallet.Properties;
using DevComponents.DotNetBar;
using ButtonRenderer = System.Windows.Forms.ButtonRenderer;
using CheckBox = DevComponents.DotNetBar.CheckBox;
using DataGridView = DevComponents.DotNetBar.Controls.DataGridViewX;
using Point = System.Drawing.Point;
using RadioButton = DevComponents.DotNetBar.RadioButton;
using TabPage=DevComponents.DotNetBar.TabItem;

namespace eWallet
{
    /// <summary>
    /// Card display for the standard view, built on CardDisplay, whose Wallet, CardId, panels, link
    /// openers and grid-filling helpers are used throughout.
    /// </summary>
    public class StandardViewDisplay : CardDisplay
    {
        #region Layout manager
        /// <summary>
        /// Measures and draws one card's fields onto a supplied Graphics and keeps a hit-test
        /// record for each drawn piece. The Graphics, the pen position and the row data are
        /// per-call state set by Layout, so the private helpers only work while Layout is running.
        /// The hit-test list outlives the call so that mouse handlers can query it.
        /// </summary>
        public class LayoutManager
        {
            private const int fieldHorizontalPadding = 2;
            /// <summary>
            /// Width in pixels used for the show/hide button of hidden-kind fields, both when
            /// sizing the justified label column and when drawing the button.
            /// </summary>
            private const int fieldIconSize = 38;
            /// <summary>
            /// Height in pixels of that show/hide button.
            /// </summary>
            private const int buttonHeight = 20;
            private const string fixedSpaceFont = "Courier New";
            /// <summary>
            /// Graphics of the bitmap being drawn. Layout sets it, and every measuring and drawing
            /// helper below reads it.
            /// </summary>
            private Graphics g;
            private Card card;
            private Wallet wallet;
            /// <summary>
            /// FieldRow objects in display order. CreateRows clears and refills this list at the
            /// start of each Layout.
            /// </summary>
            private ArrayList rows;
            /// <summary>
            /// Hit-test records for drawn labels and values, at most one label and one value record
            /// per field id. The list is kept across layouts so IsHiddenField can read the last
            /// drawn show/hide state. Only Clear empties it.
            /// </summary>
            private ArrayList cardFaceItems;
            /// <summary>
            /// Usable drawing width, that is, card width minus the margin.
            /// </summary>
            private int maxWidth;
            /// <summary>
            /// Vertical space available for rows (card height minus the margin). It feeds
            /// CalculateRowSpacing despite the name.
            /// </summary>
            private int rowWidth;
            /// <summary>
            /// Pen position of the next field. The draw methods advance it after each field and
            /// reset it to the left margin when a field ends its row.
            /// </summary>
            private float x;
            private float y;
            /// <summary>
            /// Extra vertical gap added after every row, so that rows spread over the free height.
            /// </summary>
            private int rowSpacing;
            private Color defaultColor = Color.Black;
            /// <summary>
            /// Width of the widest label among Justify-aligned fields. Justified values start after
            /// this width, so they line up in one column.
            /// </summary>
            private int labelWidth;
            /// <summary>
            /// One horizontal line of fields, with the height of its tallest field.
            /// </summary>
            private class FieldRow
            {
                private ArrayList fields;
                private int height;
                private int paddedHeight;

                public FieldRow()
                {
                }

                /// <summary>
                /// The list is created on the first add, so a row always holds at least one field
                /// once CreateRows has added it.
                /// </summary>
                public void AddField(FieldDisplayData field)
                {
                    if (fields == null)
                        fields = new ArrayList();
                    fields.Add(field);
                }

                public ArrayList Fields
                {
                    get { return fields; }
                }

                public int Height
                {
                    get { return height; }
                    // Setting Height also sets PaddedHeight 4 pixels taller. Drawing and row
                    // spacing use the padded value; for example, a height of 18 gives 22.
                    set
                    {
                        height = value;
                        paddedHeight = height + 4;
                    }
                }

                public int PaddedHeight
                {
                    get { return paddedHeight; }
                }
            }

            /// <summary>
            /// Font table indexed by FieldDisplayData.FontNumber: 0 is the small regular Tahoma
            /// used for every label, 1 is small bold, 2 is large bold, and 3 is fixed-space bold. A
            /// field's FontNumber must therefore be 0 to 3.
            /// </summary>
            private Font[] fonts;

            public LayoutManager(Wallet wallet, Card card)
            {
                this.wallet = wallet;
                this.card = card;

                fonts = new Font[4];
                Font fontVeryVerySmall = new Font("Tahoma", 8, FontStyle.Regular); fonts[0] = fontVeryVerySmall;
                Font fontSmall = new Font("Tahoma", 11, FontStyle.Bold); fonts[1] = fontSmall;
                Font fontLarge = new Font("Tahoma", 16, FontStyle.Bold); fonts[2] = fontLarge;
                Font fontVerySmallFixedSpace = new Font(fixedSpaceFont, 12, FontStyle.Bold); fonts[3] = fontVerySmallFixedSpace;
            }

            /// <summary>
            /// Lets one manager be reused for another card. Old rows are replaced on the next
            /// Layout, but old hit-test items remain until Clear is called or until they are
            /// overwritten by field id.
            /// </summary>
            public void SetWalletAndCard(Wallet wallet, Card card)
            {
                this.wallet = wallet;
                this.card = card;
            }

            /// <summary>
            /// Builds rows from the card kind's display data, computes row heights, row spacing and
            /// the justified label width, and then draws each row's fields left to right, stepping
            /// y down between rows. fieldId names the hidden field whose shown or hidden state is
            /// flipped in this drawing; -1 matches no field.
            /// </summary>
            public void Layout(Graphics g, long fieldId)
            {
                this.g = g;
                // With no rows, nothing is drawn and the hit-test items from any previous layout
                // are left unchanged.
                CreateRows();
                if ((rows == null) || (rows.Count <= 0))
                    return;

                // Drawing starts at the margin. With the 312 by 184 card and a margin of 6,
                // maxWidth is 306 and rowWidth is 178.
                maxWidth = cardWidth - cardMargin;
                rowWidth = cardHeight - cardMargin;
                x = cardMargin;
                y = cardMargin;

                // The order matters. Row spacing divides the height left after all padded row
                // heights, and the justified label width must be known before any Justify field is
                // drawn.
                CalculateRowHeights();
                rowSpacing = CalculateRowSpacing(rowWidth);
                CalculateLongestLabelWidth();

                // The card's text color is used when it is set, otherwise black. The brush is
                // shared by all fields and disposed at the end.
                Brush textBG = new SolidBrush(card.TextColor.HasValue ? card.TextColor.Value : defaultColor);
                g.TextRenderingHint = TextRenderingHint.AntiAlias;
                foreach (FieldRow rowObj in rows)
                {
                    int[] itemWidths;
                    CalculateItemWidths(rowObj, out itemWidths);
                    for (int fieldIndex = 0; fieldIndex < rowObj.Fields.Count; fieldIndex++)
                    {
                        // Only the first three fields of a row are drawn, matching the three slots
                        // that CalculateItemWidths fills.
                        if (fieldIndex >= 3)
                            break;
                        FieldDisplayData field = (FieldDisplayData)rowObj.Fields[fieldIndex];
                        if (field != null)
                        {
                            FieldKind fieldKind = card.GetFieldKind(field.FieldId);
                            string label = card.GetFieldLabel(field.FieldId);
                            string fieldValue = GetFieldValueForDisplay(field);
                            // Icon fields draw the logo only when a logo image exists; otherwise
                            // they fall through to DrawField as plain text. HardToRemember and
                            // HardToGuess fields get a show/hide button.
                            if ((fieldKind == FieldKind.Icon) && IsIconVisible())
                                DrawIcon(field, rowObj.PaddedHeight);
                            else if ((fieldKind == FieldKind.HardToRemember) || (fieldKind == FieldKind.HardToGuess))
                                DrawHiddenField(field, label, fieldValue, textBG, rowObj.PaddedHeight, itemWidths[fieldIndex], fieldId == field.FieldId);
                            else
                                DrawField(field, label, fieldValue, textBG, rowObj.PaddedHeight, itemWidths[fieldIndex]);
                        }
                    }
                }

                textBG.Dispose();
            }

            /// <summary>
            /// Emptying the hit-test items also forgets any toggled hidden state, so the next
            /// layout falls back to the wallet or card HiddenFields setting.
            /// </summary>
            public void Clear()
            {
                if (rows != null)
                    rows.Clear();

                if (cardFaceItems != null)
                    cardFaceItems.Clear();
            }

            /// <summary>
            /// Groups the display data's fields into rows in order. A field whose
            /// StartRowAfterField is true ends its row. For example, fields A (false), B (true), C
            /// (true) and D give the rows [A, B], [C] and [D].
            /// </summary>
            private void CreateRows()
            {
                if (rows != null)
                    rows.Clear();

                // Display data is picked from the shared table by the card kind's numeric value.
                CardDisplayData displayData = (CardDisplay.displayData)[(int)card.Kind.Value];
                if (displayData.GetFieldData() == null)
                    return;
                bool startNewRow = false;
                foreach (FieldDisplayData data in displayData.GetFieldData())
                {
                    if (rows == null)
                        rows = new ArrayList();
                    FieldRow row;
                    if ((rows.Count <= 0) || (startNewRow == true))
                    {
                        row = new FieldRow();
                        row.AddField(data);
                        rows.Add(row);
                    }
                    else
                    {
                        row = (FieldRow)rows[rows.Count-1];
                        row.AddField(data);
                    }
                    // The flag of the current field decides whether the next field opens a new
                    // row.
                    startNewRow = data.StartRowAfterField;
                }
            }

            /// <summary>
            /// Sets each row's height to the tallest field in it. Rows only grow here, since
            /// FieldRow starts at 0 and is raised to each larger field height.
            /// </summary>
            private void CalculateRowHeights()
            {
                foreach (FieldRow row in rows)
                {
                    {
                        foreach (FieldDisplayData field in row.Fields)
                        {
                            int maxLineHeight = 0;
                            FieldKind fieldKind = card.GetFieldKind(field.FieldId);
                            if ((fieldKind == FieldKind.Icon) && IsIconVisible())
                            { 
                                // A visible logo contributes its image height.
                                Image image = GetCreditCardLogo();
                                if (image != null)
                                    maxLineHeight = image.Height;
                            }
                            else
                            {
                                string label = card.GetFieldLabel(field.FieldId);
                                string fieldValue = GetFieldValueForDisplay(field);
                                // Fields with no value add no height, which matches the draw
                                // methods: they draw nothing for empty values.
                                if (string.IsNullOrEmpty(fieldValue))
                                    continue;
                                string text = string.Empty;
                                string label1 = string.Empty;
                                // Hidden-kind fields are measured as "Show " plus the label in the
                                // field's font, standing in for the button and the hidden text.
                                if ((fieldKind == FieldKind.HardToRemember) || (fieldKind == FieldKind.HardToGuess))
                                    text = "Show " + label;
                                else
                                {
                                    if (field.ShowLabel)
                                        label1 = label + ": ";
                                    text = fieldValue;
                                }
                                Size stringSize;
                                if (field.WordWrap)
                                {
                                    StringFormat stringFormat = new StringFormat();
                                    stringFormat.Alignment = StringAlignment.Near;
                                    // Word-wrapped text is measured within maxWidth, so a long
                                    // value grows taller instead of wider.
                                    stringSize = g.MeasureString(text, fonts[field.FontNumber], maxWidth, stringFormat).ToSize();
                                }
                                else
                                   stringSize = g.MeasureString(text, fonts[field.FontNumber]).ToSize();
                                
                                Size labelSize = new Size(0,0);
                                if (field.ShowLabel)
                                    labelSize = g.MeasureString(label1, fonts[0]).ToSize();
                                // Label-over-value alignments stack the label and value, so their
                                // heights add. All other alignments place the two side by side, so
                                // the taller one counts.
                                if ((field.Alignment == FieldAlignment.CenterLabelOverCenterValue) || (field.Alignment == FieldAlignment.LeftLabelOverCenterValue) || (field.Alignment == FieldAlignment.LeftLabelOverIndentValue))
                                    maxLineHeight = labelSize.Height + stringSize.Height;
                                else if (stringSize.Height > labelSize.Height)
                                    maxLineHeight = stringSize.Height;
                                else
                                    maxLineHeight = labelSize.Height;
                            }
                            if (maxLineHeight > row.Height)
                                row.Height = maxLineHeight;
                        }
                    }
                }
            }

            /// <summary>
            /// Spreads the height left over after all padded row heights evenly across the rows.
            /// For example, an available height of 178 with padded rows of 24, 30 and 20 leaves
            /// 104, so each row gets 34. If the rows need more than the available height, the
            /// spacing is 0.
            /// </summary>
            private int CalculateRowSpacing(int availableWidth)
            {
                int totalWidth = 0;
                foreach (FieldRow row in rows)
                    totalWidth += row.PaddedHeight;
                int rSpacing = 0;
                if (availableWidth > totalWidth)
                {
                    rSpacing = availableWidth - totalWidth;
                    return rSpacing / rows.Count;
                }
                return rSpacing;
            }

            /// <summary>
            /// Draws the logo right-aligned against maxWidth at the current row top, then either
            /// moves to the next row or moves x past the logo.
            /// </summary>
            private void DrawIcon(FieldDisplayData field, int rowHeight)
            {
                Image image = GetCreditCardLogo();
                if (image != null)
                {
                    int left = maxWidth - image.Width;
                    g.DrawImage(image, (float)left, y);
                }

                if (field.StartRowAfterField)
                {
                    x = cardMargin;
                    y += (rowHeight + rowSpacing);
                    return;
                }
                x += image.Width;
            }

            /// <summary>
            /// The logo counts as visible only when a logo image is found for the card's value in
            /// field 32790.
            /// </summary>
            private bool IsIconVisible()
            {
                Image image = GetCreditCardLogo();
                if (image == null)
                    return false;
                return true;
            }

            /// <summary>
            /// Fills up to three column widths for a row. A single field gets the whole width.
            /// Otherwise each field starts with an equal share of maxWidth; if any field's natural
            /// width (the larger of its label and value) exceeds that share, each field gets its
            /// natural width plus an equal part of the space left over.
            /// </summary>
            private void CalculateItemWidths(FieldRow row, out int[] itemWidths)
            {
                itemWidths = new int[3];
                if (row.Fields.Count < 1)
                    return;
                if (row.Fields.Count == 1)
                {
                    itemWidths[0] = maxWidth;
                    return;
                }
                // Equal share; for example, two fields in 306 pixels get 153 each.
                int itemWidth = maxWidth/row.Fields.Count;
                for (int i = 0; i < row.Fields.Count; i++)
                    itemWidths[i] = itemWidth;

                int[] calculatedItemWidths = new int[3];
                int index=0;
                foreach (FieldDisplayData item in row.Fields)
                {
                    if (index >= 3)
                        break;
                    string label = string.Empty;
                    Size labelSize = new Size(0, 0);
                    if (item.ShowLabel)
                    {
                        label = card.GetFieldLabel(item.FieldId) + ": ";
                        labelSize = g.MeasureString(label, fonts[0]).ToSize();
                    }
                    
                    string fieldValue = GetFieldValueForDisplay(item);
                    Size fieldValueSize;

                    // A visible logo is sized by the image itself rather than by text.
                    if ((card.GetFieldKind(item.FieldId) == FieldKind.Icon) && IsIconVisible())
                    {
                        fieldValueSize = new Size(0, 0);
                        Image image = GetCreditCardLogo();
                        if (image != null)
                        {
                            fieldValueSize.Width = image.Width;
                            fieldValueSize.Height = image.Height;
                        }
                    }
                    else if (item.WordWrap)
                        fieldValueSize = g.MeasureString(fieldValue, fonts[item.FontNumber], maxWidth).ToSize();
                    else
                       fieldValueSize = g.MeasureString(fieldValue, fonts[item.FontNumber]).ToSize();

                    // A field's natural width is the wider of its measured label and its measured
                    // value.
                    int size = (fieldValueSize.Width > labelSize.Width) ? fieldValueSize.Width : labelSize.Width ;
                    calculatedItemWidths[index] = size;
                    index++;
                }
                
                // Tweak width of credit card number field, if necessary
                for (int j = 0; j < row.Fields.Count; j++)
                {
                    FieldDisplayData field = (FieldDisplayData)row.Fields[j];
                    if (field == null)
                        continue;
                    // When a visible logo sits after another field, the field before it is capped
                    // at maxWidth minus the logo's width so both can fit. For example, a 60-pixel
                    // logo caps a 280-pixel neighbour to 246.
                    if ((card.GetFieldKind(field.FieldId) == FieldKind.Icon) && IsIconVisible())
                    {
                        if (((j - 1) >= 0) && (j <= 3))
                        {
                            int width = maxWidth - calculatedItemWidths[j];
                            if (calculatedItemWidths[j - 1] > width)
                                calculatedItemWidths[j - 1] = width;
                        }
                    }
                }

                // For example, natural widths of 200 and 60 against a share of 153 trigger the
                // recalculation. The total is 260, the extra is (306 - 260) / 2 = 23, and the
                // widths become 223 and 83.
                bool recalcWidths = false;
                int total = 0;
                foreach (int calulatedWidth in calculatedItemWidths)
                {
                    total += calulatedWidth;
                    if (calulatedWidth > itemWidth)
                        recalcWidths= true;
                }
                if (recalcWidths)
                {
                    // The extra can be negative when the natural widths exceed maxWidth. For
                    // example, 250 + 100 gives -22 each, so every width shrinks and
                    // DrawTruncatedString adds ellipses.
                    int extraSpaceWidth = (maxWidth-total)/row.Fields.Count;
                    for (int k = 0; k < row.Fields.Count; k++)
                        itemWidths[k] = calculatedItemWidths[k] + extraSpaceWidth;
                }
            }

            /// <summary>
            /// Finds the widest label among Justify fields, skipping visible logo fields.
            /// Hidden-kind fields count the fixed button width instead of their text. Fields
            /// without a shown label count as 0.
            /// </summary>
            private void CalculateLongestLabelWidth()
            {
                labelWidth = 0;
                foreach (FieldRow row in rows)
                {
                    foreach (FieldDisplayData field in row.Fields)
                    {
                        FieldKind fieldKind = card.GetFieldKind(field.FieldId);
                        if ((fieldKind != FieldKind.Icon) || !IsIconVisible())
                            if (field.Alignment == FieldAlignment.Justify)
                            {
                                bool isHiddenLabelField = false;
                                if ((fieldKind == FieldKind.HardToRemember) || (fieldKind == FieldKind.HardToGuess))
                                    isHiddenLabelField = true;

                                Size labelSize = new Size(0, 0);
                                if (field.ShowLabel)
                                    if (isHiddenLabelField)
                                    {
                                        labelSize.Width = fieldIconSize;
                                        labelSize.Height = buttonHeight;
                                    }
                                    else
                                    {
                                        string text = card.GetFieldLabel(field.FieldId) + ":";
                                        labelSize = g.MeasureString(text, fonts[0]).ToSize();
                                    }

                                if (labelSize.Width > labelWidth)
                                    labelWidth = labelSize.Width;
                            }
                    }
                }
            }

            /// <summary>
            /// Draws a hidden-kind field as a show/hide button followed by either its real value or
            /// its label, and records both hit-test rectangles. Like DrawField, it then advances x,
            /// or moves to the next row. When the value is empty, nothing is drawn, but the
            /// position still advances.
            /// </summary>
            private void DrawHiddenField(FieldDisplayData field, string label, string fieldValue, Brush textBG, int rowHeight, int itemWidth, bool isActive)
            {
                RectangleF rect = new RectangleF(x, y, itemWidth, rowHeight);

                bool isHiddenField = false;
                FieldKind fieldKind = card.GetFieldKind(field.FieldId);
                if ((fieldKind == FieldKind.HardToRemember) || (fieldKind == FieldKind.HardToGuess))
                    isHiddenField = true;
                // The state comes from the previous layout's button record, or from the wallet or
                // card default. When this field is the one clicked (isActive), the state is
                // flipped for this drawing.
                bool isHidden = IsHiddenField(field.FieldId);
                if (isActive)
                    isHidden = !isHidden;

                string labelString = string.Empty;
                Size labelSize = new Size(0, 0);
                if (isHiddenField)
                {
                    // Hidden fields offer the show text and shown fields offer the hide text,
                    // taken from resources.
                    labelString = isHidden ? Resources.ButtonShowText : Resources.ButtonHideText;
                    labelSize.Width = fieldIconSize;
                    labelSize.Height = buttonHeight;
                }
                else
                {
                    labelString = label + ":";
                    labelSize = g.MeasureString(labelString, fonts[0]).ToSize();
                }

                string text = string.Empty;
                // While the field is hidden, its label is drawn in the value position instead of
                // the secret value.
                if (isHiddenField)
                    text = isHidden ? label : fieldValue;
                else
                    text = fieldValue;

                Size fieldValueSize;
                if (field.WordWrap)
                {
                    StringFormat stringFormat = new StringFormat();
                    stringFormat.Alignment = StringAlignment.Near;
                    fieldValueSize = g.MeasureString(text, fonts[field.FontNumber], itemWidth, stringFormat).ToSize();
                }
                else
                    fieldValueSize = g.MeasureString(text, fonts[field.FontNumber]).ToSize();

                if (!string.IsNullOrEmpty(fieldValue))
                {
                    // Center places label plus value in the middle. For example, with maxWidth
                    // 306, a 120-pixel value and a 40-pixel label, X = (306 - 120 - 40) / 2 = 73.
                    // Right gives 306 - 160 = 146.
                    if (field.Alignment == FieldAlignment.Center)
                        rect.X = (maxWidth - fieldValueSize.Width - labelSize.Width)/2;
                    else if (field.Alignment == FieldAlignment.Right)
                        rect.X = maxWidth - fieldValueSize.Width - labelSize.Width;

                    if ((field.Alignment == FieldAlignment.CenterLabelOverCenterValue) || (field.Alignment == FieldAlignment.LeftLabelOverCenterValue) || (field.Alignment == FieldAlignment.LeftLabelOverIndentValue))
                        rect.Height = labelSize.Height;
                    else
                        rect.Height = fieldValueSize.Height;

                    // For justified hidden fields, the button is pushed so that its right edge
                    // meets the end of the shared label column. With labelWidth 70, X moves by 70
                    // + 2 - 38 = 34.
                    if (field.Alignment == FieldAlignment.Justify)
                        if (isHiddenField)
                            rect.X += labelWidth + fieldHorizontalPadding - labelSize.Width;
                        else
                            rect.Width = labelWidth + fieldHorizontalPadding;
                    
                    StringFormat stringFormat = new StringFormat();
                    try
                    {
                        if (field.Alignment == FieldAlignment.CenterLabelOverCenterValue)
                            stringFormat.Alignment = StringAlignment.Center;
                        else if (field.Alignment == FieldAlignment.Justify)
                        {
                            stringFormat.Alignment = StringAlignment.Far;
                            stringFormat.LineAlignment = StringAlignment.Far;
                        }
                        else if ((field.Alignment == FieldAlignment.Center) || (field.Alignment == FieldAlignment.Left) || (field.Alignment == FieldAlignment.Right))
                            stringFormat.LineAlignment = StringAlignment.Far;
                        else
                            stringFormat.Alignment = StringAlignment.Near;

                        if (isHiddenField)
                        {
                            // Older Windows versions render a DotNetBar button into a temporary
                            // bitmap and paint that bitmap. Newer ones use the themed
                            // ButtonRenderer. Both paths use the same button rectangle.
                            if (Environment.OSVersion.Version.Major < 6) // before vista
                            {
                                ButtonX button = new ButtonX();
                                button.Width = labelSize.Width;
                                button.Height = labelSize.Height;
                                button.Text = labelString;
                                button.Style = eDotNetBarStyle.Office2000;
                                Bitmap bitmap = new Bitmap(button.Width, button.Height);
                                button.DrawToBitmap(bitmap, new Rectangle(0, 0, button.Width, button.Height));
                                g.DrawImage(bitmap, rect.X, rect.Y);
                                bitmap.Dispose();
                                button.Dispose();
                            }
                            else
                            {
                                ButtonRenderer.DrawButton(g, new Rectangle((int) rect.X, (int) rect.Y, labelSize.Width, labelSize.Height),
                                    labelString, fonts[0], TextFormatFlags.HorizontalCenter, false, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
                            }
                            // The button record carries label = true and the hidden state shown on
                            // it. IsHiddenField reads this record on the next layout, and the
                            // click handler reads it to know the new state.
                            AddCardFaceItem(field.FieldId, fieldKind,new RectangleF(rect.X, rect.Y, labelSize.Width, labelSize.Height), true, isHidden, null);
                        }
                        else
                        {
                            // Non-hidden kinds draw an ordinary truncated "Label:" text instead of
                            // a button.
                            DrawTruncatedString(labelString, fonts[0], textBG, rect, stringFormat);
                            AddCardFaceItem(field.FieldId, fieldKind, new RectangleF(rect.X, rect.Y, rect.Width, rect.Height), true, false, null);
                        }
                    }
                    finally
                    {
                        if (stringFormat != null)
                            stringFormat.Dispose();
                    }
                    // Moves the rectangle from the label to the value. Stacked alignments go down
                    // by the label height. Justify skips past the button or the label column plus
                    // padding and takes the rest of the item width. Other alignments move right by
                    // the label width.
                    if ((field.Alignment == FieldAlignment.CenterLabelOverCenterValue) || (field.Alignment == FieldAlignment.LeftLabelOverCenterValue) || (field.Alignment == FieldAlignment.LeftLabelOverIndentValue))
                        rect.Y += labelSize.Height;
                    else if (field.Alignment == FieldAlignment.Justify)
                        if (isHiddenField)
                        {
                            rect.X += labelSize.Width + fieldHorizontalPadding;
                            rect.Width = itemWidth - labelSize.Width;
                        }
                        else
                        {
                            rect.X += (rect.Width + fieldHorizontalPadding);
                            rect.Width = (itemWidth - rect.Width);
                        }
                    else
                        rect.X += labelSize.Width;

                    // LeftLabelOverIndentValue indents the value 10 pixels under its label.
                    if (field.Alignment == FieldAlignment.LeftLabelOverIndentValue)
                    {
                        rect.X += 10;
                        rect.Width -= 10;
                    }

                    // The value rectangle's height is always the measured value height, whatever
                    // height the label used.
                    rect.Height = fieldValueSize.Height;

                    StringFormat detailsFieldTextStringFormat = new StringFormat();
                    try
                    {
                        detailsFieldTextStringFormat.Alignment = StringAlignment.Near;
                        if ((field.Alignment == FieldAlignment.CenterLabelOverCenterValue) || (field.Alignment == FieldAlignment.LeftLabelOverCenterValue))
                            detailsFieldTextStringFormat.Alignment = StringAlignment.Center;
                        DrawTruncatedString(text, fonts[field.FontNumber], textBG, rect, detailsFieldTextStringFormat);
                        AddCardFaceItem(field.FieldId, fieldKind, new RectangleF(rect.X, rect.Y, rect.Width, rect.Height), false, false, null);
                    }
                    finally
                    {
                        if (detailsFieldTextStringFormat!= null)
                            detailsFieldTextStringFormat.Dispose();
                    }
                }

                // Advances to the next field position. A row-ending field resets x and moves y
                // down one padded row plus the spacing. Fixed-width alignments advance by the item
                // width. Side-by-side alignments advance by their measured label and value widths.
                if (field.StartRowAfterField)
                {
                    x = cardMargin;
                    y += (rowHeight + rowSpacing);
                }
                else if(field.Alignment == FieldAlignment.CenterLabelOverCenterValue)
                    x += itemWidth;
                else if(field.Alignment == FieldAlignment.LeftLabelOverCenterValue)
                    x += itemWidth;
                else if (field.Alignment == FieldAlignment.LeftLabelOverIndentValue)
                    x += itemWidth;
                else if (field.Alignment == FieldAlignment.Justify)
                    x += itemWidth;
                else
                    x += labelSize.Width + fieldValueSize.Width;
            }

            /// <summary>
            /// Draws an ordinary field, with an optional "Label:" and then its value, positioned
            /// according to the field's alignment, and records hit-test rectangles. Link-like
            /// values are drawn blue and underlined. The value record stores whether the text was
            /// cut off with an ellipsis.
            /// </summary>
            private void DrawField(FieldDisplayData field, string label, string fieldValue, Brush textBG, int rowHeight, int itemWidth)
            {
                RectangleF rect = new RectangleF(x, y, itemWidth, rowHeight);
                string labelString = string.Empty;
                Size labelSize = new Size(0, 0);
                if (field.ShowLabel)
                {
                    labelString = label + ":";
                    labelSize = g.MeasureString(labelString, fonts[0]).ToSize();
                }
                string text = fieldValue;

                Size fieldValueSize;

                if (field.WordWrap)
                {
                    StringFormat stringFormat = new StringFormat();
                    stringFormat.Alignment = StringAlignment.Near;
                    fieldValueSize = g.MeasureString(text, fonts[field.FontNumber], itemWidth, stringFormat).ToSize();
                }
                else
                    fieldValueSize = g.MeasureString(text, fonts[field.FontNumber]).ToSize();

                FieldKind fieldKind = card.GetFieldKind(field.FieldId);

                // Empty values draw nothing and record nothing, but the position still advances
                // below.
                if (!string.IsNullOrEmpty(fieldValue))
                {
                    if (field.Alignment == FieldAlignment.Center)
                        rect.X = (maxWidth - fieldValueSize.Width - labelSize.Width) / 2;
                    else if (field.Alignment == FieldAlignment.Right)
                        rect.X = maxWidth - fieldValueSize.Width - labelSize.Width;
                    if (field.ShowLabel)
                     {

                        if ((field.Alignment == FieldAlignment.CenterLabelOverCenterValue) || (field.Alignment == FieldAlignment.LeftLabelOverCenterValue) || (field.Alignment == FieldAlignment.LeftLabelOverIndentValue))
                            rect.Height = labelSize.Height;
                        else
                            rect.Height = fieldValueSize.Height;

                        // Justify gives the label the shared label column width plus padding, so
                        // values of all justified fields start at the same x.
                        if (field.Alignment == FieldAlignment.Justify)
                            rect.Width = labelWidth + fieldHorizontalPadding;

                        StringFormat labelStringFormat = new StringFormat();
                        try
                        {
                            if (field.Alignment == FieldAlignment.CenterLabelOverCenterValue)
                                labelStringFormat.Alignment = StringAlignment.Center;
                            else if (field.Alignment == FieldAlignment.Justify)
                            {
                                labelStringFormat.Alignment = StringAlignment.Far;
                                labelStringFormat.LineAlignment = StringAlignment.Far;
                            }
                            else if ((field.Alignment == FieldAlignment.Center) || (field.Alignment == FieldAlignment.Left) || (field.Alignment == FieldAlignment.Right))
                                labelStringFormat.LineAlignment = StringAlignment.Far;
                            else
                                labelStringFormat.Alignment = StringAlignment.Near;

                            DrawTruncatedString(labelString, fonts[0], textBG, rect, labelStringFormat);

                            // The recorded label rectangle is moved to where the text actually
                            // sits under Far or Center alignment. This keeps hover and click hits
                            // on the text rather than the whole column.
                            RectangleF labelRect = new RectangleF(rect.X, rect.Y, labelSize.Width, rect.Height);
                            if (labelStringFormat.Alignment == StringAlignment.Far)
                            {
                                if (labelRect.Width < rect.Width)
                                    labelRect.X = rect.X + rect.Width - labelRect.Width;
                            }
                            else if ((labelStringFormat.Alignment == StringAlignment.Center) && (labelRect.Width < rect.Width))
                                labelRect.X = rect.X + (rect.Width - labelRect.Width) / 2;

                            AddCardFaceItem(field.FieldId, fieldKind, labelRect, true, false, null);
                        }
                        finally
                        {
                            if (labelStringFormat != null)
                                labelStringFormat.Dispose();
                        }

                        // Moves past the label in the same way as DrawHiddenField: down for
                        // stacked alignments, past the label column for Justify, and right by the
                        // label width otherwise.
                        if ((field.Alignment == FieldAlignment.CenterLabelOverCenterValue) || (field.Alignment == FieldAlignment.LeftLabelOverCenterValue) || (field.Alignment == FieldAlignment.LeftLabelOverIndentValue))
                            rect.Y += labelSize.Height;
                        else if (field.Alignment == FieldAlignment.Justify)
                        {
                            rect.X += (rect.Width + fieldHorizontalPadding);
                            rect.Width = (itemWidth - rect.Width);
                        }
                        else
                            rect.X += labelSize.Width;
                    }

                    if (field.Alignment == FieldAlignment.LeftLabelOverIndentValue)
                    {
                        rect.X += 10;
                        rect.Width -= 10;
                    }

                    rect.Height = fieldValueSize.Height;

                    StringFormat fieldValueStringFormat = new StringFormat();
                    try
                    {
                        fieldValueStringFormat.Alignment = StringAlignment.Near;
                        if ((field.Alignment == FieldAlignment.CenterLabelOverCenterValue) || (field.Alignment == FieldAlignment.LeftLabelOverCenterValue))
                            fieldValueStringFormat.Alignment = StringAlignment.Center;
                        Brush brush;
                        Font font;
                        // Web logins, URLs, e-mail addresses, and phone numbers when
                        // IsSkypeInstalled returns true are drawn as links. The mouse handlers
                        // treat exactly these kinds as clickable.
                        if ((fieldKind == FieldKind.WebLogin) || (fieldKind == FieldKind.Url) || (fieldKind == FieldKind.Email) ||
                            (fieldKind == FieldKind.Phone && NAIboCWO2UxrObq9ugb.Utilities.IsSkypeInstalled()))
                        {
                            brush = new SolidBrush(Color.Blue);
                            font = new Font(fonts[field.FontNumber].FontFamily, fonts[field.FontNumber].Size, fonts[field.FontNumber].Style | FontStyle.Underline);
                        }
                        else
                        {
                            brush = textBG;
                            font = fonts[field.FontNumber];
                        }


                        // The ellipsis flag is stored on the value record. SelectHoverItem uses it
                        // to decide whether hovering shows the full text.
                        bool hasEllipses = DrawTruncatedString(text, font, brush, rect, fieldValueStringFormat);
                        RectangleF fieldValueRect = new RectangleF(rect.X, rect.Y, fieldValueSize.Width, rect.Height);
                        if ((fieldValueStringFormat.Alignment == StringAlignment.Center) && (fieldValueSize.Width < rect.Width))
                            fieldValueRect.X = rect.X + (rect.Width - (float) fieldValueSize.Width)/2;
                        AddCardFaceItem(field.FieldId, fieldKind, fieldValueRect, false, false, hasEllipses);
                        // Only the link brush and underlined font are created here. The shared
                        // text brush and the table fonts are owned elsewhere and must not be
                        // disposed.
                        if (brush != textBG)
                        {
                            brush.Dispose();
                            font.Dispose();
                        }
                    }
                    finally
                    {
                        if (fieldValueStringFormat != null) 
                            fieldValueStringFormat.Dispose();
                    }
                }

                if (field.StartRowAfterField)
                {
                    x = cardMargin;
                    y += (rowHeight + rowSpacing);
                }
                else if (field.Alignment == FieldAlignment.CenterLabelOverCenterValue)
                    x += itemWidth;
                else if (field.Alignment == FieldAlignment.LeftLabelOverCenterValue)
                    x += itemWidth;
                else if (field.Alignment == FieldAlignment.LeftLabelOverIndentValue)
                    x += itemWidth;
                else if (field.Alignment == FieldAlignment.Justify)
                    x += itemWidth;
                else
                    x += labelSize.Width + fieldValueSize.Width;
            }

            /// <summary>
            /// Draws text clipped to the rectangle with an ellipsis trim, and returns true when the
            /// text did not fit. The check counts the characters that fit in the rectangle; for
            /// example, 32 of 40 characters fitting returns true.
            /// </summary>
            private bool DrawTruncatedString(string text, Font font, Brush textBG, RectangleF rect, StringFormat stringFormat)
            {
                int charactersFitted;
                int linesFitted;
                g.MeasureString(text, font, new SizeF(rect.Width, rect.Height), stringFormat, out charactersFitted, out linesFitted);
                StringFormat truncEllipsis = new StringFormat(stringFormat);
                truncEllipsis.Trimming = StringTrimming.EllipsisCharacter;
                g.DrawString(text, font, textBG, rect, truncEllipsis);
                truncEllipsis.Dispose();
                return charactersFitted < text.Length;
            }

            /// <summary>
            /// Looks up a logo whose CreditCardType matches, ignoring case, the card's value in
            /// field 32790. The loop does not stop at a match, so the last matching entry wins. An
            /// empty or missing value gives null.
            /// </summary>
            private Image GetCreditCardLogo()
            {
                string ccType = card.GetFieldValue(32790);
                if (string.IsNullOrEmpty(ccType))
                    return null;
                Image image = null;
                foreach (CardDisplay.CreditCardLogo ccLogo in CardDisplay.creditCardLogos)
                {
                    if (string.Equals(ccType, ccLogo.CreditCardType, StringComparison.CurrentCultureIgnoreCase))
                        image = (Image)Resources.ResourceManager.GetObject(ccLogo.Resource);
                }
                return image;
            }

            /// <summary>
            /// Returns the field's stored value. Date fields with a value are turned into the
            /// current culture's short date form.
            /// </summary>
            private string GetFieldValueForDisplay(FieldDisplayData field)
            {
                string fieldValue = card.GetFieldValue(field.FieldId);
                FieldKind fieldKind = card.GetFieldKind(field.FieldId);
                if ((fieldKind == FieldKind.Date) && (!string.IsNullOrEmpty(fieldValue)))
                    fieldValue = Card.DateFromFieldValue(fieldValue).ToShortDateString();
                return fieldValue;
            }

            /// <summary>
            /// Hit-test records are keyed by field id together with the label flag. Redrawing
            /// updates the existing record rather than adding a duplicate.
            /// </summary>
            private void AddCardFaceItem(int fieldId, FieldKind fieldKind, RectangleF fieldRect, bool label, bool hidden, bool? hasEllipses)
            {
                if (cardFaceItems == null)
                    cardFaceItems = new ArrayList();
                if (!UpdateCardFaceItem(fieldId, fieldKind, fieldRect, label, hidden, hasEllipses))
                    AddNewCardFaceItem(fieldId, fieldKind, fieldRect, label, hidden, hasEllipses);
            }

            /// <summary>
            /// When hasEllipses is null, as for labels and buttons, the new record keeps
            /// HasEllipsis false.
            /// </summary>
            private RectangleF AddNewCardFaceItem(int fieldId, FieldKind fieldKind, RectangleF fieldRect, bool label, bool hidden, bool? hasEllipses)
            {
                CardFaceItem cardFaceItem = new CardFaceItem(fieldId, fieldKind, fieldRect, label, hidden);
                if (hasEllipses!=null)
                    cardFaceItem.HasEllipsis = hasEllipses.Value;    
                cardFaceItems.Add(cardFaceItem);
                return fieldRect;
            }

            /// <summary>
            /// Updates the first record with the same field id and label flag. When hasEllipses is
            /// null, the record's previous HasEllipsis is kept.
            /// </summary>
            private bool UpdateCardFaceItem(int fieldId, FieldKind fieldKind, RectangleF fieldRect, bool label, bool hidden, bool? hasEllipses)
            {
                foreach (CardFaceItem cardFaceItem in cardFaceItems)
                    if (cardFaceItem.FieldId == fieldId && cardFaceItem.Label == label)
                    {
                        cardFaceItem.FldKind = fieldKind;
                        cardFaceItem.Location = fieldRect;
                        cardFaceItem.Label = label;
                        cardFaceItem.Hidden = hidden;
                        if (hasEllipses != null)
                            cardFaceItem.HasEllipsis = hasEllipses.Value;
                        return true;
                    }
                return false;
            }

            /// <summary>
            /// Returns the first record whose rectangle contains the point, edges included, in
            /// insertion order. Coordinates are in card-bitmap space. Returns null before any
            /// layout or after Clear.
            /// </summary>
            public CardFaceItem GetCardFaceItemAtLocation(int x, int y)
            {
                if (cardFaceItems == null)
                    return null;
                foreach (CardFaceItem cardFaceItem in cardFaceItems)
                {
                    if (x >= cardFaceItem.Location.X && x <= cardFaceItem.Location.X+cardFaceItem.Location.Width)
                        if (y >= cardFaceItem.Location.Y && y <= cardFaceItem.Location.Y+cardFaceItem.Location.Height)
                            return cardFaceItem;
                }
                return null;
            }

            /// <summary>
            /// Resolves a field's hidden state in priority order: the label or button record from
            /// the last drawing, then the wallet-wide HiddenFields setting when it has a value,
            /// then the card's own setting.
            /// </summary>
            private bool IsHiddenField(long fieldId)
            {
                if (cardFaceItems != null)
                {
                    foreach (CardFaceItem cardFaceItem in cardFaceItems)
                    {
                        if (cardFaceItem.FieldId == fieldId && cardFaceItem.Label == true)
                            return cardFaceItem.Hidden;
                    }
                }

                if (wallet.Cards.HiddenFields.HasValue)
                    return (wallet.Cards.HiddenFields == ShowHide.Hide);
                return (card.HiddenFields == ShowHide.Hide);
            }
        }
        #endregion

        /// <summary>
        /// Details grid that notes, while painting, whether each cell's text overflows its cell.
        /// The CellMouseEnter tooltip depends on these flags.
        /// </summary>
        private class DetailsGrid : DataGridView
        {
            public DetailsGrid()
            {
            }

            /// <summary>
            /// Column 0 sets the label's ellipsis flag and any other column sets the value's flag
            /// on the CardFieldInfo held in the row's Tag.
            /// </summary>
            protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
            {
                base.OnCellPainting(e);
                DataGridViewRow dataGridViewRow = Rows[e.RowIndex];
                CardFieldInfo cardFieldInfo = (CardFieldInfo)dataGridViewRow.Tag;
                if (e.ColumnIndex == 0)
                {
                    cardFieldInfo.HasEllipsisOnLabel = IsTextTruncated(e);
                    return;
                }
                cardFieldInfo.HasEllipsisOnValue = IsTextTruncated(e);
            }

            /// <summary>
            /// Text counts as truncated when its measured single-line width at the cell size
            /// exceeds the cell width. Non-string values count as not truncated.
            /// </summary>
            private static bool IsTextTruncated(DataGridViewCellPaintingEventArgs e)
            {
                string text = e.Value as string;
                if (text == null)
                    return false;
                Size textSize = TextRenderer.MeasureText(e.Graphics, text, e.CellStyle.Font, e.CellBounds.Size);
                return textSize.Width > e.CellBounds.Width;
            }
        }

        /// <summary>
        /// One hit-test rectangle on the card face, for either a field's label or button (Label
        /// true) or its value (Label false). It carries the field kind, the hidden state and
        /// whether the text was cut off.
        /// </summary>
        public class CardFaceItem
        {
            private int fieldId;
            private FieldKind fieldKind;
            private RectangleF location;
            private bool label;
            private bool hidden;
            private bool hasEllipsis;

            public bool HasEllipsis
            {
                get { return hasEllipsis; }
                set { hasEllipsis = value; }
            }

            public CardFaceItem(int fieldId, FieldKind fieldKind, RectangleF location, bool label, bool hidden)
            {
                this.fieldId = fieldId;
                this.fieldKind = fieldKind;
                this.location = location;
                this.label = label;
                this.hidden = hidden;
            }

            public int FieldId
            {
                get { return fieldId; }
            }

            public FieldKind FldKind
            {
                get { return fieldKind; }
                set { fieldKind = value; }
            }

            public RectangleF Location
            {
                get { return location; }
                set { location = value; }
            }

            public bool Label
            {
                get { return label; }
                set { label = value; }
            }

            public bool Hidden
            {
                get { return hidden; }
                set { hidden = value; }
            }
        }

        /// <summary>
        /// Inner margin, in pixels, between the card edge and drawn fields or icons.
        /// </summary>
        private const int cardMargin = 6;
        /// <summary>
        /// Size of the card face bitmap; the layout, the gloss and the background image all work
        /// within it.
        /// </summary>
        private const int cardWidth = 312;
        private const int cardHeight = 184;
        /// <summary>
        /// Height given to the image control, which is taller than the card bitmap.
        /// </summary>
        private const int imageHeight = 300;
        /// <summary>
        /// Gap used when placing the image and tooltips. Mouse coordinates are also shifted up by
        /// this amount before they are hit-tested against card-bitmap rectangles.
        /// </summary>
        private const int margin = 10;
        /// <summary>
        /// Additional downward offset for the truncated-text tooltip on the card face.
        /// </summary>
        private const int tooltipOffset = 10;
        private DevComponents.DotNetBar.Controls.ReflectionImage cardFaceImage;
        private DetailsGrid dataGridCard;
        private SuperTooltip superTooltipStandardViewDisplay;
        private LayoutManager layoutManager;
        private System.Drawing.Color cardBackgroundColor = Color.White;
        private ToolTip dataGridViewTooltip;
        private ToolTip label1Tooltip;
        /// <summary>
        /// Card-face item under the mouse the last time Hover ran, so repeated moves over the same
        /// item do nothing.
        /// </summary>
        private CardFaceItem cardFaceItemsHovered;

        /// <summary>
        /// The super tooltip gets a handler that places it below the cursor.
        /// </summary>
        public StandardViewDisplay(ExpandablePanel cardPanel, ExpandablePanel detailsPanel, CalterioTextBox cardNote, ContextMenuBar contextMenuBarCardPanel, ButtonItem buttonCardContextMenu)
            : base(cardPanel, contextMenuBarCardPanel, buttonCardContextMenu)
        {
            this.cardNote = cardNote;
            superTooltipStandardViewDisplay = new SuperTooltip();
            superTooltipStandardViewDisplay.BeforeTooltipDisplay += new SuperTooltipEventHandler(superTooltipStandardViewDisplay_BeforeTooltipDisplay);
        }

        /// <summary>
        /// Shows a card. It enables the edit tooltip unless this is a template wallet or tooltips
        /// are disabled, removes the previous card's controls, draws the face, fills the details
        /// grid for every kind except Line, and loads the notes. It always returns true.
        /// </summary>
        public override bool ShowCard(Wallet sender, long cardId, bool showRteNotes, bool showRteMultiLineTextFields)
        {
            superTooltipStandardViewDisplay.Enabled = !isTemplateWallet() && !Settings.Default.DisableTooltips;
            base.ShowCard(sender, cardId, showRteNotes, showRteMultiLineTextFields);
            // RemoveCard also clears the layout's hit-test items, so the new card starts from the
            // wallet or card hidden-field defaults.
            RemoveCard();

            Card card = new Card(Wallet, cardId);
            // The layout manager is created once and then reused, with only its wallet and card
            // swapped in.
            if (layoutManager == null)
                layoutManager = new LayoutManager(Wallet, card);
            else 
                layoutManager.SetWalletAndCard(sender, card);
            
            CreateCardFaceImage();
            if (card.Kind != CardKind.Line)
            {
                AddDataGridView();
                if (dataGridCard != null)
                {
                    AddFields();
                    DetailsPanel.Controls.Add(dataGridCard);
                    Resize();
                }
            }

            ShowCardNotes(sender.IsReadOnly);
            return true;
        }

        /// <summary>
        /// Removes and disposes the details grid and the card image control, and clears the layout
        /// items. Each step is skipped when there is nothing to remove, so calling it repeatedly is
        /// harmless.
        /// </summary>
        public override void RemoveCard()
        {
            if (dataGridCard != null)
            {
                DetailsPanel.Controls.Remove(dataGridCard);
                dataGridCard.Dispose();
                dataGridCard = null;
            }

            if (layoutManager != null)
                layoutManager.Clear();

            if (cardFaceImage != null)
            {
                CardPanel.Controls.Remove(cardFaceImage);
                cardFaceImage.Dispose();
                cardFaceImage = null;
            }
        }

        /// <summary>
        /// The text box beside the card that shows the card's notes.
        /// </summary>
        private CalterioTextBox cardNote;

        /// <summary>
        /// Puts the card's notes into the notes box, which can be edited unless readOnly.
        /// </summary>
        private void ShowCardNotes(bool readOnly)
        {
            if (cardNote == null)
            {
                return;
            }

            Card card = new Card(Wallet, CardId);
            // A card without notes shows an empty box rather than null text.
            cardNote.Text = card.Notes ?? string.Empty;
            cardNote.ReadOnly = readOnly;
        }

        /// <summary>
        /// Re-centres the card image and resizes the grid to fill the details panel, splitting it
        /// into a 40% label column and a 60% value column. A display width of 500 gives 200 and
        /// 300.
        /// </summary>
        public void Resize()
        {
            ResizeImage();
            if (dataGridCard != null)
            {   //  to resize the column width
                dataGridCard.Width = DetailsPanel.Width;

                dataGridCard.Height = DetailsPanel.Height;
                // Columns exist only after AddFields, so a grid without columns is not split.
                if (dataGridCard.ColumnCount > 0)
                {
                    dataGridCard.Columns[0].Width = (int)(dataGridCard.DisplayRectangle.Width * 0.4);
                    dataGridCard.Columns[1].Width = (int)(dataGridCard.DisplayRectangle.Width * 0.6);
                }
            }
        }

        /// <summary>
        /// Switches the card-face edit tooltip on or off directly, without checking the template or
        /// settings conditions that ShowCard applies.
        /// </summary>
        public bool EnableTooltips
        {
            set { superTooltipStandardViewDisplay.Enabled = value; }
        }

        /// <summary>
        /// Builds a fresh read-only details grid with no headers, borders or built-in tooltips, and
        /// hooks up the mouse handlers for links, hidden-field toggles, cursor changes and
        /// truncated-text tooltips.
        /// </summary>
        private void AddDataGridView()
        {
            dataGridCard = new DetailsGrid();
            dataGridCard.AllowUserToAddRows = false;
            dataGridCard.AllowUserToDeleteRows = false;
            dataGridCard.AllowUserToResizeColumns = false;
            dataGridCard.AllowUserToResizeRows = false;
            dataGridCard.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dataGridCard.BackgroundColor = Color.White;
            dataGridCard.BorderStyle = BorderStyle.None;
            dataGridCard.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dataGridCard.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridCard.ColumnHeadersVisible = false;
            
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Window;
            dataGridViewCellStyle1.Font = new Font("Tahoma", 11F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.ControlText;

            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            dataGridCard.DefaultCellStyle = dataGridViewCellStyle1;
            dataGridCard.Dock = DockStyle.Fill;
            dataGridCard.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            dataGridCard.Location = new System.Drawing.Point(0, 26);
            dataGridCard.MultiSelect = false;
            dataGridCard.ReadOnly = true;
            dataGridCard.RowHeadersVisible = false;
            dataGridCard.SelectAllSignVisible = false;
            dataGridCard.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridCard.ShowCellErrors = false;
            // Built-in cell tooltips are off; dataGridCard_CellMouseEnter shows its own tooltip
            // only for cells that painted truncated.
            dataGridCard.ShowCellToolTips = false;
            dataGridCard.ShowEditingIcon = false;
            dataGridCard.ShowRowErrors = false;
            dataGridCard.Size = new Size(567, 47);
            dataGridCard.TabIndex = 1;

            dataGridCard.MouseClick += new MouseEventHandler(dataGridCard_MouseClick);
            dataGridCard.CellMouseClick += new DataGridViewCellMouseEventHandler(dataGridCard_CellMouseClick);
            dataGridCard.CellMouseMove += new DataGridViewCellMouseEventHandler(dataGridCard_CellMouseMove);
            dataGridCard.CellMouseEnter +=new DataGridViewCellEventHandler(dataGridCard_CellMouseEnter);
            dataGridCard.CellMouseLeave +=new DataGridViewCellEventHandler(dataGridCard_CellMouseLeave);

            dataGridCard.UseCustomBackgroundColor = true;
        }

        /// <summary>
        /// Leaving a cell disposes the tooltip shown by CellMouseEnter.
        /// </summary>
        void dataGridCard_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridViewTooltip != null)
            {
                dataGridViewTooltip.Dispose();
                dataGridViewTooltip = null;
            }
        }

        /// <summary>
        /// Shows the full cell text in a tooltip placed margin pixels below the cell, but only when
        /// the last paint found that cell's text truncated and the cell holds a non-empty string.
        /// </summary>
        void dataGridCard_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow dataGridViewRow = dataGridCard.Rows[e.RowIndex];
            CardFieldInfo cardFieldInfo = (CardFieldInfo) dataGridViewRow.Tag;

            if (e.ColumnIndex == 0 && !cardFieldInfo.HasEllipsisOnLabel)
                return;

            if (e.ColumnIndex == 1 && !cardFieldInfo.HasEllipsisOnValue)
                return;

            DataGridViewCell cell = dataGridViewRow.Cells[e.ColumnIndex];
            if (string.IsNullOrEmpty(cell.Value as string))
                return;

            Rectangle rectangle = dataGridCard.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);

            Point tooltipPoint = new Point(rectangle.Left, rectangle.Bottom + margin);
            dataGridViewTooltip = new ToolTip();
            dataGridViewTooltip.Show((string) cell.Value, dataGridCard, tooltipPoint);
        }
        
        /// <summary>
        /// Clears the grid rows, creates the label and value columns if they do not exist yet, and
        /// adds one row for each detail field of the card that has a value. It always returns true.
        /// </summary>
        private bool AddFields()
        {
            dataGridCard.Rows.Clear();
            dataGridCard.Show();

            // A grid built by AddDataGridView has no columns, so on a freshly shown card they are
            // always created here with the same 40/60 split that Resize uses.
            if (dataGridCard.Columns.Count == 0)
            {
                DataGridViewColumn c0 = new DataGridViewTextBoxColumn();
                c0.Name = "columnFieldName";
                c0.Width = (int)(dataGridCard.DisplayRectangle.Width * 0.4);
                c0.DefaultCellStyle.Font = new Font("Tahoma", 8, FontStyle.Bold);
                c0.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
                dataGridCard.Columns.Add(c0);

                DataGridViewColumn c1 = new DataGridViewTextBoxColumn();
                c1.Name = "columnFieldValue";
                c1.Width = (int)(dataGridCard.DisplayRectangle.Width * 0.6);
                c1.DefaultCellStyle.Font = new Font("Tahoma", 8);
                c1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
                dataGridCard.Columns.Add(c1);
            }

            Card card = new Card(Wallet, CardId);
            foreach (int i in card.ValuedDetailsFields)
            {
                long fieldId = (long) i;
                AddFieldToGrid((ushort)fieldId, dataGridCard, false, true, true);
            }

            return true;
        }
        
        /// <summary>
        /// A right click hides any cell tooltip before the context menu opens at the click point.
        /// </summary>
        void dataGridCard_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (dataGridViewTooltip != null)
                    dataGridViewTooltip.Hide(dataGridCard);
                DisplayCardContextMenuOnGrid(dataGridCard, e.X, e.Y);
            }
        }
        
        /// <summary>
        /// Left click on the value column opens URLs, web logins, e-mail addresses or phone
        /// numbers. Left click on the label column of a HardToRemember or HardToGuess row toggles
        /// between the real value and a mask. When remembering is enabled, the new state is then
        /// saved.
        /// </summary>
        private void dataGridCard_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DataGridViewRow dataGridViewRow = dataGridCard.Rows[e.RowIndex];
                if (dataGridViewRow == null)
                    return;

                CardFieldInfo cardFieldInfo = (CardFieldInfo)dataGridViewRow.Tag;
                if (e.ColumnIndex == 1)
                {
                    if ((cardFieldInfo.FieldKind == FieldKind.Url) || (cardFieldInfo.FieldKind == FieldKind.WebLogin))
                    {
                        OpenUrl((string)dataGridViewRow.Cells[e.ColumnIndex].Value, cardFieldInfo.FieldKind == FieldKind.WebLogin);
                        return;
                    }
                    if (e.ColumnIndex == 1 && (cardFieldInfo.FieldKind == FieldKind.Email))
                    {
                        OpenEmail((string)dataGridViewRow.Cells[e.ColumnIndex].Value);
                        return;
                    }

                    if (e.ColumnIndex == 1 && (cardFieldInfo.FieldKind == FieldKind.Phone))
                    {
                        OpenPhone((string)dataGridViewRow.Cells[e.ColumnIndex].Value);
                        return;
                    }
                }

                if (e.ColumnIndex == 0)
                {
                    if ((cardFieldInfo.FieldKind == FieldKind.HardToRemember) || (cardFieldInfo.FieldKind == FieldKind.HardToGuess))
                    {
                        string showPrefix = Resources.ButtonShowText;
                        string hidePrefix = Resources.ButtonHideText;

                        string text = (string)dataGridViewRow.Cells[e.ColumnIndex].Value;
                        bool isShow;
                        Card selectedRowCard = new Card(Wallet, CardId);
                        // Which way to toggle is read from the label's prefix: a show prefix
                        // becomes the hide prefix and reveals the real value, otherwise the value
                        // is masked. The rest of the label after the prefix is kept.
                        if (text.StartsWith(showPrefix, StringComparison.CurrentCulture))
                        {
                            isShow = true;
                            dataGridViewRow.Cells[e.ColumnIndex].Value = hidePrefix + text.Substring(showPrefix.Length);
                            dataGridViewRow.Cells[1].Value = selectedRowCard.GetFieldValue(cardFieldInfo.FieldId);
                            
                        }
                        else
                        {
                            isShow = false;
                            dataGridViewRow.Cells[e.ColumnIndex].Value = showPrefix + text.Substring(hidePrefix.Length);
                            dataGridViewRow.Cells[1].Value = "*****";
                        }

                        // With no wallet-wide remember setting, the card's own remember flag
                        // decides, and the card is saved. Otherwise the wallet-wide flag decides,
                        // and the wallet's shared HiddenFields is committed.
                        if (Wallet.Cards.IsHiddenFieldsStateRemembered == null)
                        {
                            if (selectedRowCard.IsHiddenFieldsStateRemembered)
                            {
                                selectedRowCard.HiddenFields = isShow ? ShowHide.Show : ShowHide.Hide;
                                Persistence.PersistenceExtensions.UpdateCardSafely(selectedRowCard, Wallet);
                            }
                        }
                        else
                        {
                            if (Wallet.Cards.IsHiddenFieldsStateRemembered.Value == true)
                            {
                                Wallet.Cards.HiddenFields = isShow ? ShowHide.Show : ShowHide.Hide;
                                Wallet.Commit();
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Shows a hand cursor over cells that the click handler acts on, which are link values and
        /// hidden-field labels, and the default cursor elsewhere.
        /// </summary>
        private void dataGridCard_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridViewRow dataGridViewRow = dataGridCard.Rows[e.RowIndex];
            if (dataGridViewRow != null)
            {
                CardFieldInfo cardFieldInfo = (CardFieldInfo)dataGridViewRow.Tag;
                if (e.ColumnIndex == 1)
                    if ((cardFieldInfo.FieldKind == FieldKind.Url) || (cardFieldInfo.FieldKind == FieldKind.WebLogin) ||
                        (cardFieldInfo.FieldKind == FieldKind.Email) || 
                        (cardFieldInfo.FieldKind == FieldKind.Phone && NAIboCWO2UxrObq9ugb.Utilities.IsSkypeInstalled()))
                    {
                        dataGridCard.Cursor = Cursors.Hand;
                        return;
                    }
                if (e.ColumnIndex == 0)
                    if ((cardFieldInfo.FieldKind == FieldKind.HardToRemember) || (cardFieldInfo.FieldKind == FieldKind.HardToGuess))
                    {
                        dataGridCard.Cursor = Cursors.Hand;
                        return;
                    }
            }
            dataGridCard.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Draws the card face with no field toggled and wraps it in the image control placed in
        /// the card panel. The control receives click, move, leave and double-click handlers and,
        /// outside template wallets, the edit tooltip.
        /// </summary>
        private void CreateCardFaceImage()
        {
            Bitmap bitmap = GetCardFaceBitmap(-1);
            if (bitmap == null)
                return;
            cardFaceImage = new DevComponents.DotNetBar.Controls.ReflectionImage();
            cardFaceImage.Margin = new System.Windows.Forms.Padding(0);
            cardFaceImage.Image = bitmap;
            cardFaceImage.Size = new System.Drawing.Size(cardWidth, imageHeight);
            cardFaceImage.BackColor = System.Drawing.Color.Transparent;
            ResizeImage();
            cardFaceImage.MouseClick += new MouseEventHandler(OnMouseClick);
            cardFaceImage.MouseMove += new MouseEventHandler(OnMouseMove);
            cardFaceImage.MouseLeave+=new EventHandler(OnMouseLeave);
            cardFaceImage.MouseDoubleClick +=new MouseEventHandler(OnMouseDoubleClick);
            if (!isTemplateWallet())
                superTooltipStandardViewDisplay.SetSuperTooltip(cardFaceImage, new SuperTooltipInfo(Resources.ButtonEdit, string.Empty, Resources.EditCardTooltip, null, null, eTooltipColor.Yellow));
            CardPanel.Controls.Add(cardFaceImage);
        }

        private void OnMouseLeave(object sender, EventArgs eventArgs)
        {
            Hover(null);
        }

        /// <summary>
        /// Acts only when the hovered item changes. Moving off every item clears the tooltip;
        /// moving onto an item shows its full text if it is truncated.
        /// </summary>
        private void Hover(CardFaceItem hoverItem)
        {            
            if (hoverItem == cardFaceItemsHovered)
                return;
            if (hoverItem == null)
                ClearHover();
            else
                SelectHoverItem(hoverItem);
            cardFaceItemsHovered = hoverItem;
        }

        /// <summary>
        /// Removes the truncated-text tooltip and restores the edit tooltip under the same
        /// conditions ShowCard uses. It does nothing when no tooltip is showing.
        /// </summary>
        private void ClearHover()
        {
            if (label1Tooltip == null) 
                return;
            label1Tooltip.Dispose();
            label1Tooltip = null;
            superTooltipStandardViewDisplay.Enabled = !isTemplateWallet() && !Settings.Default.DisableTooltips;
        }

        /// <summary>
        /// For an item drawn with an ellipsis, it hides and disables the edit tooltip so the two do
        /// not overlap, then shows the field's raw stored value under the item. Items without an
        /// ellipsis get no tooltip.
        /// </summary>
        private void SelectHoverItem(CardFaceItem hoverItem)
        {           
            ClearHover();
            if (!hoverItem.HasEllipsis)
                return;

            superTooltipStandardViewDisplay.HideTooltip();
            superTooltipStandardViewDisplay.Enabled = false;

            Card card = new Card(Wallet, CardId);
            string fieldValue = card.GetFieldValue(hoverItem.FieldId);
            // The tooltip sits 20 pixels (margin plus tooltipOffset) below the item. For example,
            // an item whose bottom is at 40 shows it at 60.
            Point tooltipPoint = new Point((int)hoverItem.Location.Left, (int)hoverItem.Location.Bottom + margin + tooltipOffset);

            label1Tooltip = new ToolTip();
            label1Tooltip.Show(fieldValue, cardFaceImage, tooltipPoint);
        }

        /// <summary>
        /// Converts image-control coordinates to card-bitmap coordinates by removing the top margin
        /// before hit-testing.
        /// </summary>
        private CardFaceItem GetCardFaceItemAtLocation(int x, int y)
        {
            if (layoutManager == null)
                return null;
            return layoutManager.GetCardFaceItemAtLocation(x, y - margin);
        }

        /// <summary>
        /// Left click on a hidden-field button toggles it and, when remembering is enabled, saves
        /// the new state. Left click on a link value opens it by kind. Right click shows the
        /// context menu over the card, or removes it when the click lies outside the card bitmap.
        /// </summary>
        private void OnMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                CardFaceItem cardFaceItem = GetCardFaceItemAtLocation(e.X, e.Y);
                if (cardFaceItem == null)
                    return;
                Card card = new Card(Wallet, CardId);
                if (cardFaceItem.FldKind == FieldKind.HardToRemember || cardFaceItem.FldKind == FieldKind.HardToGuess)
                    if (cardFaceItem.Label == true)
                    {
                        // Redrawing with this field id flips its state, and the layout updates
                        // this same record. Hidden therefore already holds the new state when
                        // isShow is read below, so this order must be kept. The old bitmap is
                        // disposed after the swap.
                        Bitmap bitmap = GetCardFaceBitmap(cardFaceItem.FieldId);
                        if (bitmap != null)
                        {
                            Image oldImage = cardFaceImage.Image;
                            cardFaceImage.Image = bitmap;
                            if (oldImage != null)
                                oldImage.Dispose();
                        }
                        bool isShow = !cardFaceItem.Hidden;
                        if (Wallet.Cards.IsHiddenFieldsStateRemembered == null)
                        {
                            if (card.IsHiddenFieldsStateRemembered)
                            {
                                card.HiddenFields = isShow ? ShowHide.Show : ShowHide.Hide;
                                Persistence.PersistenceExtensions.UpdateCardSafely(card, Wallet);
                            }
                        }
                        else
                        {
                            if (Wallet.Cards.IsHiddenFieldsStateRemembered.Value == true)
                            {
                                Wallet.Cards.HiddenFields = isShow ? ShowHide.Show : ShowHide.Hide;
                                Wallet.Commit();
                            }
                        }
                        return;
                    }

                // Links react only to clicks on their value records; label records carry Label
                // true and are skipped.
                if ((cardFaceItem.FldKind == FieldKind.Url) || (cardFaceItem.FldKind == FieldKind.WebLogin))
                    if (cardFaceItem.Label==false)
                    {
                        string uri = card.GetFieldValue(cardFaceItem.FieldId);
                        OpenUrl(uri, cardFaceItem.FldKind == FieldKind.WebLogin);
                        return;
                    }
                if (cardFaceItem.FldKind == FieldKind.Email)
                    if (cardFaceItem.Label == false)
                    {
                        string email = card.GetFieldValue(cardFaceItem.FieldId);
                        OpenEmail(email);
                        return;
                    }

                if (cardFaceItem.FldKind == FieldKind.Phone)
                    if (cardFaceItem.Label == false)
                    {
                        string phone = card.GetFieldValue(cardFaceItem.FieldId);
                        OpenPhone(phone);
                    }

                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                ClearHover();
                // Clicks beyond the 312 by 184 card area, such as below the card within the taller
                // image control, clear the context menu instead of showing it.
                if (e.X > cardWidth || e.Y > cardHeight)
                {
                    ContextMenuBarCardPanel.SetContextMenuEx(cardFaceImage, null);
                    return;
                }
                DisplayCardContextMenuOnImage(e.X, e.Y);
                return;
            }
        }

        /// <summary>
        /// Switches to a hand cursor over clickable link values, then updates the hover state from
        /// the current cursor position converted into the image's client coordinates.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (layoutManager == null)
                return;
            CardFaceItem cardFaceItem = layoutManager.GetCardFaceItemAtLocation(e.X, e.Y-margin);
            if ((cardFaceItem != null) &&
                ((cardFaceItem.FldKind == FieldKind.Url) || cardFaceItem.FldKind == FieldKind.WebLogin ||
                 (cardFaceItem.FldKind == FieldKind.Email) ||
                 (cardFaceItem.FldKind == FieldKind.Phone && NAIboCWO2UxrObq9ugb.Utilities.IsSkypeInstalled())))
            {
                cardFaceImage.Cursor = Cursors.Hand;
            }
            else
            {
                cardFaceImage.Cursor = Cursors.Arrow;
            }

            Point p = cardFaceImage.PointToClient(Control.MousePosition);


            Hover(GetCardFaceItemAtLocation(p.X, p.Y));
        }
        
        /// <summary>
        /// Double-clicking opens the card editor on the main form: a plain edit for template
        /// wallets and the selected card's editor otherwise.
        /// </summary>
        private void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            ClearHover();
            if (e.Button == MouseButtons.Left)
            {
                MainForm mainForm = (MainForm)cardFaceImage.FindForm();
                if (isTemplateWallet())
                    mainForm.editCard();
                else
                    mainForm.editSelectedCard();
            }
        }

        /// <summary>
        /// Paints a new card bitmap: background fill or gradient, optional rounded shape and
        /// border, background image, icon and gloss, and finally the fields. fieldId names the
        /// hidden field to flip in this drawing; -1 matches no field.
        /// </summary>
        private Bitmap GetCardFaceBitmap(long fieldId)
        {
            Bitmap bitmap = new Bitmap(cardWidth, cardHeight);
            Graphics graphics = Graphics.FromImage(bitmap);
            bool enabledGradient;
            Card card = new Card(Wallet, CardId);
            // For gradient, border, corner shape and icon, a wallet-wide setting with a value
            // overrides the card's own setting.
            if (Wallet.Cards.Gradient != null)
                enabledGradient = (Wallet.Cards.Gradient.Value == ShowHide.Show);
            else 
                enabledGradient = (card.Gradient == ShowHide.Show);
            Brush brush;
            if (enabledGradient)
            {
                Color color = card.BackgroundColor != null ? card.BackgroundColor.Value : cardBackgroundColor;
                Color cardColorEnd = GetBottomGradientColor(color);
                brush = new LinearGradientBrush(new Rectangle(0, 0, cardWidth, cardHeight), color, cardColorEnd, LinearGradientMode.Vertical);
            }
            else
            {
                brush = new SolidBrush(card.BackgroundColor != null ? card.BackgroundColor.Value : cardBackgroundColor);
            }

            bool enabledBorder;
            if (Wallet.Cards.Border != null)
                enabledBorder = (Wallet.Cards.Border.Value == ShowHide.Show);
            else
                enabledBorder = (card.Border == ShowHide.Show);
            
            bool enableCornerShape;
            if (Wallet.Cards.CornerShape != null)
                enableCornerShape = (Wallet.Cards.CornerShape.Value == CornerShape.Round);
            else
                enableCornerShape = (card.CornerShape == CornerShape.Round);
            
            if (enableCornerShape)
            {
                GraphicsPath cardPath;
                // The rounded path is one pixel smaller in each direction when the border outline
                // is drawn along it.
                if (enabledBorder)
                    cardPath = RoundedRectangle.Create(cardWidth - 1, cardHeight - 1);
                else 
                    cardPath = RoundedRectangle.Create(cardWidth, cardHeight);
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.FillPath(brush, cardPath);
                if (enabledBorder)
                    graphics.DrawPath(Pens.DarkGray, cardPath);
                // Clipping to the rounded path keeps the background image inside the rounded
                // corners. The clip stays in effect while the fields are drawn.
                graphics.SetClip(cardPath);
                AddBackgroundImage(graphics);
            }
            else
            {
                graphics.FillRectangle(brush, 0, 0, cardWidth, cardHeight);
                AddBackgroundImage(graphics);
                if (enabledBorder)
                    ControlPaint.DrawBorder3D(graphics, 0, 0, cardWidth, cardHeight, Border3DStyle.Raised);
            }
            brush.Dispose();

            bool isCardIconVisible;
            if (Wallet.Cards.Icon != null)
                isCardIconVisible = (Wallet.Cards.Icon.Value == ShowHide.Show);
            else
                isCardIconVisible = (card.Icon == ShowHide.Show);

            if (isCardIconVisible)
                AddIcon(graphics);
            // Gloss is added before the fields, so text is drawn on top of it.
            bitmap = AddBurnish(bitmap, enableCornerShape);
            layoutManager.Layout(graphics, fieldId);
            graphics.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Overlays a faint white gradient ellipse across the top of the card. The ellipse is twice
        /// the bitmap size and centred horizontally: for 312 by 184, it is 624 by 368 at x = -156,
        /// and its top is -368 + 92 = -276, so its lower edge curves through the card's vertical
        /// middle. Alpha runs from 25 to 50. It does nothing when the gloss setting is disabled,
        /// and it draws on the same bitmap it returns.
        /// </summary>
        private Bitmap AddBurnish(Bitmap bitmap1, bool enabledRoundCorners)
        {
            if (Settings.Default.DisableGlossEffect)
                return bitmap1;
            Color glossStartColor = Color.FromArgb(25, 0xFF, 0xFF, 0xFF);
            Color glossStopColor = Color.FromArgb(50, 0xFF, 0xFF, 0xFF);
            using (Graphics composite = Graphics.FromImage(bitmap1))
            {
                using (Brush ellipseBrush = new LinearGradientBrush(new Rectangle(0, 0, cardWidth, cardHeight),glossStartColor, glossStopColor, LinearGradientMode.Vertical))
                {
                    composite.SmoothingMode = SmoothingMode.HighQuality;
                    composite.CompositingQuality = CompositingQuality.HighQuality;
                    int width = bitmap1.Width*2;
                    int height = bitmap1.Height*2;
                    int xpos = -((width - bitmap1.Width) / 2);
                    int diam_percent = 50;
                    double mul = bitmap1.Height / 100.0;
                    int mytop = -height + (int)(mul * diam_percent);
                    if (enabledRoundCorners)
                    {
                        GraphicsPath cardPath = RoundedRectangle.Create(cardWidth, cardHeight);
                        composite.SetClip(cardPath);
                    }
                    composite.FillEllipse(ellipseBrush, xpos, mytop, width, height);
                }
            }
            return bitmap1;
        }

        /// <summary>
        /// Centres the image control in the card panel when there is room, and otherwise pins it at
        /// margin from the left and under the title. For a 500-pixel-wide panel, x = (500 - 312) /
        /// 2 = 94. For a panel 400 high with a 26-pixel title, y = (400 - 26 - 300) / 2 + 26 = 63.
        /// </summary>
        private void ResizeImage()
        {
            if (cardFaceImage == null)
                return;
            int x;
            if (CardPanel.ClientSize.Width - margin < cardWidth)
                x = margin;
            else
                x = (int) (((double) CardPanel.ClientSize.Width - cardWidth)*0.5);

            int y;
            if (CardPanel.ClientSize.Height - CardPanel.TitleHeight - margin < imageHeight)
                y = CardPanel.TitleHeight+margin;
            else
                y = (int)(((double)CardPanel.ClientSize.Height - CardPanel.TitleHeight - imageHeight)*0.5)+CardPanel.TitleHeight;
            
            cardFaceImage.Location = new Point(x, y);
        }

        /// <summary>
        /// Draws the card icon flush right inside the margin, at the top or the bottom depending on
        /// the card kind's icon position.
        /// </summary>
        private void AddIcon(Graphics graphics)
        {
            Image logo = GetCardIcon(false);
            if (logo == null)
                return;
            int x = (cardWidth - logo.Width - cardMargin);
            CardDisplayData displayData = (CardDisplay.displayData)[(int)new Card(Wallet, CardId).Kind.Value];
            int y;
            if (displayData.CardIconPosition == CardIconPosition.TopRight)
                y = cardMargin;
            else
                y = cardHeight - logo.Height - cardMargin;
            
            graphics.DrawImage(logo, x, y);
        }

        /// <summary>
        /// Draws the background image at its own size when it fits the card. Otherwise it is scaled
        /// to keep its aspect ratio, first by fitting the card height and, if that is too wide, by
        /// fitting the width. For example, 200 by 400 becomes 92 by 184, and 624 by 184 becomes 312
        /// by 92. It is then placed by the card's image position.
        /// </summary>
        private void AddBackgroundImage(Graphics graphics)
        {
            Image backgroundImage = this.BackgroundImage;
            if (backgroundImage == null)
                return;
            int width = 0;
            int height = 0;
            // Size is full image size or is scaled
            int iw, ih;
            if ((backgroundImage.Width <= cardWidth) && (backgroundImage.Height <= cardHeight))
            {
                width = backgroundImage.Width;
                height = backgroundImage.Height;
            }
            else
            {
                iw = cardHeight*backgroundImage.Width/backgroundImage.Height;
                if ((iw >= 0) && (iw <= cardWidth))
                {
                    width = iw;
                    height = cardHeight;
                }
                else
                {
                    ih = cardWidth*backgroundImage.Height/backgroundImage.Width;
                    height = ih;
                    width = cardWidth;
                }
            }

            int id;
            switch (new Card(Wallet, CardId).ImagePosition)
            {
                case ImagePosition.BottomLeft:
                    id = (cardHeight - height);
                    graphics.DrawImage(backgroundImage, 0, id, width, height);
                    break;
                case ImagePosition.BottomRight:
                    iw = (cardWidth - width);
                    ih = (cardHeight - height);
                    graphics.DrawImage(backgroundImage, iw, ih, width, height);
                    break;
                case ImagePosition.Stretched:
                    AddStretchedBackgroundImage(graphics, backgroundImage, width, height);
                    break;
                case ImagePosition.TopLeft:
                    graphics.DrawImage(backgroundImage, 0, 0, width, height);
                    break;
                case ImagePosition.TopRight:
                    int x = (cardWidth - width);
                    graphics.DrawImage(backgroundImage, x, 0, width, height);
                    break;
                // Tiled draws nothing here.
                case ImagePosition.Tiled:
                    return;
                // Any other position centres the image.
                default:
                    int xpos = (cardWidth - width)/2;
                    int ypos = (cardHeight - height)/2;
                    graphics.DrawImage(backgroundImage, xpos, ypos, width, height);
                    break;
            }
        }

        /// <summary>
        /// Repeats the scaled image across and down the card, starting at the top-left, until the
        /// card is covered; edge copies are cut off by the bitmap bounds.
        /// </summary>
        private static void AddStretchedBackgroundImage(Graphics graphics, Image backgroundImage, int width, int height)
        {
            int y = 0;
            while (y < cardHeight)
            {
                for (int x = 0; x < cardWidth; x += width)
                {
                    graphics.DrawImage(backgroundImage, x, y, width, height);
                }
                y += height;
            }
        }

        /// <summary>
        /// Attaches the card context menu to the image. The copy-field item is enabled only when
        /// the pointer is over a field, and it then gets that field's label in its text and the
        /// value to copy in its Tag.
        /// </summary>
        private void DisplayCardContextMenuOnImage(int x, int y)
        {
            if (isTemplateWallet()) return;

            ContextMenuBarCardPanel.SetContextMenuEx(cardFaceImage, ButtonCardContextMenu);
            if (layoutManager != null)
            {
                CardFaceItem cardFaceItem = layoutManager.GetCardFaceItemAtLocation(x, y-margin);
                ButtonItem buttonItem = (ButtonItem)ButtonCardContextMenu.SubItems[ButtonCardContextMenu.SubItems.IndexOf("buttonCopyField")];
                if (buttonItem != null)
                {
                    buttonItem.Enabled = (cardFaceItem != null);
                    if (cardFaceItem != null)
                    {
                        Card card = new Card(Wallet, CardId);
                        string fieldLabel = card.GetFieldLabel(cardFaceItem.FieldId);
                        string fieldValue = card.GetFieldValue(cardFaceItem.FieldId);

                        // Dates are copied in the same short date form that the face shows.
                        if (cardFaceItem.FldKind == FieldKind.Date)
                            fieldValue = Card.DateFromFieldValue(fieldValue).ToShortDateString();
                        else if ((card.Kind == CardKind.CreditCard) && (cardFaceItem.FieldId == 32792))
                        {
                            // For credit-card kinds and field 32792, only the digits are copied;
                            // for example, "1234 5678-9012" becomes "123456789012".
                            string digits = string.Empty;
                            string allowed = "0123456789";
                            fieldValue = fieldValue.Trim();
                            foreach (char c in fieldValue.ToCharArray())
                            {
                                if (allowed.IndexOf(c) >= 0)
                                    digits += c;
                            }
                            fieldValue = digits;
                        }
                        buttonItem.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.CopyDetailsField, fieldLabel);
                        buttonItem.Tag = fieldValue;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the edit tooltip 20 pixels below the mouse pointer.
        /// </summary>
        public void superTooltipStandardViewDisplay_BeforeTooltipDisplay(object sender, SuperTooltipEventArgs e)
        {
            e.Location = new System.Drawing.Point(Control.MousePosition.X, Control.MousePosition.Y + 20);
        }

    }
}
