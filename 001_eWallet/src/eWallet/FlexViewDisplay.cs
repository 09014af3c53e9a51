/*
 * Shows a card as one scrolling list: the card's name as a header, its face fields and its details
 * fields that hold a value, the attached file, and the notes. The list is a CardFieldGridView,
 * as tall as its rows, in a Layout.FillScrollPanel that scrolls it inside the card panel. Header
 * and note rows are drawn across the whole width. Clicking a link value opens it, and clicking the
 * label of a hidden field shows or hides its value, as in the card view.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DBWalletDotNet;
using DevComponents.DotNetBar;
using CardGridView;
using Layout;

namespace eWallet
{
    /// <summary>
    /// The grid and the scrolling panel exist only between ShowCard and RemoveCard. SetAttachment
    /// and the event handlers check for null so they can be called at any time.
    /// </summary>
    public class FlexViewDisplay : CardDisplay
    {
        /// <summary>
        /// Space left and right of text drawn across a row.
        /// </summary>
        public const int horizontalPadding = 8;

        /// <summary>
        /// Space above and below the text of a note row.
        /// </summary>
        public const int cellPadding = 4;

        /// <summary>
        /// A string tag marks the attachment row. SetAttachment finds the row by this tag and
        /// replaces it, so it never adds a second attachment row.
        /// </summary>
        private const string attachmentRowTag = "attachmentRow";

        private FillScrollPanel scrollingPanel;
        private CardFieldGridView fieldGrid;

        public FlexViewDisplay(ExpandablePanel cardPanel, ContextMenuBar contextMenuBarCardPanel, ButtonItem buttonCardContextMenu)
            : base(cardPanel, contextMenuBarCardPanel, buttonCardContextMenu)
        {
        }

        /// <summary>
        /// base.ShowCard runs first. Wallet and CardId, read below, are the base class's
        /// properties. The base's return value is ignored, and this method always returns true.
        /// </summary>
        public override bool ShowCard(Wallet wallet, long cardId, bool readOnly, bool templateWallet)
        {
            base.ShowCard(wallet, cardId, readOnly, templateWallet);
            // The previous card's panel is removed first. Without this, showing a second card
            // would leave the old panel and its Resize handler in place.
            RemoveCard();

            // The grid must exist before AddWideRow, addFieldToDataView and SetAttachment write
            // rows into it.
            fieldGrid = CreateGrid();

            using (Card card = new Card(Wallet, CardId))
            {
                // The card name goes in first, so the header is always row 0.
                AddWideRow(card.Name, primaryHeaderRowTag, primaryHeaderRowFont);

                foreach (int fieldId in card.AllFaceFields)
                {
                    addFieldToDataView(card, fieldId, fieldGrid, true);
                }
                // Every face field is listed, but only the details fields that hold a value.
                foreach (int fieldId in card.ValuedDetailsFields)
                {
                    addFieldToDataView(card, fieldId, fieldGrid, true);
                }

                if (card.GetAttachedFileType(FileAttachmentSlot.Primary) != FileAttachmentKind.None)
                {
                    // The notes rows are not added yet, so FirstNotesRowIndex returns Rows.Count
                    // and the attachment row goes at the end. scrollingPanel is still null here,
                    // so no sizing happens yet.
                    SetAttachment(card.GetAttachedPath(FileAttachmentSlot.Primary));
                }

                if (!string.IsNullOrEmpty(card.Notes))
                {
                    // The notes header's tag is what FirstNotesRowIndex looks for. Because of it,
                    // a later SetAttachment inserts its row above the notes.
                    AddWideRow(Properties.Resources.Notes, notesHeaderRowTag, secondaryHeaderRowFont);
                    AddWideRow(card.Notes, noteFieldRowTag, fieldFont);
                }
            }

            // The panel is built only after every row exists, so the first sizing sees the full
            // height of the grid.
            scrollingPanel = new FillScrollPanel();
            scrollingPanel.BackColor = Color.White;
            scrollingPanel.Controls.Add(fieldGrid);
            scrollingPanel.HostInPanel(CardPanel);
            // When the panel is resized, the grid is sized again, so wrapped rows take their new
            // heights.
            scrollingPanel.Resize += OnScrollingPanelResize;
            fieldGrid.SizeToFitParentScrollingPanel();

            return true;
        }

        public override void RemoveCard()
        {
            // The null check lets this run before any card has been shown, as it does at the start
            // of the first ShowCard.
            if (scrollingPanel != null)
            {
                // The handler is unhooked before Dispose, so a resize during teardown can't reach
                // a grid that is going away.
                scrollingPanel.Resize -= OnScrollingPanelResize;
                CardPanel.Controls.Remove(scrollingPanel);
                scrollingPanel.Dispose();
                scrollingPanel = null;
            }
            // The grid was a child of the panel, so disposing the panel disposed it too. Setting
            // the field to null turns SetAttachment and the resize handler into no-ops.
            fieldGrid = null;
        }

        /// <summary>
        /// Shows the name of the card's attached file in its own row, above the notes, with the
        /// full path as the tooltip; removes that row when path is null or empty.
        /// </summary>
        public void SetAttachment(string path)
        {
            if (fieldGrid == null)
            {
                return;
            }

            // The loop stops right after the removal, so it never goes on over the changed row
            // collection.
            foreach (DataGridViewRow row in fieldGrid.Rows)
            {
                if (Equals(row.Tag, attachmentRowTag))
                {
                    fieldGrid.Rows.Remove(row);
                    break;
                }
            }

            if (!string.IsNullOrEmpty(path))
            {
                // The attachment row goes just above the notes header, or at the end when there
                // are no notes. For example, a header, three fields and two notes rows give index
                // 4.
                int index = FirstNotesRowIndex();
                // The label cell is left empty and the value cell shows only the file name. For
                // example, folder\scan.pdf shows as scan.pdf.
                fieldGrid.Rows.Insert(index, string.Empty, Path.GetFileName(path));
                fieldGrid.Rows[index].Tag = attachmentRowTag;
                fieldGrid.Rows[index].Cells[1].ToolTipText = path;
            }

            // While ShowCard is building, the panel is still null. In that case ShowCard does the
            // sizing once the panel is hosted.
            if (scrollingPanel != null)
            {
                fieldGrid.SizeToFitParentScrollingPanel();
            }
        }

        private CardFieldGridView CreateGrid()
        {
            CardFieldGridView grid = new CardFieldGridView(true);
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeColumns = false;
            grid.AllowUserToResizeRows = false;
            // AllCells makes rows as tall as their wrapped values. SizeToFitParentScrollingPanel
            // then works from those heights.
            grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            grid.BackgroundColor = Color.White;
            grid.BorderStyle = BorderStyle.None;
            grid.CellBorderStyle = DataGridViewCellBorderStyle.None;
            grid.ColumnHeadersVisible = false;
            grid.RowHeadersVisible = false;
            grid.MultiSelect = false;
            grid.ReadOnly = true;
            grid.Location = new Point(0, 0);

            DataGridViewTextBoxColumn labelColumn = new DataGridViewTextBoxColumn();
            labelColumn.DefaultCellStyle.Font = fieldFont;
            labelColumn.DefaultCellStyle.ForeColor = Color.SteelBlue;
            // Labels sit at the top right, so they line up with the first line of a wrapped value
            // on their left.
            labelColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
            labelColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            grid.Columns.Add(labelColumn);

            DataGridViewTextBoxColumn valueColumn = new DataGridViewTextBoxColumn();
            valueColumn.DefaultCellStyle.Font = fieldFont;
            valueColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
            valueColumn.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            valueColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            grid.Columns.Add(valueColumn);

            // The handlers are wired here, on the grid they belong to. A fresh grid from a later
            // ShowCard gets its own handlers.
            grid.SizingColumns += OnGridSizingColumns;
            grid.CellPainting += OnGridCellPainting;
            grid.CellMouseClick += OnGridCellMouseClick;
            grid.MouseClick += OnGridMouseClick;
            return grid;
        }

        /// <summary>
        /// Adds a row whose text (kept in the first cell) is drawn across the whole row.
        /// </summary>
        private void AddWideRow(string text, string tag, Font font)
        {
            // A null text is stored as empty. The empty second cell has nothing to show, because
            // OnGridCellPainting draws the first cell's text across the whole row.
            int index = fieldGrid.Rows.Add(text ?? string.Empty, string.Empty);
            DataGridViewRow row = fieldGrid.Rows[index];
            row.Tag = tag;
            row.DefaultCellStyle.Font = font;
            row.DefaultCellStyle.WrapMode = DataGridViewTriState.False;
        }

        /// <summary>
        /// Returns the index of the notes header, or Rows.Count when the card has no notes. That
        /// value means "append at the end".
        /// </summary>
        private int FirstNotesRowIndex()
        {
            foreach (DataGridViewRow row in fieldGrid.Rows)
            {
                if (Equals(row.Tag, notesHeaderRowTag))
                {
                    return row.Index;
                }
            }
            return fieldGrid.Rows.Count;
        }

        /// <summary>
        /// Only the card-name header and the two notes rows are drawn across the row. Field rows
        /// and the attachment row use the normal two-cell painting.
        /// </summary>
        private static bool IsWideRow(DataGridViewRow row)
        {
            return Equals(row.Tag, primaryHeaderRowTag) || Equals(row.Tag, notesHeaderRowTag) || Equals(row.Tag, noteFieldRowTag);
        }

        private void OnScrollingPanelResize(object sender, EventArgs e)
        {
            if (fieldGrid != null)
            {
                fieldGrid.SizeToFitParentScrollingPanel();
            }
        }

        private void OnGridSizingColumns(object sender, EventArgs e)
        {
            // Splits the width 35/65. For example, 400 pixels gives 140 and 260. A zero width
            // gives 1 and 1, because each column keeps at least 1 pixel.
            int width = fieldGrid.DisplayRectangle.Width;
            fieldGrid.Columns[0].Width = Math.Max(1, (int)(width * 0.35));
            fieldGrid.Columns[1].Width = Math.Max(1, width - fieldGrid.Columns[0].Width);
        }

        /// <summary>
        /// Draws the text of header and note rows across both cells, once both backgrounds are
        /// painted.
        /// </summary>
        private void OnGridCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Rows with RowIndex -1 (headers) and ordinary rows fall through to the grid's own
            // painting.
            if (e.RowIndex < 0 || !IsWideRow(fieldGrid.Rows[e.RowIndex]))
            {
                return;
            }

            e.PaintBackground(e.CellBounds, false);
            // The text is drawn only when the last cell paints. Drawn earlier, it would be covered
            // by the second cell's background.
            if (e.ColumnIndex == fieldGrid.ColumnCount - 1)
            {
                DataGridViewRow row = fieldGrid.Rows[e.RowIndex];
                Rectangle rowBounds = fieldGrid.GetRowDisplayRectangle(e.RowIndex, false);
                // The text is inset 8 pixels at the sides and 4 at the top and bottom. For
                // example, a row of 300×24 at (0,0) gets a text box at (8,4) of 284×16.
                Rectangle textBounds = new Rectangle(rowBounds.X + horizontalPadding, rowBounds.Y + cellPadding,
                                                     Math.Max(1, rowBounds.Width - 2 * horizontalPadding), Math.Max(1, rowBounds.Height - 2 * cellPadding));
                // NoPrefix shows an '&' in a note as written, instead of turning it into an
                // underline.
                TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix;
                // The clip keeps text that does not fit inside its own row, so it can't spill over
                // the row below.
                e.Graphics.SetClip(rowBounds);
                TextRenderer.DrawText(e.Graphics, Convert.ToString(row.Cells[0].Value), row.DefaultCellStyle.Font ?? fieldFont,
                                      textBounds, Color.Black, flags);
                e.Graphics.ResetClip();
            }
            // Both cells are marked handled, so the grid does not also draw the first cell's text
            // inside the label column.
            e.Handled = true;
        }

        private void OnGridCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            DataGridViewRow row = fieldGrid.Rows[e.RowIndex];
            // Only field rows carry a CardFieldInfo tag. The header, notes and attachment rows
            // carry strings and are ignored.
            CardFieldInfo info = row.Tag as CardFieldInfo;
            if (info == null)
            {
                return;
            }

            string value = Convert.ToString(row.Cells[1].Value);
            if (e.ColumnIndex == 1)
            {
                // The second argument is true for URL fields and false for Browser fields.
                if (info.FieldKind == FieldKind.URL || info.FieldKind == FieldKind.Browser)
                {
                    OpenUrl(value, info.FieldKind == FieldKind.URL);
                }
                else if (info.FieldKind == FieldKind.EMail)
                {
                    OpenEmail(value);
                }
                else if (info.FieldKind == FieldKind.Phone)
                {
                    OpenPhone(value);
                }
            }
            else if (info.FieldKind == FieldKind.Hidden || info.FieldKind == FieldKind.Password)
            {
                ToggleHiddenValue(row, info);
            }
        }

        /// <summary>
        /// Swaps the "Show"/"Hide" word of the label and shows the value or the mask; the choice
        /// is not stored.
        /// </summary>
        private void ToggleHiddenValue(DataGridViewRow row, CardFieldInfo info)
        {
            string show = Properties.Resources.Show;
            string hide = Properties.Resources.Hide;
            string label = Convert.ToString(row.Cells[0].Value);

            // The label's prefix decides which way the toggle goes. The rest of the label after
            // the prefix is kept. A label that starts with neither word is left as it is.
            if (label.StartsWith(show, StringComparison.CurrentCulture))
            {
                row.Cells[0].Value = hide + label.Substring(show.Length);
                using (Card card = new Card(Wallet, CardId))
                {
                    // The real value is read again from the card each time, so the grid never
                    // holds it while it is masked.
                    row.Cells[1].Value = card.GetFieldValue(info.FieldId);
                }
            }
            else if (label.StartsWith(hide, StringComparison.CurrentCulture))
            {
                row.Cells[0].Value = show + label.Substring(hide.Length);
                // The mask is always five asterisks, whatever the length of the value.
                row.Cells[1].Value = "*****";
            }
        }

        private void OnGridMouseClick(object sender, MouseEventArgs e)
        {
            // The menu appears only when both context-menu parts were passed to the constructor.
            if (e.Button == MouseButtons.Right && ContextMenuBarCardPanel != null && ButtonCardContextMenu != null)
            {
                DisplayCardContextMenuOnGrid(fieldGrid, e.X, e.Y);
            }
        }
    }
}
