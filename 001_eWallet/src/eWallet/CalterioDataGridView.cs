/*
 * A card-field grid whose editable values sit in column 1. Tab, Shift-Tab, Up and Down all go
 * through MoveToNextEditableRow. That method first checks the current row's value with
 * ValidateFieldValue, then moves to the next row that is not read-only, wrapping at both ends.
 * Each row's Tag holds a CardFieldInfo, which decides whether the value is checked as a web
 * address.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using DBWalletDotNet;
using CalterioDotNetLibrary;


namespace eWallet
{
    /// <summary>
	/// DataGridView that moves between editable rows with Tab and the arrow keys.
	/// </summary>
	public class CalterioDataGridView : DevComponents.DotNetBar.Controls.DataGridViewX
	{
	    /// <summary>
	    /// Process Dialog Key for Tabing Control
	    /// <param name="keyData">Key data</param>
	    /// <returns>Boolean</returns>
	    /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		protected override bool ProcessDialogKey( Keys keyData )
		{
			// The key code and the modifiers are split so that Tab is recognised with or without
			// Shift.
			Keys key = (keyData & Keys.KeyCode);
			Keys mod = (keyData & Keys.Modifiers);
			
			// Only Shift alone moves backward. Tab with any other modifiers, such as Ctrl+Tab,
			// moves forward. Returning true keeps focus from leaving the grid.
			if (key == Keys.Tab)
			{
				// Detect Shift-Tab and tab
				this.MoveToNextEditableRow( !( mod == Keys.Shift ) );
				return true;
			}

			return base.ProcessDialogKey(keyData);
		}

	    /// <summary>
	    /// Process DataGridView Key for Tabing Control
	    /// <param name="e">Key event arguments</param>
	    /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		protected override bool ProcessDataGridViewKey( KeyEventArgs e )
		{
			// Up and Down are handled here rather than by the base grid, so read-only rows are
			// skipped and movement wraps.
			if (e.KeyCode == Keys.Down)
			{
				this.MoveToNextEditableRow( true );
				return true;
			}
			else if (e.KeyCode == Keys.Up)
			{
				this.MoveToNextEditableRow( false );
				return true;
			}
			else if (e.KeyCode == Keys.Left)
			{
				// Left is consumed with no action, so the current cell stays in the value column.
				return true;
			}
			else if (e.KeyCode == Keys.Return)
			{
				// Make Enter do the same thing as Shift-Enter.
				SendKeys.Send("+{ENTER}");
				return true;
			}
			else
			{
				return base.ProcessDataGridViewKey(e);
			}
		}

	    /// <summary>
	    /// Moves to the next or previous editable row
	    /// <param name="forward">True to move down, false to move up</param>
	    /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void MoveToNextEditableRow( bool forward )
		{
			int curr = this.CurrentRow.Index;
			// If validation fails, the current cell stays where it is and the warning has already
			// been shown. A null value skips validation.
			if (Rows[curr].Cells[1].Value != null && !ValidateFieldValue(Rows[curr].Cells[1].Value.ToString(), curr)) return;

			// For example, with 4 rows, forward from row 3 gives next 4, which wraps to 0; if row
			// 0 is read-only, the loop moves on to row 1.
			int next = forward ? curr + 1 : curr - 1;
			bool done = false;

			while (!done)
			{
				if (forward && next >= Rows.Count)
				{
					next = 0;
				}
				else if (!forward && next < 0)
				{
					next = Rows.Count - 1;
				}
				else if (Rows[next].ReadOnly)
				{
					if (forward) next ++;
					else next --;
				}
				else
				{
					done = true;
				}
			}

			// The target is always the value column, never the label in column 0.
			this.CurrentCell = Rows[next].Cells[1];
		}
        
	    /// <summary>
	    /// Validate Field control using CardFieldInfo
	    /// <param name="fieldvalue">textbox value</param>
	    /// <param name="rowIndex">row index</param>
	    /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public bool ValidateFieldValue( string fieldvalue, int rowIndex )
		{
			// The row's Tag is expected to be a CardFieldInfo; a Tag of any other type makes this
			// cast throw.
			CardFieldInfo fieldInfo = ( CardFieldInfo )Rows[ rowIndex ].Tag;

			// Shouldn't really happen, but just in case...
			if (fieldInfo == null) return false;

			// Only URL fields are checked, so every other field kind passes.
			if ( fieldInfo.FieldKind == FieldKind.URL &&
				 BrowserLaunchService.IsInvalidUrl( fieldvalue ) )
			{
				// Column 0 holds the field's label, which is shown in the warning text.
				string fieldname = Rows[ rowIndex ].Cells[ 0 ].Value.ToString();
				DevComponents.DotNetBar.MessageBoxEx.Show( string.Format( System.Globalization.CultureInfo.CurrentCulture,
					Properties.Resources.UrlFieldWarningFormat(), fieldname ), Properties.Resources.UrlFieldWarningCaption(),System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning );
				return false;
			}

			return true;
		}

	}
}
