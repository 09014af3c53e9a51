/*
 * A panel that fills its parent and scrolls only vertically; HostInPanel moves it into a host
 * panel while its first child is hidden and painting is suspended, so the move does not show a
 * half-drawn view.
 */
using System.Windows.Forms;
using Controls;

namespace Layout
{
	internal class FillScrollPanel : ScrollablePanel
	{
		public FillScrollPanel()
		{
			this.Location = new System.Drawing.Point(0, 0);

			this.Dock = System.Windows.Forms.DockStyle.Fill;

			this.AutoScroll = true;

			this.HorizontalScroll.Visible = false;
			this.HorizontalScroll.Enabled = false;
		}

		public void HostInPanel(Panel panel)
		{
			this.SuspendPaint = true;
			// Controls[0] must be a SmoothScrollingDataView, or this cast throws.
			Control c = (eWallet.SmoothScrollingDataView)Controls[0];
			c.Visible = false;
			panel.Controls.Add(this);
			this.SuspendPaint = false;
			c.Visible = true;

			// Scrollbars are recalculated only when the vertical bar is showing after the move.
			if (VerticalScroll.Visible)
			{
				this.AdjustFormScrollbars(true);
			}
		}
	}
}
