/*
 * Draws a card's fields onto the card bitmap and records where each label, button and value
 * landed, so that mouse positions can later be mapped back to fields. Layout is the single entry
 * point: SetRows groups the card kind's field display data into rows, the measuring passes fix row
 * heights, the spare height per row and the widest justified label, then each row gets column
 * widths from LayoutRow and each field is drawn by one of three display methods that move a shared
 * x/y cursor. Every drawn area becomes a CardFaceItem; these items outlive a layout until Clear,
 * so IsHidden and GetCardFaceItemAtLocation read what the last layout produced. Measuring methods
 * use the Graphics stored by Layout, so they only work during or after a Layout call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using DBWalletDotNet;
using DevComponents.DotNetBar;

using eWallet.Properties;
using App.Licensing;
using NAIboCWO2UxrObq9ugb;
using PInvoke = NAIboCWO2UxrObq9ugb.Utilities;

namespace eWallet
{
	partial class CardViewDisplay
	{
		/// <summary>
		/// Draws the fields of a card onto the card picture and remembers where each was drawn.
		/// </summary>
		public class LayoutManager
		{
			/// <summary>
			/// Holds the fields that share one horizontal line of the card and the tallest height
			/// measured for them; SetMaxHeightPerRow raises the height, and Layout and
			/// CalculateTotalRemainingHeight read the spaced total.
			/// </summary>
			private class FieldRow
			{
				/// <summary>
				/// Created on the first AddField; SetRows always adds a field when it creates a
				/// row, so rows built there never return null from GetFields.
				/// </summary>
				private ArrayList FieldDisplayDatas;
				private int _rowHeight;

				/// <summary>
				/// rowHeight + row spacing; this is useful in case height of cardpicture is fixed & we need
				/// to share height of picture into displayable rows.
				/// </summary>
				private int _rowHeightAdjusted;

				/// <summary>
				/// Constructor
				/// </summary>
				public FieldRow()
				{}

				public void AddField(FieldDisplayData fdd)
				{
					if (FieldDisplayDatas == null)
						FieldDisplayDatas = new ArrayList();

					FieldDisplayDatas.Add(fdd);
				}

				public ArrayList GetFields()
				{
					return FieldDisplayDatas;
				}

				public int GetHeight()
				{
					return _rowHeight;
				}

				public void SetHeight(int rowHeight)
				{
					_rowHeight = rowHeight;
					// The adjusted height adds a DPI-scaled gap of 4 so consecutive rows do not
					// touch; it stays 0 until SetHeight runs, which happens only when some field
					// in the row measured taller than 0.
					_rowHeightAdjusted = _rowHeight + PInvoke.ScaleHeightByDpi(4);
				}

				public int GetTotalHeight()
				{
					return _rowHeightAdjusted;
				}
			}

			/// <summary>
			/// Set at the start of each Layout; every measuring and drawing helper below uses it,
			/// so none of them can run before Layout has been called.
			/// </summary>
			private Graphics g;
			private Card card;
			private Wallet wallet;

			/// <summary>
			/// Holds FieldRow objects
			/// </summary>
			private ArrayList _rows;
			/// <summary>
			/// Survives between Layout calls and is emptied only by Clear, which lets a redraw
			/// update existing entries and lets IsHidden read the state drawn last time.
			/// </summary>
			private ArrayList _cardFaceItems;

			/// <summary>
			/// Share of unused card height given to every row; added to y each time a row ends.
			/// </summary>
			private int _totalRemainingHeight;
			private int MaximumWidthOfRow;
			private int MaxHeightOfCardPicture;
			/// <summary>
			/// Drawing cursor in bitmap pixels; reset to CardPictureOffset when Layout starts and
			/// after each field that ends a row.
			/// </summary>
			private float x;
			private float y;
			/// <summary>
			/// Widest label among justified fields, so that all justified values start at the same
			/// x.
			/// </summary>
			private int maxFieldLabelWidth;
			private Color graphicsTextColor = Color.Black;
			private int standardMargin = PInvoke.ScaleWidthByDpi(10);
			/// <summary>
			/// Fields past the third in a row are given no column width and are never drawn.
			/// </summary>
			private const int MaximumNumberOfColumnsPerRow = 3;
			private int standardSpace = PInvoke.ScaleWidthByDpi(2);
			private int hiddenFieldWidth = PInvoke.ScaleWidthByDpi(38);
			private int hiddenFieldHeight = PInvoke.ScaleHeightByDpi(20);

			/// <summary>
			/// 0 tahoma-normal 
			/// 1 tahoma-bold 
			/// 2 tahoma-bold
			/// 3 courier new-bold
			/// </summary>
			private Font[] fonts;
			/// <summary>
			/// Point sizes for the four fixed fonts; FieldDisplayData.FontNumber indexes the font
			/// arrays, so it has to be 0 to 3.
			/// </summary>
			private const int debugFontSize = 8;
			private const int secondFontSize = 11;
			private const int thirdFontSize = 16;
			private const int fourthFontSizeTahoma = 12;
			private const string fourthFontFacename = "Courier New";

			/// <summary>
			/// 0 application font-normal (9)
			/// 1 application font-bold (13)
			/// 2 application font-bold (18)
			/// 3 application font-bold (12)
			/// </summary>
			private Font[] notesFonts;
			/// <summary>
			/// Sizes for notesFonts, which only DisplayHiddenField uses, and only when the array
			/// exists.
			/// </summary>
			private const int globalFontSize = 9;
			private const int globalSecondFontSize = 13;
			private const int globalThirdFontSize = 18;
			private const int globalFourthFontSize = 12;

			/// <summary>
			/// Builds the four fixed fonts every time a manager is created; notesFonts stays null
			/// when the main window's font collection is empty, and single slots stay null when its
			/// first family lacks the regular or bold style.
			/// </summary>
			public LayoutManager(Wallet wallet, Card card)
			{
				this.wallet = wallet;
				this.card = card;

				fonts = new Font[4];
				Font debugFont = new Font("Tahoma", debugFontSize, FontStyle.Regular);
				fonts[0] = debugFont;
				Font secondFont = new System.Drawing.Font("Tahoma", secondFontSize, FontStyle.Bold);
				fonts[1] = secondFont;
				Font thirdFont = new System.Drawing.Font("Tahoma", thirdFontSize, FontStyle.Bold);
				fonts[2] = thirdFont;
				Font fourthFont = new System.Drawing.Font(fourthFontFacename, fourthFontSizeTahoma, FontStyle.Bold);
				fonts[3] = fourthFont;

				if (Program.MainWindow.FontCollection.Families.Length > 0)
				{
					notesFonts = new Font[4];
					
					if (Program.MainWindow.FontCollection.Families[0].IsStyleAvailable(System.Drawing.FontStyle.Regular))
						notesFonts[0] = new System.Drawing.Font
							(Program.MainWindow.FontCollection.Families[0], globalFontSize, FontStyle.Regular);

					if (Program.MainWindow.FontCollection.Families[0].IsStyleAvailable(System.Drawing.FontStyle.Bold))
					{
						notesFonts[1] = new System.Drawing.Font
							(Program.MainWindow.FontCollection.Families[0], globalSecondFontSize, FontStyle.Bold);
						notesFonts[2] = new System.Drawing.Font
							(Program.MainWindow.FontCollection.Families[0], globalThirdFontSize, FontStyle.Bold);
						notesFonts[3] = new System.Drawing.Font
							(Program.MainWindow.FontCollection.Families[0], globalFourthFontSize, FontStyle.Bold);
					}
				}
			}

			/// <summary>
			/// Lets ShowCard reuse one manager for another card; fonts and recorded items are kept,
			/// so the caller clears the items first.
			/// </summary>
			public void SetWalletAndCard(Wallet wallet, Card card)
			{
				this.wallet = wallet;
				this.card = card;
			}

			/// <summary>
			/// Draws all fields of the card row by row
			/// </summary>
			/// <param name="g">Graphics of the card picture</param>
			/// <param name="toggledFieldId">Id of the hidden field whose shown state is toggled, -1 for none</param>
			public void Layout(Graphics g, long toggledFieldId)
			{
				// The order matters: rows must exist before any measuring, MaximumWidthOfRow must
				// be set before SetMaxHeightPerRow measures wrapped text against it, and row
				// heights must be known before the spare height and the drawing use them.
				this.g = g;
				SetRows();
				if(_rows != null && _rows.Count > 0)
				{
					// Only the leading offset is taken off each dimension; for example a bitmap
					// 312 wide with an offset of 6 gives rows 306 pixels wide that start at x 6.
					MaximumWidthOfRow = maxBitmapWidth - CardPictureOffset;
					MaxHeightOfCardPicture = maxBitmapHeight - CardPictureOffset;
					x = CardPictureOffset;
					y = CardPictureOffset;
					SetMaxHeightPerRow();
					_totalRemainingHeight = CalculateTotalRemainingHeight(MaxHeightOfCardPicture);
					SetMaxFieldLabelWidth();
					// One brush in the card's text color, or black, serves every field and is
					// disposed after the last row; link fields swap in their own brush inside
					// DisplayAnyField.
					System.Drawing.Brush brush = new System.Drawing.SolidBrush((card.TextColor.HasValue ? card.TextColor.Value : graphicsTextColor));
					g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
					foreach (FieldRow rowInCard in _rows)
					{
						int[] widthOfEachColumn;
						// Gives up to three column widths for this row; index k below must stay
						// under that count, which the break just after guarantees.
						LayoutRow(rowInCard, out widthOfEachColumn);

						for (int k = 0; k < rowInCard.GetFields().Count; k++)
						{
							if (k >= MaximumNumberOfColumnsPerRow)
								break;

							FieldDisplayData fieldDisplayData = (FieldDisplayData)(rowInCard.GetFields()[k]);
							if (fieldDisplayData != null)
							{
								FieldKind fieldKind = card.GetFieldKind(fieldDisplayData.FieldId);

								string label = "";
								// A failing label lookup shows a message box and draws "Error"
								// instead, so one bad field does not stop the rest of the card
								// from drawing; this happens again on every layout.
								try
								{
									label = card.GetFieldLabel(fieldDisplayData.FieldId);
								}
								catch (Exception e) 
								{
									label = "Error";
									MessageBoxEx.DefaultStartPosition = FormStartPosition.CenterParent;
									MessageBoxEx.Show(e.Message, "Unable to display label for card", MessageBoxButtons.OK, MessageBoxIcon.Error);
									Program.IgnoreException(e);
								}
								string value = "";
								try
								{
									value = GetFieldValue(fieldDisplayData);
								}
								catch (Exception e) 
								{
									value = "Error";
									MessageBoxEx.DefaultStartPosition = FormStartPosition.CenterParent;
									MessageBoxEx.Show(e.Message, "Unable to display value for " + label, MessageBoxButtons.OK, MessageBoxIcon.Error);
									Program.IgnoreException(e);
								}
								
								// An image field with no resolvable logo falls through to
								// DisplayAnyField and is drawn as plain text.
								if (fieldKind == FieldKind.Image && AreImageFieldsToBeShown())
								{
									DisplayImageField(fieldDisplayData, rowInCard.GetTotalHeight());
								}
								else if (fieldKind == FieldKind.Hidden || 
										 fieldKind == FieldKind.Password)
								{
									// Only the field whose id equals toggledFieldId is drawn in
									// the opposite hidden state; -1 matches none.
									DisplayHiddenField(fieldDisplayData, label, value, brush, rowInCard.GetTotalHeight(), widthOfEachColumn[k], (toggledFieldId == fieldDisplayData.FieldId));
								}
								else
								{
									DisplayAnyField(fieldDisplayData, label, value, brush, rowInCard.GetTotalHeight(), widthOfEachColumn[k]);
								}
							}
						}
					}

					brush.Dispose();
				}
			}

			/// <summary>
			/// After this, hit-testing returns null and IsHidden falls back to the wallet or card
			/// setting until the next layout records items again.
			/// </summary>
			public void Clear()
			{
				if (_rows != null)
				{
					_rows.Clear();
				}
				if (_cardFaceItems != null)
				{
					_cardFaceItems.Clear();
				}
			}

			/// <summary>
			/// Distributes the fields of the card into rows; a new row starts after a field
			/// that holds the StartRowAfterField property true
			/// </summary>
			private void SetRows()
			{
				// The row list is reused between layouts instead of being replaced.
				if (_rows != null)
				{
					_rows.Clear();
				}

				// Field arrangement comes from the display data table for the card's kind, indexed
				// by the kind's numeric value.
				CardDisplayData cardDisplayData = CardDisplay.displayData[(int)card.Kind.Value];

				if (cardDisplayData.GetFieldData() == null)
					return; 

				bool addNewRow = false;

				foreach (FieldDisplayData fieldDisplayData in cardDisplayData.GetFieldData())
				{
					if (_rows == null)
					{
						_rows = new ArrayList();
					}

					// A new row starts for the first field and after any field that asked for a
					// break; for example fields A, B (break) and C give the rows [A, B] and [C].
					if (_rows.Count <= 0 | addNewRow)
					{
						FieldRow singleRow = new FieldRow();
						singleRow.AddField(fieldDisplayData);
						_rows.Add(singleRow);
					}
					else
					{
						FieldRow singleRow = (FieldRow)_rows[_rows.Count - 1];
						singleRow.AddField(fieldDisplayData);
					}
					addNewRow = fieldDisplayData.StartRowAfterField;
				}
			}

			/// <summary>
			/// Each row's height becomes the tallest height measured among its fields, using the
			/// same label and value rules the drawing methods use.
			/// </summary>
			private void SetMaxHeightPerRow()
			{
				foreach (FieldRow rowData in _rows)
				{
					foreach (FieldDisplayData fieldDisplayData in rowData.GetFields())
					{
						int maxHeight = 0;

						FieldKind fldKind = card.GetFieldKind(fieldDisplayData.FieldId);
						if (fldKind == FieldKind.Image && AreImageFieldsToBeShown())
						{
							// A shown logo counts with its pixel height.
							Image img = LoadImageField();
							if (img != null)
							{
								maxHeight = img.Height;
							}
						}
						else
						{
							string label = "";
							string value = "";
							try
							{
								label = card.GetFieldLabel(fieldDisplayData.FieldId);
							}
							catch (Exception)
							{
								label = "Error";
							}
							try
							{
								value = GetFieldValue(fieldDisplayData);
							}
							catch (Exception)
							{
								value = "Error";
							}
							// A field with an empty value adds no height even when its label would
							// be shown, which matches the drawing methods skipping empty values.
							if (string.IsNullOrEmpty(value)) continue;
							string fitString = string.Empty; // uddated text depending upon whether field has label etc
							string labelString = string.Empty;
							if (fldKind == FieldKind.Hidden || fldKind == FieldKind.Password)
							{
								// Hidden and password fields are measured by a "Show" text plus
								// the label in the field font, approximating the button and the
								// label drawn beside it.
								fitString = "Show " + label; // to know the approximate width of [Show] button
							}
							else
							{
								if (fieldDisplayData.ShowLabel)
									labelString = label + ": ";

								fitString = value;
							}

							Size size, sizeLabel;
							if (fieldDisplayData.WordWrap)
							{
								StringFormat sf = new StringFormat();
								sf.Alignment = StringAlignment.Near;
								// Wrapped text is measured against the full row width here, while
								// LayoutRow and the drawing methods use other widths.
								SizeF sizeF = g.MeasureString(fitString, fonts[fieldDisplayData.FontNumber], MaximumWidthOfRow, sf);
								size = sizeF.ToSize();
							}
							else
							{
								SizeF sizeF = g.MeasureString(fitString, fonts[fieldDisplayData.FontNumber]);
								size = sizeF.ToSize();
							}

							sizeLabel = new Size(0, 0);
							if (fieldDisplayData.ShowLabel)
							{
								SizeF sizeF = g.MeasureString(labelString, fonts[0]);
								sizeLabel = sizeF.ToSize();
							}

							// Label-over-value alignments stack the two, so the heights add up;
							// for example a 13 pixel label over an 18 pixel value needs 31, while
							// side by side the row needs only 18.
							if (fieldDisplayData.Alignment == FieldAlignment.CenterLabelOverCenterValue || fieldDisplayData.Alignment == FieldAlignment.LeftLabelOverCenterValue || fieldDisplayData.Alignment == FieldAlignment.LeftLabelOverIndentValue)
							{
								maxHeight = sizeLabel.Height + size.Height;
							}
							else if (size.Height > sizeLabel.Height)
								maxHeight = size.Height;
							else
								maxHeight = sizeLabel.Height;
						}
						// Heights only grow, so the tallest field in a row decides.
						if (maxHeight > rowData.GetHeight())
							rowData.SetHeight(maxHeight);
					}
				}
			}

			/// <summary>
			/// Sums the height of all the rows and substracts it from the one provided; returns
			/// the free height divided by the number of rows, or 0 when nothing is left.
			/// </summary>
			private int CalculateTotalRemainingHeight(int maxAvailableHeight)
			{
				// For example with 172 pixels available and rows totalling 60 and 40, the 72 free
				// pixels give each of the two rows 36; when the rows fill or exceed the height,
				// the result is 0.
				int totalRowHeight = 0;
				
				foreach (FieldRow rowData in _rows)
				{
					totalRowHeight += rowData.GetTotalHeight();
				}

				int totalRemainingHeight = 0;

				if (maxAvailableHeight > totalRowHeight)
				{
					totalRemainingHeight = maxAvailableHeight - totalRowHeight;
					// Layout only gets here with at least one row, so the division has a nonzero
					// divisor.
					return totalRemainingHeight/(_rows.Count);
				}
				return totalRemainingHeight;
			}

			/// <summary>
			/// Logos are drawn flush against the right end of the row, whatever the current x.
			/// </summary>
			private void DisplayImageField(FieldDisplayData fieldDisplayData, int rowHeight)
			{
				Image image = LoadImageField();
				if (image != null)
				{
					int left = MaximumWidthOfRow - image.Width;
					g.DrawImage(image, left, y);
				}
				// A field ending its row moves the cursor down by the row height plus the spare
				// share; otherwise x moves past the logo.
				if (fieldDisplayData.StartRowAfterField)
				{
					x = CardPictureOffset;
					y = y + rowHeight + _totalRemainingHeight;
				}
				else
				{
					x += image.Width;
				}
			}

			/// <summary>
			/// Loads the logo on every call; true only when the card's card-type value resolves to
			/// a logo image.
			/// </summary>
			private bool AreImageFieldsToBeShown()
			{
				if (LoadImageField() == null)
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// Draws field with its label and/or value, if value is empty ignores the value
			/// </summary>
			/// <param name="fieldDisplayData"></param>
			/// <param name="label"></param>
			/// <param name="value"></param>
			/// <param name="textColor"></param>
			/// <param name="maxRowHeight"></param>
			/// <param name="maxColumnWidth"></param>
			private void DisplayAnyField(
				FieldDisplayData fieldDisplayData, string label, string value, 
				Brush textColor, 
				int maxRowHeight, int maxColumnWidth)
			{
				// Define maximum possible rectangle to contain the label and value
				RectangleF rect = new RectangleF(
					x, y, // Top left
					maxColumnWidth, maxRowHeight// width and height
					);

				// The drawn label uses ":" with no trailing space, while SetMaxHeightPerRow and
				// LayoutRow measure it with ": ".
				string fieldLabel = string.Empty;
				// Keep size of visible label
				Size sizeLabel = new Size(0, 0);
				// Display label only when it is to be shown
				if (fieldDisplayData.ShowLabel)
				{
					fieldLabel = label + ":";
					sizeLabel = g.MeasureString(fieldLabel, fonts[0]).ToSize();
				}

				string fieldText = value;

				// Measure maximum width & height of value with limitation on width
				Size sizeText;
				// When wrapping, the value is measured against this column's width, so its height
				// can span several lines.
				if (fieldDisplayData.WordWrap)
				{
					StringFormat sf = new StringFormat();
					sf.Alignment = StringAlignment.Near;
					sizeText = g.MeasureString(
						fieldText, fonts[fieldDisplayData.FontNumber],
						maxColumnWidth, sf).ToSize();
				}
				else
				{
					sizeText = g.MeasureString(
						fieldText, fonts[fieldDisplayData.FontNumber]).ToSize();
				}

				FieldKind fieldKind = card.GetFieldKind(fieldDisplayData.FieldId);

				// With an empty value neither label nor value is drawn or recorded, but the cursor
				// below still moves on.
				if (!string.IsNullOrEmpty(value))
				{
					// Center and Right place the pair within the whole row, not the column; for
					// example with a 306 wide row, a 40 wide label and a 100 wide value, Center
					// gives x 83 and Right gives x 166.
					if (fieldDisplayData.Alignment == FieldAlignment.Center)
						rect.X = (float)((MaximumWidthOfRow - sizeText.Width - sizeLabel.Width) / 2);
					else if (fieldDisplayData.Alignment == FieldAlignment.Right)
						rect.X = (float)(MaximumWidthOfRow - sizeText.Width - sizeLabel.Width);

					if (fieldDisplayData.ShowLabel)
					{
						// Place label above value
						if (fieldDisplayData.Alignment == FieldAlignment.CenterLabelOverCenterValue || fieldDisplayData.Alignment == FieldAlignment.LeftLabelOverCenterValue || fieldDisplayData.Alignment == FieldAlignment.LeftLabelOverIndentValue)
						{
							// For stacked alignments the label gets its own height; otherwise
							// label and value share the value's height.
							rect.Height = (float)(sizeLabel.Height);
						}
						else
							rect.Height = (float)(sizeText.Height);

						// Take all the width as label and control will continue in next line
						if (fieldDisplayData.Alignment == FieldAlignment.Justify)
						{
							// Width of the widest label of all justified fields, so that they
							// are displayed uniformly
							rect.Width = (float)(maxFieldLabelWidth + standardSpace);
						}

						// Write label
						using (StringFormat sf = new StringFormat())
						{
							// Justified labels are right and bottom aligned inside the shared
							// width so their colons line up; plain Left, Center and Right labels
							// sit on the bottom line of the value.
							if (fieldDisplayData.Alignment == FieldAlignment.CenterLabelOverCenterValue)
							{
								sf.Alignment = StringAlignment.Center;
							}
							else if (fieldDisplayData.Alignment == FieldAlignment.Justify)
							{
								sf.Alignment = StringAlignment.Far;
								sf.LineAlignment = StringAlignment.Far;
							}
							else if (fieldDisplayData.Alignment == FieldAlignment.Left ||
								fieldDisplayData.Alignment == FieldAlignment.Center ||
								fieldDisplayData.Alignment == FieldAlignment.Right)
							{
								sf.LineAlignment = StringAlignment.Far;
							}
							else
								sf.Alignment = StringAlignment.Near;

							// The label's ellipsis result is ignored; only value items carry the
							// flag that triggers the full-text tooltip.
							MeasureAndDrawString(fieldLabel, fonts[0], textColor, rect, sf);

							// Area actually covered by the label
							RectangleF rectLabel = new RectangleF(
								rect.X, rect.Y, 
								sizeLabel.Width, rect.Height);

							// The recorded rectangle is narrowed to the label's real text; for
							// example a 50 wide label drawn far-aligned in an 80 wide area starts
							// 30 pixels further right.
							if (sf.Alignment == StringAlignment.Far)
							{
								if (rectLabel.Width < rect.Width)
									rectLabel.X = rect.X + rect.Width - rectLabel.Width;
							}
							else if (sf.Alignment == StringAlignment.Center && rectLabel.Width < rect.Width)
							{
								rectLabel.X = rect.X + (rect.Width - rectLabel.Width) / 2f;
							}

							// Recorded as a label item so clicks and the context menu can find the
							// field.
							SetCardFaceItem(fieldDisplayData.FieldId, fieldKind,
								rectLabel,
								true/*label*/, false/*hidden*/);
						}

						// Behaviour of nested place that decides to write below or next to label
						if (fieldDisplayData.Alignment == FieldAlignment.CenterLabelOverCenterValue || fieldDisplayData.Alignment == FieldAlignment.LeftLabelOverCenterValue || fieldDisplayData.Alignment == FieldAlignment.LeftLabelOverIndentValue)
						{
							// Stacked layouts put the value directly under the label.
							rect.Y += sizeLabel.Height;
						}
						else if (fieldDisplayData.Alignment == FieldAlignment.Justify)
						{
							// For example with a widest label of 60 and a spacing of 2, the label
							// area is 62 wide, the value starts 64 pixels to the right and gets
							// the column width minus 62.
							rect.X += rect.Width + standardSpace;
							rect.Width = maxColumnWidth - rect.Width;
						}
						else
							rect.X += sizeLabel.Width;

						// Value is taller than label: move it down a little
						if (sizeLabel.Height > 0 && sizeText.Height - sizeLabel.Height > 0)
						{
							// A value taller than its label is nudged down one pixel.
							rect.Y += 1;
						}
					}

					// Apply alignment
					if (fieldDisplayData.Alignment == FieldAlignment.LeftLabelOverIndentValue)
					{
						// The indented layout shifts the value right by the standard margin and
						// shrinks its width by the same amount so it still ends at the column
						// edge.
						rect.X += standardMargin;
						rect.Width -= standardMargin;
					}

					// The value is drawn in exactly its measured height.
					rect.Height = sizeText.Height;

					using (StringFormat sf = new StringFormat())
					{
						// default state of alignment is left
						sf.Alignment = StringAlignment.Near;

						if (fieldDisplayData.Alignment == FieldAlignment.CenterLabelOverCenterValue || fieldDisplayData.Alignment == FieldAlignment.LeftLabelOverCenterValue)
						{
							sf.Alignment = StringAlignment.Center;
						}

						Font font;

						// Clickable values are drawn as links in a blue readable on the card background
						if (fieldKind == FieldKind.URL ||
							fieldKind == FieldKind.Browser ||
							fieldKind == FieldKind.EMail ||
							(fieldKind == FieldKind.Phone && PInvoke.IsSkypeInstalled()))
						{
							// Link text color is picked by weighted brightness from 0 to 1; for
							// example a background of red 0, green 0, blue 128 gives about 0.06,
							// so light blue is used, while white gives 1.0 and plain blue.
							Color backgroundColor = card.BackgroundColor.HasValue ? card.BackgroundColor.Value : Color.White;
							if (card.Gradient == ShowHide.Hide)
							{
								float brightness = (backgroundColor.R * 299 + backgroundColor.G * 587 + backgroundColor.B * 114) / 255000f;
								if (brightness < 0.5)
									textColor = new SolidBrush(Color.LightBlue);
								else
									textColor = new SolidBrush(Color.Blue);
							}
							else
							{
								// With a gradient both ends are rated; when they disagree the
								// bottom color decides, giving light blue over a dark bottom.
								Color topColor = backgroundColor;
								Color bottomColor = CardDisplay.GetBottomGradientColor(topColor);
								float bottomBrightness = (bottomColor.R * 299 + bottomColor.G * 587 + bottomColor.B * 114) / 255000f;
								float topBrightness = (topColor.R * 299 + topColor.G * 587 + topColor.B * 587) / 255000f;
								if (bottomBrightness < 0.5f && topBrightness < 0.5f)
									textColor = new SolidBrush(Color.LightBlue);
								else if (bottomBrightness >= 0.5f && topBrightness >= 0.5f)
									textColor = new SolidBrush(Color.Blue);
								else if (bottomBrightness < 0.5f)
									textColor = new SolidBrush(Color.LightBlue);
								else
									textColor = new SolidBrush(Color.Blue);
							}
							// Links get an underlined copy of the field font, made on each draw.
							font = new System.Drawing.Font(fonts[fieldDisplayData.FontNumber].FontFamily, fonts[fieldDisplayData.FontNumber].Size, fonts[fieldDisplayData.FontNumber].Style | FontStyle.Underline);
						}
						else
						{
							font = fonts[fieldDisplayData.FontNumber];
						}

						bool hasEllipsis = MeasureAndDrawString(
							fieldText,
							font, 
							textColor, rect, sf);

						// Only the link branch creates a new font and brush, so they are disposed
						// here; the shared brush passed in by Layout is left for Layout to
						// dispose.
						if (font != fonts[fieldDisplayData.FontNumber])
						{
							font.Dispose();
							textColor.Dispose();
						}

						// Area actually covered by the value
						RectangleF rectValue = new RectangleF(rect.X, rect.Y, sizeText.Width, rect.Height);
						// For centered values the recorded area is moved to the text's real
						// position; for example text 100 wide in a 160 wide area starts 30 pixels
						// in.
						if (sf.Alignment == StringAlignment.Center && sizeText.Width < rect.Width)
						{
							rectValue.X = rect.X + (rect.Width - sizeText.Width) / 2f;
						}

						// The ellipsis flag tells the card picture's mouse handling to show the
						// complete value in a tooltip.
						SetCardFaceItem(fieldDisplayData.FieldId, fieldKind,
							rectValue,
							false/*label*/, false/*hidden*/,
							hasEllipsis);
					}
				}

				// A field that ends its row returns x to the offset and moves y down by the row
				// height plus the spare share; stacked and justified fields advance by the full
				// column width, and other alignments by the label width plus the value width.
				if (fieldDisplayData.StartRowAfterField)
				{
					x = CardPictureOffset;
					y = y + maxRowHeight + _totalRemainingHeight;
				}
				else if (fieldDisplayData.Alignment == FieldAlignment.CenterLabelOverCenterValue || fieldDisplayData.Alignment == FieldAlignment.LeftLabelOverCenterValue)
				{
					x = x + maxColumnWidth;
				}
				else if (fieldDisplayData.Alignment == FieldAlignment.LeftLabelOverIndentValue)
				{
					x = x + maxColumnWidth;
				}
				else if (fieldDisplayData.Alignment == FieldAlignment.Justify)
				{
					x = x + maxColumnWidth;
				}
				else
					x = x + sizeLabel.Width + sizeText.Width;
			}

			/// <summary>
			/// Measure first and then draw string 
			/// </summary>
			/// <param name="text"></param>
			/// <param name="xfont"></param>
			/// <param name="brush"></param>
			/// <param name="rect"></param>
			/// <param name="format"></param>
			/// <returns>true if the text did not fit and was cut off</returns>
			private bool MeasureAndDrawString(
				string text, Font xfont, Brush brush, RectangleF rect, StringFormat format)
			{
				// Measure
				int charFit, charPerLine;
				// charFit counts the characters that fit in the rectangle when measured with the
				// caller's format, before any trimming is applied.
				g.MeasureString(text, xfont, new SizeF(rect.Width, rect.Height), 
					format, out charFit, out charPerLine);

				// A copy gets the ellipsis trimming so the caller's format, which is disposed by
				// its using block, stays unchanged.
				StringFormat sf = new StringFormat(format);
				sf.Trimming = StringTrimming.EllipsisCharacter;
				// Draw
				g.DrawString(text, xfont, brush, rect, sf);

				// For example a 30 character value of which only 22 fit returns true.
				return charFit < text.Length;
			}

			/// <summary>
			/// Displays hidden field. A Show/Hide button is drawn in place of the label, followed
			/// by the label text while hidden or the value while shown.
			/// </summary>
			/// <param name="fieldDisplayData"></param>
			/// <param name="label"></param>
			/// <param name="value"></param>
			/// <param name="textColor"></param>
			/// <param name="maxRowHeight"></param>
			/// <param name="maxColumnWidth"></param>
			/// <param name="newState">true if the hidden state of this field is to be toggled</param>
			private void DisplayHiddenField(
				FieldDisplayData fieldDisplayData, string label, string value, 
				Brush textColor, 
				int maxRowHeight, int maxColumnWidth, bool newState)
			{
				// The starting area is the whole cell at the cursor; later steps narrow it to the
				// button and then to the value.
				RectangleF rect = new RectangleF(x, y, (float) maxColumnWidth, (float) maxRowHeight);

				bool hiddenField = false;

				FieldKind fieldKind = card.GetFieldKind(fieldDisplayData.FieldId);
				
				if (fieldKind == FieldKind.Hidden || fieldKind == FieldKind.Password)
				{
					hiddenField = true;
				}
				// True means hidden, taken from the button drawn last time or else from the
				// settings; for example a field hidden in the last layout that was just clicked
				// has newState true, so it is drawn shown with a Hide button.
				bool state = IsHidden(fieldDisplayData.FieldId);
				if (newState)
					state = !state;

				string showHidden = string.Empty;
				Size sizeButton = new Size(0, 0);

				if (hiddenField)
				{
					// The button text names the action, so a hidden field shows the Show text.
					showHidden = state ? Resources.Show : Resources.Hide;
					// The button has a fixed DPI-scaled size rather than one measured from its
					// text.
					sizeButton.Width = hiddenFieldWidth;
					sizeButton.Height = hiddenFieldHeight;
				}
				else
				{
					showHidden = label + ":";						
					sizeButton = g.MeasureString(showHidden, fonts[0]).ToSize();
				}

				string fieldText = string.Empty;

				if (hiddenField)
				{
					// While hidden, the label is drawn where the value would be, so the value
					// itself is not drawn.
					fieldText = state ? label : value;
				}
				else
				{
					fieldText = value;
				}

				// Measure maximum width & height of value with limitation on width
				Size sizeText;
				// The fonts from the main window's collection are used when that array exists;
				// otherwise the fixed fonts are used.
				if (fieldDisplayData.WordWrap)
				{
					StringFormat sf = new StringFormat();
					sf.Alignment = StringAlignment.Near;
					if (notesFonts != null)
					{
						sizeText = g.MeasureString(
							fieldText,
							notesFonts[fieldDisplayData.FontNumber], maxColumnWidth, sf).ToSize();
					}
					else
					{
						sizeText = g.MeasureString(
							fieldText,
							fonts[fieldDisplayData.FontNumber], maxColumnWidth, sf).ToSize();
					}
				}
				else if (notesFonts != null)
				{
					sizeText = g.MeasureString(
						fieldText, notesFonts[fieldDisplayData.FontNumber]).ToSize();
				}
				else
				{
					sizeText = g.MeasureString(
						fieldText,
						fonts[fieldDisplayData.FontNumber]).ToSize();
				}

				// As in DisplayAnyField, an empty value draws and records nothing, but the cursor
				// still moves.
				if (!string.IsNullOrEmpty(value))
				{
					// Center and Right use the button width in place of a label width, measured
					// over the whole row.
					if (fieldDisplayData.Alignment == FieldAlignment.Center)
						rect.X = (float)((MaximumWidthOfRow - sizeText.Width - sizeButton.Width) / 2);
					else if (fieldDisplayData.Alignment == FieldAlignment.Right)
						rect.X = (float)(MaximumWidthOfRow - sizeText.Width - sizeButton.Width);

					// Place label above value
					if (fieldDisplayData.Alignment == FieldAlignment.CenterLabelOverCenterValue || fieldDisplayData.Alignment == FieldAlignment.LeftLabelOverCenterValue || fieldDisplayData.Alignment == FieldAlignment.LeftLabelOverIndentValue)
					{
						rect.Height = (float)(sizeButton.Height);
					}
					else
						rect.Height = (float)(sizeText.Height);

					// Justified fields line up after the widest label
					if (fieldDisplayData.Alignment == FieldAlignment.Justify)
					{
						// The button is moved right so its right edge lines up with the widest
						// justified label; for example with a widest label of 60, a spacing of 2
						// and a 38 wide button, x grows by 24.
						if (hiddenField)
						{
							rect.X += maxFieldLabelWidth + standardSpace - sizeButton.Width;
						}
						else
						{
							rect.Width = (float)(maxFieldLabelWidth + standardSpace);
						}
					}

					// Write button or label
					using (StringFormat sf = new StringFormat())
					{
						if (fieldDisplayData.Alignment == FieldAlignment.CenterLabelOverCenterValue)
						{
							sf.Alignment = StringAlignment.Center;
						}
						else if (fieldDisplayData.Alignment == FieldAlignment.Justify)
						{
							sf.Alignment = StringAlignment.Far;
							sf.LineAlignment = StringAlignment.Far;
						}
						else if (fieldDisplayData.Alignment == FieldAlignment.Center ||
							fieldDisplayData.Alignment == FieldAlignment.Left ||
							fieldDisplayData.Alignment == FieldAlignment.Right)
						{
							sf.LineAlignment = StringAlignment.Far;
						}
						else
							sf.Alignment = StringAlignment.Near;

						// The button area starts at the same point as the text area and is as wide
						// as the button.
						RectangleF rectLabel = new RectangleF(
							rect.X, rect.Y, 
							sizeButton.Width, rect.Height);

						// Button taller than text: center it on the text line
						if ((sizeButton.Height > 0) &&
							(sizeButton.Height - sizeText.Height > 0))
						{
							// A button taller than the text is raised by half the difference; for
							// example a 20 high button beside 14 high text moves up 3 pixels.
							rectLabel.Y -= (sizeButton.Height - sizeText.Height) / 2;
						}

						if (hiddenField)
						{
							// On Windows versions with a major version below 6 the button is drawn
							// by rendering a DotNetBar button into a temporary bitmap; newer
							// versions draw it directly with the visual-styles renderer.
							if (System.Environment.OSVersion.Version.Major < 6)
							{
								// Draw custom render button on XP
								ButtonX btn = new ButtonX();
								btn.Width = sizeButton.Width;
								btn.Height = sizeButton.Height;
								btn.Text = showHidden;									
								btn.Style = eDotNetBarStyle.Office2000;
								Bitmap temporaryStorageForButtonImage =
									new Bitmap(btn.Width, btn.Height);
								btn.DrawToBitmap(temporaryStorageForButtonImage,
									new Rectangle(0, 0, btn.Width, btn.Height));
								g.DrawImage(temporaryStorageForButtonImage, rect.X, rect.Y);
								temporaryStorageForButtonImage.Dispose();
								btn.Dispose();
							}
							else
							{
								ButtonRenderer.DrawButton(
									g,
									new Rectangle((int)rectLabel.X, (int)rectLabel.Y, sizeButton.Width, sizeButton.Height),
									showHidden, fonts[0], TextFormatFlags.HorizontalCenter,
									false, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
							}

							// Recorded as a label item whose Hidden flag holds the state just
							// drawn; the click handler inverts it and IsHidden reads it on the
							// next layout.
							SetCardFaceItem(fieldDisplayData.FieldId, fieldKind,
								new RectangleF(rectLabel.X, rectLabel.Y, sizeButton.Width, sizeButton.Height),
								true/*label*/, state/*hidden*/);
						}
						else
						{
							// Used for kinds that get a plain label instead of a button.
							MeasureAndDrawString(showHidden, fonts[0], textColor, rectLabel, sf);
							SetCardFaceItem(fieldDisplayData.FieldId, fieldKind,
								new RectangleF(rectLabel.X, rectLabel.Y, rectLabel.Width, rectLabel.Height),
								true/*label*/, false/*hidden*/);
						}
					}

					// Behaviour of nested place that decides to write below or next to label
					if (fieldDisplayData.Alignment == FieldAlignment.CenterLabelOverCenterValue || fieldDisplayData.Alignment == FieldAlignment.LeftLabelOverCenterValue || fieldDisplayData.Alignment == FieldAlignment.LeftLabelOverIndentValue)
					{
						// Stacked layouts put the value under the button.
						rect.Y += sizeButton.Height;
					}
					else if (fieldDisplayData.Alignment == FieldAlignment.Justify)
					{
						if (hiddenField)
						{
							// After a justified button the value starts one spacing to its right
							// and gets the column width minus the button width.
							rect.X += sizeButton.Width + standardSpace;
							rect.Width = maxColumnWidth - sizeButton.Width;
						}
						else
						{
							rect.X += rect.Width + standardSpace;
							rect.Width = maxColumnWidth - rect.Width;
						}
					}
					else
						rect.X += sizeButton.Width;

					// Apply alignment
					if (fieldDisplayData.Alignment == FieldAlignment.LeftLabelOverIndentValue)
					{
						// Indented layouts move the value right by the margin and narrow it by the
						// same amount.
						rect.X += standardMargin;
						rect.Width -= standardMargin;
					}

					// The value is drawn in exactly its measured height.
					rect.Height = sizeText.Height;

					using (StringFormat sf = new StringFormat())
					{
						// default state of alignment is left
						sf.Alignment = StringAlignment.Near;

						if (fieldDisplayData.Alignment == FieldAlignment.CenterLabelOverCenterValue || fieldDisplayData.Alignment == FieldAlignment.LeftLabelOverCenterValue)
						{
							sf.Alignment = StringAlignment.Center;
						}

						// The ellipsis result is ignored here, so hidden values never get the
						// full-text tooltip.
						if (notesFonts != null)
						{
							MeasureAndDrawString(fieldText, notesFonts[fieldDisplayData.FontNumber], textColor, rect, sf);
						}
						else
						{
							MeasureAndDrawString(fieldText, fonts[fieldDisplayData.FontNumber], textColor, rect, sf);
						}

						// With no ellipsis value passed, a new item keeps HasEllipsis false and an
						// updated item keeps its earlier flag.
						SetCardFaceItem(fieldDisplayData.FieldId, fieldKind,
							new RectangleF(rect.X, rect.Y, rect.Width, rect.Height),
							false/*label*/, false/*hidden*/);
					}
				}
				// The same cursor rules as DisplayAnyField, with the button width standing in for
				// the label width.
				if (fieldDisplayData.StartRowAfterField)
				{
					x = CardPictureOffset;
					y = y + maxRowHeight + _totalRemainingHeight;
				}
				else if (fieldDisplayData.Alignment == FieldAlignment.CenterLabelOverCenterValue || fieldDisplayData.Alignment == FieldAlignment.LeftLabelOverCenterValue)
				{
					x = x + maxColumnWidth;
				}
				else if (fieldDisplayData.Alignment == FieldAlignment.LeftLabelOverIndentValue)
				{
					x = x + maxColumnWidth;
				}
				else if (fieldDisplayData.Alignment == FieldAlignment.Justify)
				{
					x = x + maxColumnWidth;
				}
				else 
					// Left alignment or label alignment at left or label alignment at right or center
					x = x + sizeButton.Width + sizeText.Width;
			}

			/// <summary>
			/// Image field = credit card logo
			/// </summary>
			/// <returns>Image that is to be displayed for image field</returns>
			private Image LoadImageField()
			{
				// Returns null when the card has no card-type value or the value matches no logo.
				string val = card.GetFieldValue(32790 /* credit card type */);
				if (string.IsNullOrEmpty(val))
				{
					return null;
				}
				Image image = null;
				foreach (CardDisplay.CreditCardLogo ccl in CardDisplay.creditCardLogos)
				{
					// The logo table is matched ignoring case under the current culture; the first
					// match wins.
					if (string.Equals(val, ccl.CreditCardType, StringComparison.CurrentCultureIgnoreCase))
					{
						image = (Image)Resources.ResourceLookup.GetObject(ccl.Resource);
						break;
					}
				}
				if (image == null)
				{
					// The fallback names are compared exactly, with case, and several of them
					// share one generic logo.
					if (string.Equals(val, "Diner's Club"))
					{
						image = (Image)Resources.ResourceLookup.GetObject("DinersClubLogo");
					}
					else if (string.Equals(val, "Switch") ||
						string.Equals(val, "CarteBlanche") ||
						string.Equals(val, "EuroCheque"))
					{
						image = (Image)Resources.ResourceLookup.GetObject("CreditCardLogo");
					}
				}
				return image;
			}

			/// <summary>
			/// Splits the row width between up to three columns; for example a 306 wide row with
			/// two fields starts at 153 each, and if they need 200 and 50 the widths become 228 and
			/// 78 after the leftover 56 is shared equally.
			/// </summary>
			private void LayoutRow(FieldRow row, out int[] columnWidths)
			{
				// Width of all columns
				columnWidths = new int[MaximumNumberOfColumnsPerRow];

				if (row.GetFields().Count < 1)
					return;

				// A lone field gets the whole row width, with no measuring.
				if (row.GetFields().Count == 1)
				{
					columnWidths[0] = MaximumWidthOfRow;
					return;
				}
				
				// Width of n-1 columns is calculated on basic value
				int avgColumnWidth = MaximumWidthOfRow / row.GetFields().Count;

				// Every used column starts at the even share and keeps it unless some column
				// measures wider than that share.
				for (int i = 0; i < row.GetFields().Count && i < MaximumNumberOfColumnsPerRow; i++)
				{
					columnWidths[i] = avgColumnWidth;
				}
			
				// calculate actual width of columns
				int[] actualWidthOfColumns = new int [MaximumNumberOfColumnsPerRow];
				// Set to true once any measured column is wider than the even share.
				bool hasLongerColumns = false;

				int it = 0;
				foreach (FieldDisplayData fieldDisplayData in row.GetFields())
				{
					if (it >= MaximumNumberOfColumnsPerRow)
						break;
					
					string label = string.Empty;
					Size sizeLabel = new Size(0, 0);
					if (fieldDisplayData.ShowLabel)
					{
						try
						{
							// The label is measured with ": " appended, in the label font.
							label = card.GetFieldLabel(fieldDisplayData.FieldId) + ": ";
						}
						catch (Exception)
						{
							label = "Error";
						}
						SizeF size = g.MeasureString(label, fonts[0]);
						sizeLabel = size.ToSize();
					}
					string content = "";
					try
					{
						// A failing value lookup is measured as "Error" here, without the message
						// box that Layout shows.
						content = GetFieldValue(fieldDisplayData);
					}
					catch (Exception)
					{
						content = "Error";
					}
					Size sizeContent;
					// A shown logo is sized by its pixel dimensions instead of by text.
					if (card.GetFieldKind(fieldDisplayData.FieldId) == FieldKind.Image &&
						AreImageFieldsToBeShown())
					{
						sizeContent = new Size(0, 0);
						Image img = LoadImageField();
						if (img != null)
						{
							sizeContent.Width = img.Width;
							sizeContent.Height = img.Height;
						}
					}
					else if (fieldDisplayData.WordWrap)
					{
						SizeF sizef;
						// Wrapped values are measured against the whole row width, so a long value
						// can claim most of the row.
						sizef = g.MeasureString(content, fonts[fieldDisplayData.FontNumber], MaximumWidthOfRow);
						sizeContent = sizef.ToSize();
					}
					else
					{
						SizeF sizef;
						sizef = g.MeasureString(content, fonts[fieldDisplayData.FontNumber]);
						sizeContent = sizef.ToSize();
					}
					
					// A column needs the larger of its label and its value width.
					int maxWidth = (sizeContent.Width > sizeLabel.Width) ? sizeContent.Width : sizeLabel.Width;

					actualWidthOfColumns[it] = maxWidth;
					it++;
				}
				// Now check whether computed width can show most of the field, if it covers, adjust the 
				// actual width of columns
				for (int i = 0; i < row.GetFields().Count; i++)
				{
					// A logo column caps the column before it so the two fit the row; for example
					// a 306 wide row and an 80 wide logo limit the previous column to 226.
					FieldDisplayData fieldDisplayData = (FieldDisplayData)(row.GetFields()[i]);
					if (fieldDisplayData != null && card.GetFieldKind(fieldDisplayData.FieldId) == FieldKind.Image &&
						AreImageFieldsToBeShown())
					{
						int previousIndex = i - 1;
						// The first column has no neighbour to shrink, and the index bound keeps
						// the lookup inside the three slots.
						if ((previousIndex >= 0) && (i < MaximumNumberOfColumnsPerRow))
						{
							int availableWidth = MaximumWidthOfRow - actualWidthOfColumns[i];
							if (actualWidthOfColumns[previousIndex] > availableWidth)
							{
								actualWidthOfColumns[previousIndex] = availableWidth;
							}
						}
					}
				}
				// Check if actual width > width displayed
				hasLongerColumns = false;
				// All three slots are summed; unused slots hold 0.
				int totalActualWidthOfColumns = 0;
				foreach (int actualColumnWidth in actualWidthOfColumns)
				{
					totalActualWidthOfColumns += actualColumnWidth;
					if (actualColumnWidth > avgColumnWidth)
						hasLongerColumns = true;
				}
				if (hasLongerColumns)
				{
					// The leftover is shared equally and can be negative; for example two columns
					// needing 400 in a 306 wide row each lose 47.
					int MarginBetweenColumns = (MaximumWidthOfRow - totalActualWidthOfColumns) / row.GetFields().Count;
					for (int i = 0; i < row.GetFields().Count && i < MaximumNumberOfColumnsPerRow; i++)
					{
						columnWidths[i] = actualWidthOfColumns[i] + MarginBetweenColumns;
					}
				}
			}

			/// <summary>
			/// Date values are turned into the current culture's short date; exceptions from the
			/// card are not caught here, so callers replace them with "Error".
			/// </summary>
			private string GetFieldValue(FieldDisplayData fieldDisplayData)
			{
				string val = card.GetFieldValue(fieldDisplayData.FieldId);
				if (card.GetFieldKind(fieldDisplayData.FieldId) == FieldKind.Date &&
					!string.IsNullOrEmpty(val))
				{
					val = Card.DateFromFieldValue(val).ToShortDateString();
				}
				return val;
			}

			/// <summary>
			/// Finds the width of the widest label of all justified fields
			/// </summary>
			private void SetMaxFieldLabelWidth()
			{
				// Recomputed from zero on each layout, over justified fields only; shown logos are
				// skipped, and hidden fields with labels count the fixed button width.
				maxFieldLabelWidth = 0;
				foreach (FieldRow rowData in _rows)
				{
					foreach (FieldDisplayData fieldDisplayData in rowData.GetFields())
					{	
						FieldKind fieldKind = card.GetFieldKind(fieldDisplayData.FieldId);
						if (fieldKind == FieldKind.Image &&
							AreImageFieldsToBeShown())
						{
						}
						else if (fieldDisplayData.Alignment == FieldAlignment.Justify)
						{
							bool hiddenField = false;
							if (fieldKind == FieldKind.Hidden || fieldKind == FieldKind.Password)
							{
								hiddenField = true;
							}
							Size sizeLabel = new Size(0, 0);
							if (fieldDisplayData.ShowLabel)
							{
								if (hiddenField)
								{
									sizeLabel.Width = hiddenFieldWidth;
									sizeLabel.Height = hiddenFieldHeight;
								}
								else
								{
									// Unlike the other measuring passes, a failing label lookup
									// here is not caught.
									string label = card.GetFieldLabel(fieldDisplayData.FieldId) + ":";
									SizeF size = g.MeasureString(label, fonts[0]);
									sizeLabel = size.ToSize();
								}
							}
							if (sizeLabel.Width > maxFieldLabelWidth)
							{
								maxFieldLabelWidth = sizeLabel.Width;
							}
						}
					}
				}
			}

			/// <summary>
			/// Keeps at most one item per field id and label flag: an existing entry is updated in
			/// place, otherwise a new one is appended.
			/// </summary>
			private void SetCardFaceItem(int fieldId, FieldKind fldKind, RectangleF rect, bool label, bool hidden, bool? hasEllipsis = null)
			{
				if (_cardFaceItems == null)
					_cardFaceItems = new ArrayList();

				if (UpdateCardFaceItem(fieldId, fldKind, rect, label, hidden, hasEllipsis))
					return;

				AddCardFaceItem(fieldId, fldKind, rect, label, hidden, hasEllipsis);
			}

			private RectangleF AddCardFaceItem(int fieldId, FieldKind fldKind, RectangleF rect, bool label, bool hidden, bool? hasEllipsis)
			{
				// HasEllipsis is set only when a value was passed, so label items keep the
				// default.
				CardFaceItem cardFaceItem = new CardFaceItem(fieldId, fldKind, rect, label, hidden);
				if (hasEllipsis.HasValue)
					cardFaceItem.HasEllipsis = hasEllipsis.Value;
				_cardFaceItems.Add(cardFaceItem);
				return rect;
			}

			/// <summary>
			/// Finds the first item with the same field id and label flag and overwrites its kind,
			/// area and hidden state; false means nothing matched and the caller appends.
			/// </summary>
			private bool UpdateCardFaceItem(int fieldId, FieldKind fldKind, RectangleF rect, bool label, bool hidden, bool? hasEllipsis)
			{
				foreach (CardFaceItem cardFaceItem in _cardFaceItems)
				{
					if (cardFaceItem.FieldId == fieldId && cardFaceItem.Label == label)
					{
						// Update location
						cardFaceItem.FldKind = fldKind;
						cardFaceItem.Location = rect;
						cardFaceItem.Label = label;
						cardFaceItem.Hidden = hidden;
						if (hasEllipsis.HasValue)
							cardFaceItem.HasEllipsis = hasEllipsis.Value;

						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Scans in recording order with inclusive edges and returns the first area that
			/// contains the point; null before any layout or after Clear.
			/// </summary>
			public CardFaceItem GetCardFaceItemAtLocation(int locationX, int locationY)
			{
				if (_cardFaceItems == null)
					return null;

				foreach (CardFaceItem cardFaceItem in _cardFaceItems)
				{
					if (locationX >= cardFaceItem.Location.X)
						if (locationX <= cardFaceItem.Location.X + cardFaceItem.Location.Width)
							if (locationY >= cardFaceItem.Location.Y)
								if (locationY <= cardFaceItem.Location.Y + cardFaceItem.Location.Height)
									return cardFaceItem;
				}
				return null;
			}

			/// <summary>
			/// Returns hidden state of field; if this info is not available from the drawn items, then
			/// it is read from the wallet or card setting.
			/// </summary>
			/// <param name="fieldId"></param>
			/// <returns></returns>
			private bool IsHidden(long fieldId)
			{
				// The button recorded by the last layout wins; after Clear or before the first
				// layout the state comes from the settings.
				if (_cardFaceItems != null)
				{
					foreach (CardFaceItem ci in _cardFaceItems)
					{
						if (ci.FieldId == fieldId && ci.Label == true)
						{
							return ci.Hidden;
						}
					}
				}
				// Not available from item; read from wallet setting
				if (wallet.Cards.HiddenFields.HasValue)
				{
					// A wallet-wide setting, when present, overrides the card's own setting.
					return wallet.Cards.HiddenFields == ShowHide.Hide;
				}
				return card.HiddenFields == ShowHide.Hide;
			}
		}

		/// <summary>
		/// One drawn area of the card picture: which field it belongs to, whether it is the label
		/// or button or the value, and the hidden state drawn for buttons.
		/// </summary>
		public class CardFaceItem
		{
			/// <summary>
			/// Set only for value items, from MeasureAndDrawString; true means the text was cut off
			/// with an ellipsis.
			/// </summary>
			private bool hasEllipsis;
			private int _fieldId;
			private FieldKind _fldKind;
			private RectangleF _rect;
			private bool _label, _hidden;

			public bool HasEllipsis
			{
				get
				{
					return hasEllipsis;
				}
				set
				{
					hasEllipsis = value;
				}
			}

			/// <summary>
			/// FieldId is fixed at creation, while the other values can be overwritten by a later
			/// layout.
			/// </summary>
			public CardFaceItem(int fieldId, FieldKind fldKind, RectangleF rect, bool label, bool hidden)
			{
				_fieldId = fieldId;
				_fldKind = fldKind;
				_rect = rect;
				_label = label;
				_hidden = hidden;
			}

			public int FieldId 
			{
				get { return _fieldId; }
			}

			public FieldKind FldKind 
			{
				get { return _fldKind; }
				set { _fldKind = value; }
			}

			/// <summary>
			/// X, Y, Width, Height coordinates where value will appear
			/// </summary>
			public RectangleF Location
			{
				get { return _rect; }
				set { _rect = value; }
			}

			/// <summary>
			/// Is this text label or field value
			/// </summary>
			public bool Label 
			{
				get { return _label; }
				set { _label = value; }
			}

			/// <summary>
			/// Only works if label is true
			/// </summary>
			public bool Hidden 
			{
				get { return _hidden; }
				set { _hidden = value; }
			}
		}
	}
}
