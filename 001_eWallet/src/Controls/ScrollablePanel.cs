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

		protected override Point ScrollToControl(Control activeControl)
		{
			return this.DisplayRectangle.Location;
		}
	}
}
