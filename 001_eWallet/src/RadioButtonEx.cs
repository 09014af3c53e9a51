/*
 * An empty subclass of CheckBoxX, adding no members of its own.
 */
using DevComponents.DotNetBar.Controls;

namespace eWallet
{
	public class CalterioRadioButton : CheckBoxX
	{
	}
}
