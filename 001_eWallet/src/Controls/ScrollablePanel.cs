/*
 * A panel whose ScrollToControl returns the current scroll position, so focusing a child never
 * makes the panel jump to it.
 */
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using eWallet;

namespace Controls
{
	internal class ScrollablePanel : PanelEx
	{
		public ScrollablePanel()
		{
		}

		/// <summary>
		/// While true the panel draws nothing, so a view being moved or rebuilt does not show
		/// half-drawn; setting it back to false redraws the panel and its children.
		/// </summary>
		public bool SuspendPaint
		{
			get { return suspendPaint; }
			set
			{
				suspendPaint = value;
				if (!value)
				{
					Invalidate(true);
				}
			}
		}

		private bool suspendPaint;

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (!suspendPaint)
			{
				base.OnPaintBackground(e);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (!suspendPaint)
			{
				base.OnPaint(e);
			}
		}

		protected override Point ScrollToControl(Control activeControl)
		{
			return this.DisplayRectangle.Location;
		}
	}
}
