/*
 * A grid for a two-column name/value layout where the keyboard moves only between rows that are
 * not read-only, wrapping around at either end. Tab, Shift+Tab, Up and Down all go through
 * MoveToNextRow, which first validates the current value cell and does not move if validation
 * fails. Validation reads each row's Tag as CardFieldInfo and rejects text that is not numeric in
 * numeric fields, showing a warning. Return is re-sent as Shift+Enter, and Left is swallowed.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace eWallet
{
    public class CalterioDataView : SmoothScrollingDataView
    {
        public CalterioDataView()
        {
        }

        /// <summary>
        /// To catch Tab and Tab Shift to set focus onto the value cell in the nameValueDataView.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Splits the key from its modifiers so Tab is recognised whatever modifiers are held.
            Keys key = (keyData & Keys.KeyCode);
            Keys mod = (keyData & Keys.Modifiers);

            if (key == Keys.Tab)
            {
                // Only Shift alone moves backward; Ctrl+Tab or Ctrl+Shift+Tab give a modifier
                // value other than Shift and move forward.
                MoveToNextRow(mod != Keys.Shift);
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                MoveToNextRow(true);
                return true;
            }
            if (e.KeyCode == Keys.Up)
            {
                MoveToNextRow(false);
                return true;
            }

            if (e.KeyCode == Keys.Left)
            {
                // Consumed with no action, so Left never moves the current cell.
                return true;
            }

            if (e.KeyCode == Keys.Return)
            {
                // The default Return handling is suppressed by returning true, and Shift+Enter is
                // queued in its place.
                SendKeys.Send("+{ENTER}");
                return true;
            }

            return base.ProcessDataGridViewKey(e);
        }

        private void MoveToNextRow(bool forward)
        {
            // Requires a current row; CurrentRow is used without a null check.
            int iRow = CurrentRow.Index;

            // An empty value cell skips validation and always allows the move.
            if (Rows[iRow].Cells[1].Value != null)
            {
                if (ValidateFieldValue(Rows[iRow].Cells[1].Value.ToString(), iRow) == false)
                {
                    return;
                }
            }

            int index = forward ? iRow + 1 : iRow - 1;

            bool done = false;

            // Wraps past either end and skips read-only rows. For example, with 5 rows, moving
            // forward from row 4 gives index 5, which wraps to 0; if row 0 is read-only, row 1 is
            // chosen. At least one row must be editable for the loop to end, and it can land back
            // on the starting row.
            while (!done)
            {
                if (forward && index >= Rows.Count)
                {
                    index = 0;
                }
                else if ((!forward) && (index < 0))
                {
                    index = Rows.Count - 1;
                }
                else
                {
                    if (Rows[index].ReadOnly)
                    {
                        if (forward)
                            ++index;
                        else
                            --index;
                    }
                    else
                    {
                        done = true;
                    }
                }
            }

            // Column 1 holds the value; focus always goes there, never to the name in column 0.
            CurrentCell = Rows[index].Cells[1];
        }

        public bool ValidateFieldValue(string v, int iRow)
        {
            // The cast throws if the Tag holds another type; a null Tag counts as invalid.
            CardFieldInfo fieldInfo = (CardFieldInfo)Rows[iRow].Tag;

            if (fieldInfo == null)
            {
                return false;
            }

            // Only numeric fields are checked; every other field kind passes.
            if (fieldInfo.FieldKind == DBWalletDotNet.FieldKind.NumericIntOrDecimal)
            {
                if (NAIboCWO2UxrObq9ugb.Utilities.ContainsNonNumericChars(v))
                {
                    // Column 0 supplies the field name that is inserted into the warning text.
                    string fieldName = (Rows[iRow].Cells[0].Value).ToString();
                    string msg = String.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.InvalidNumericDataWarning, fieldName);
                    MessageBoxEx.Show(msg, Properties.Resources.InvalidNumericDataCaption,
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return false;
                }
            }
            return true;
        }
    }
}
