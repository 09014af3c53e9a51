/*
 * Makes a two-column grid of card fields, labels and values, in which focus and selection stay in
 * the value column. Clicks on labels and the Left key are redirected or swallowed, header rows and
 * label cells are never selected, and Tab, Shift+Tab, Up and Down all go through MoveToNextRow and
 * MoveToPreviousRow. These wrap around, skip read-only rows and first run ValidateNumericField on
 * the current row, staying put when a Number field holds non-numeric text.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using DBWalletDotNet;
using eWallet;
using Properties = eWallet.Properties;

namespace CardGridView
{
    class CardFieldGridView : FlexViewSmoothScrollingDataView
    {
        /// <summary>
        /// Column 0 holds field labels and column 1 holds the editable values.
        /// </summary>
        private const int LABEL_COLUMN = 0;
        private const int DETAILS_COLUMN = 1;
        /// <summary>
        /// Row Tag values that mark header rows, which SetSelectedCellCore never selects.
        /// </summary>
        private const string PRIMARY_HEADER_ROW = "primaryHeaderRow";
        private const string DETAILS_HEADER_ROW = "detailsHeaderRow";

        public CardFieldGridView(bool newEditMode) : base(newEditMode)
        {
            DoubleBuffered = true;
        }


        /// <summary>
        /// A click on a label moves the current cell to the value in the same row; header clicks
        /// (row index -1) go to the base grid.
        /// </summary>
        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == LABEL_COLUMN && e.RowIndex >= 0)	// Clicked on a label.
            {
                CurrentCell = Rows[e.RowIndex].Cells[DETAILS_COLUMN];
                return;
            }

            base.OnCellClick(e);
        }

        /// <summary>
        /// Selecting header rows or label cells is ignored, so only value cells can appear
        /// selected.
        /// </summary>
        protected override void SetSelectedCellCore(int columnIndex, int rowIndex, bool selected)
        {
            DataGridViewRow row = Rows[rowIndex];
            if (object.Equals(row.Tag, PRIMARY_HEADER_ROW) || object.Equals(row.Tag, DETAILS_HEADER_ROW))
            {
                return;
            }

            if (columnIndex == LABEL_COLUMN)
            {
                return;
            }

            base.SetSelectedCellCore(columnIndex, rowIndex, selected);
        }

        /// <summary>
        /// Tab moves between value cells instead of columns; Ctrl+Tab is left to the base grid.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Keeps only the key code and drops the modifier bits, so Shift+Tab also gives 9.
            int k = ((int)keyData & ushort.MaxValue);
            Keys mod = keyData & Keys.Modifiers;
            base.StandardTab = false;

            if (k == 9) // Tab
            {
                if (mod == Keys.Control)
                {
                    return base.ProcessDialogKey(keyData);
                }
                else if (this.CurrentRow.Index == this.Rows.Count - 1 && mod != Keys.Shift)
                {
                    // On the last row, plain Tab is moved to the last column and passed to the
                    // base grid.
                    this.CurrentCell = this.Rows[this.CurrentRow.Index].Cells[this.ColumnCount - 1];
                    return base.ProcessDialogKey(keyData);
                }
                else if (this.CurrentRow.Index == this.Rows.Count - 2)
                {
                    // Suppress tab of last row which is read only.
                    if (this.Rows[this.Rows.Count - 1].ReadOnly && mod != Keys.Shift)
                    {
                        // With StandardTab on, the base grid treats Tab the standard way instead
                        // of entering the read-only last row.
                        base.StandardTab = true;
                        return base.ProcessDialogKey(keyData);
                    }
                }


                // Force user to select only virtual columns and remain in edit mode
                if (mod == Keys.Shift) // MoveToPreviousRow
                {
                    MoveToPreviousRow();
                }
                else
                {
                    MoveToNextRow();
                }
                // All other Tab presses are consumed here after moving to the next or previous
                // editable row.
                return true;
            }
            else
            {
                return base.ProcessDialogKey(keyData);
            }
        }

        /// <summary>
        /// Up and Down use the same wrapping, read-only-skipping moves as Tab; Return is replaced
        /// by Shift+Enter.
        /// </summary>
        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                MoveToNextRow();
                return true;
            }
            else if (e.KeyCode == Keys.Up)
            {
                MoveToPreviousRow();
                return true;
            }
            else if (e.KeyCode == Keys.Left)
            {
                // Do not move into the label column
                return true;
            }
            else if (e.KeyCode == Keys.Return)
            {
                // Ctrl-Enter does not behave well
                SendKeys.Send("+{ENTER}");
                return true;
            }

            return base.ProcessDataGridViewKey(e);
        }

        /// <summary>
        /// Example: with four rows, row 0 read-only and the current row at 3, n runs 4, then wraps
        /// to 0, is skipped, and stops at 1. When every other row is read-only the search comes
        /// back to the current row.
        /// </summary>
        private void MoveToNextRow()
        {
            int c = CurrentRow.Index;

            if (Rows[c].Cells[DETAILS_COLUMN].Value != null)
            {
                if (!ValidateNumericField(Rows[c].Cells[DETAILS_COLUMN].Value.ToString(), c))
                    return;
            }

            int n = c + 1;
            // Set once a target row is found; the loop always stops at latest when n comes back to
            // the current row.
            bool saltato = false;
            while (!saltato)
            {
                if (n >= Rows.Count)
                {
                    n = 0;
                }
                else if (Rows[n].ReadOnly && n != c)
                {
                    n++;
                }
                else
                {
                    saltato = true;
                }
            }
            CurrentCell = Rows[n].Cells[DETAILS_COLUMN];
        }

        /// <summary>
        /// Mirror of MoveToNextRow: it steps upwards and wraps from row 0 to the last row.
        /// </summary>
        private void MoveToPreviousRow()
        {
            int c = CurrentRow.Index;

            if (Rows[c].Cells[DETAILS_COLUMN].Value != null)
            {
                if (!ValidateNumericField(Rows[c].Cells[DETAILS_COLUMN].Value.ToString(), c)) return;
            }

            int n = c - 1;
            bool saltato = false;
            while (!saltato)
            {
                if (n < 0)
                {
                    n = Rows.Count - 1;
                }
                else if (Rows[n].ReadOnly && n != c)
                {
                    n--;
                }
                else
                {
                    saltato = true;
                }
            }
            CurrentCell = Rows[n].Cells[DETAILS_COLUMN];
        }

        /// <summary>
        /// Returns true for rows whose Tag is not exactly a CardFieldInfo, such as header rows; for
        /// a Number field with non-numeric characters it shows a warning naming the row's label and
        /// returns false.
        /// </summary>
        public bool ValidateNumericField(string cellEditedText, int index)
        {
            // type check type
            if (Rows[index].Tag.GetType() != typeof(CardFieldInfo))
                return true;

            CardFieldInfo field = (CardFieldInfo)Rows[index].Tag;
            if (field == null)
                return false;

            // Only Number fields are checked; other kinds accept any text.
            if (field.FieldKind == FieldKind.Number && NAIboCWO2UxrObq9ugb.Utilities.ContainsNonNumericChars(cellEditedText))
            {
                string label = Rows[index].Cells[LABEL_COLUMN].Value.ToString();

                DevComponents.DotNetBar.MessageBoxEx.Show(
                    string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.InvalidNumericDataWarning, label),
                    Properties.Resources.InvalidNumericDataCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                return false;
            }
                
            return true;
        }
    }
}
