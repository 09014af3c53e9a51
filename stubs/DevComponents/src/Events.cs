/*
 * Stand-in for the DevComponents DotNetBar library: event arguments and delegates of its controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace DevComponents.DotNetBar
{
	/// <summary>A link in markup text was clicked.</summary>
	public class MarkupLinkClickEventArgs : EventArgs
	{
		public MarkupLinkClickEventArgs(string name, string href)
		{
			Name = name;
			HRef = href;
		}

		/// <summary>The text of the link.</summary>
		public string Name { get; }
		/// <summary>Where the link points.</summary>
		public string HRef { get; }
	}

	public delegate void MarkupLinkClickEventHandler(object sender, MarkupLinkClickEventArgs e);

	/// <summary>A menu is about to open; set Cancel to keep it closed.</summary>
	public class PopupOpenEventArgs : CancelEventArgs
	{
	}

	public delegate void PopupOpenEventHandler(object sender, PopupOpenEventArgs e);

	/// <summary>The mouse rests on a colour of a colour picker.</summary>
	public class ColorPreviewEventArgs : EventArgs
	{
		public ColorPreviewEventArgs(Color color)
		{
			Color = color;
		}

		public Color Color { get; }
	}

	public delegate void ColorPreviewEventHandler(object sender, ColorPreviewEventArgs e);

	/// <summary>A panel is about to expand or collapse.</summary>
	public class ExpandedChangeEventArgs : EventArgs
	{
		public ExpandedChangeEventArgs(bool newExpandedValue)
		{
			NewExpandedValue = newExpandedValue;
		}

		public bool NewExpandedValue { get; }
		/// <summary>Set to keep the panel as it is.</summary>
		public bool Cancel { get; set; }
	}

	public delegate void ExpandChangeEventHandler(object sender, ExpandedChangeEventArgs e);

	/// <summary>A super tooltip is about to show; handlers may move it.</summary>
	public class SuperTooltipEventArgs : EventArgs
	{
		/// <summary>Screen location of the tooltip; a field so handlers can set X or Y alone.</summary>
		public Point Location;

		public SuperTooltipEventArgs(object source, SuperTooltipInfo info, Point location)
		{
			Source = source;
			TooltipInfo = info;
			Location = location;
		}

		/// <summary>The control or item the tooltip belongs to.</summary>
		public object Source { get; }
		public SuperTooltipInfo TooltipInfo { get; }
		/// <summary>Set to keep the tooltip hidden.</summary>
		public bool Cancel { get; set; }
	}

	public delegate void SuperTooltipEventHandler(object sender, SuperTooltipEventArgs e);
}
