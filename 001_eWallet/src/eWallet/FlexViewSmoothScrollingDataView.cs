/*
 * Resizes a grid to fit its rows by adding up each row's height. Header-tagged rows add their
 * on-screen offset plus their height. Note rows are measured by their wrapped text. Other rows add
 * their current height.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.XPath;
using DBWallet.Classes;
using Markdig;

namespace eWallet
{
    // a simple subclass of datagridview.  The reason for doing this is to be able
    // to adjust the height to fit the data
    public class FlexViewSmoothScrollingDataView : SmoothScrollingDataView
    {
        public FlexViewSmoothScrollingDataView(bool e)
        {
            this.disableSelections = e;
        }

        protected override void SetActualHeight()
        {
            var extraHeight = 0;

            foreach (DataGridViewRow r in Rows)
            {
                if (Equals(r.Tag, "primaryHeaderRow"))
                {
                    Rectangle rectangle = GetRowDisplayRectangle(r.Index, true);
                    // Adding the row's display Y offset also counts whatever is drawn above this
                    // header row.
                    extraHeight += rectangle.Y + r.Height;
                }

                else if (Equals(r.Tag, "noteFieldRow"))
                {
                    // Note text wraps within the grid width minus horizontal padding on both
                    // sides.
                    var useableWidth = Width - (2 * FlexViewDisplay.horizontalPadding);
                    var text = r.Cells[0].Value.ToString();

                    // calculate the height of the cell
                    var f = r.DefaultCellStyle.Font;
                    using (var g = CreateGraphics())
                    {
                        var size = g.MeasureString(text, f, useableWidth);
                        // Drops the fraction, then adds one pixel and padding above and below;
                        // e.g. 30.6 with padding 4 gives 30+1+8=39.
                        var boxHeight = (int)size.Height + 1 + (2 * FlexViewDisplay.cellPadding);

                        extraHeight += boxHeight;
                        // A minimum height makes the row grow to show the whole note.
                        r.MinimumHeight = boxHeight;
                    }
                }

                else
                {
                    extraHeight += r.Height;
                }
            }

            // Without visible column headers, one pixel is still added.
            var headerHeight = ColumnHeadersVisible ? ColumnHeadersHeight : 1;

            Height = extraHeight + headerHeight;
        }
    }
}
