/*
 * A grid that never scrolls itself. It is as tall as all its rows and sits in a scrolling panel
 * (Layout.FillScrollPanel), which scrolls it pixel by pixel; the mouse wheel over the grid scrolls
 * that panel. SizeToFitParentScrollingPanel fits the grid to the panel's width, lets SizingColumns
 * handlers set the column widths, and then sets the height; subclasses that measure rows their own
 * way override SetActualHeight. With disableSelections set no cell shows as selected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;

namespace eWallet
{
    public class SmoothScrollingDataView : DataGridViewX
    {
        /// <summary>
        /// When true, cells are never drawn as selected (a view that only shows values).
        /// </summary>
        protected bool disableSelections;

        /// <summary>
        /// Raised by SizeToFitParentScrollingPanel after the width is set, for the owner to size
        /// the columns to it.
        /// </summary>
        public event EventHandler SizingColumns;

        public SmoothScrollingDataView()
        {
            ScrollBars = ScrollBars.None;
        }

        /// <summary>
        /// Makes the grid as wide as the parent's client area (which leaves out the parent's
        /// scroll bar), sizes the columns through SizingColumns and makes the grid tall enough for
        /// every row. Does nothing while the grid has no parent.
        /// </summary>
        public void SizeToFitParentScrollingPanel()
        {
            if (Parent == null)
            {
                return;
            }

            Width = Parent.ClientSize.Width;

            EventHandler handler = SizingColumns;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }

            SetActualHeight();
        }

        /// <summary>
        /// Sets the height to the column header (or one pixel without one) plus every visible row.
        /// </summary>
        protected virtual void SetActualHeight()
        {
            int height = ColumnHeadersVisible ? ColumnHeadersHeight : 1;

            foreach (DataGridViewRow row in Rows)
            {
                if (row.Visible)
                {
                    height += row.Height;
                }
            }

            Height = height;
        }

        protected override void SetSelectedCellCore(int columnIndex, int rowIndex, bool selected)
        {
            base.SetSelectedCellCore(columnIndex, rowIndex, selected && !disableSelections);
        }

        /// <summary>
        /// Scrolls the parent panel instead of the grid, by the wheel's distance in pixels.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            ScrollableControl panel = Parent as ScrollableControl;
            if (panel == null || !panel.AutoScroll)
            {
                base.OnMouseWheel(e);
                return;
            }

            // AutoScrollPosition reads negative and is set with positive offsets.
            Point position = panel.AutoScrollPosition;
            int y = Math.Max(0, -position.Y - e.Delta);
            panel.AutoScrollPosition = new Point(-position.X, y);
        }
    }
}
