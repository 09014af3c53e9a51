/*
 * Stand-in for the DevComponents DotNetBar library: style objects and the application-wide style manager.
 * Styles are plain property bags: the program sets them and reads few of them back.
 */
using System;
using System.Drawing;
using DevComponents.DotNetBar.Metro.ColorTables;

namespace DevComponents.DotNetBar
{
	/// <summary>
	/// Look of a control or a tree node: colours, borders, corners and text alignment.
	/// </summary>
	public class ElementStyle
	{
		/// <summary>Name, used to find the style in a tree's style collection.</summary>
		public string Name { get; set; }
		/// <summary>Style class the look is taken from.</summary>
		public string Class { get; set; }
		public eCornerType CornerType { get; set; }
		public int CornerDiameter { get; set; }
		public Color BackColor { get; set; }
		public Color BorderColor { get; set; }
		public Color TextColor { get; set; }
		public eColorSchemePart BackColorSchemePart { get; set; }
		public eColorSchemePart BackColor2SchemePart { get; set; }
		public eColorSchemePart BorderColorSchemePart { get; set; }
		public eColorSchemePart BorderTopColorSchemePart { get; set; }
		public eColorSchemePart TextColorSchemePart { get; set; }
		public int BackColorGradientAngle { get; set; }
		public eStyleBorderType BorderBottom { get; set; }
		public eStyleBorderType BorderLeft { get; set; }
		public eStyleBorderType BorderRight { get; set; }
		public eStyleBorderType BorderTop { get; set; }
		public int BorderBottomWidth { get; set; }
		public int BorderLeftWidth { get; set; }
		public int BorderRightWidth { get; set; }
		public int BorderTopWidth { get; set; }
		public eStyleTextAlignment TextAlignment { get; set; }
		public eStyleTextAlignment TextLineAlignment { get; set; }
		public bool WordWrap { get; set; }
	}

	/// <summary>
	/// A colour of an item style, given directly or as a part of the colour scheme.
	/// </summary>
	public class ColorEx
	{
		public Color Color { get; set; }
		public int Alpha { get; set; } = 255;
		public eColorSchemePart ColorSchemePart { get; set; }
	}

	/// <summary>
	/// Look of a panel: two background colours, text and border colours.
	/// </summary>
	public class ItemStyle
	{
		public StringAlignment Alignment { get; set; }
		public ColorEx BackColor1 { get; } = new ColorEx();
		public ColorEx BackColor2 { get; } = new ColorEx();
		public ColorEx ForeColor { get; } = new ColorEx();
		public ColorEx BorderColor { get; } = new ColorEx();
		public Image BackgroundImage { get; set; }
		public eBorderType Border { get; set; }
		public eBorderSide BorderSide { get; set; }
		public int GradientAngle { get; set; }
	}

	/// <summary>
	/// Keeps the style of the whole application; the program reads it back to choose its own colours.
	/// </summary>
	public class StyleManager : System.ComponentModel.Component
	{
		/// <summary>The current application style.</summary>
		public static eStyle Style { get; set; } = eStyle.Office2007Blue;
		/// <summary>Tint applied over the current style.</summary>
		public static Color ColorTint { get; set; }
		/// <summary>Colours the flat (Metro family) styles are generated from.</summary>
		public static MetroColorGeneratorParameters MetroColorGeneratorParameters { get; set; }

		/// <summary>Sets the application style and its tint.</summary>
		public static void ChangeStyle(eStyle style, Color tint)
		{
			Style = style;
			ColorTint = tint;
		}

		/// <summary>True for the flat styles of the Metro family.</summary>
		public static bool IsMetro(eStyle style)
		{
			return style == eStyle.Office2013 || style == eStyle.Office2016 || style == eStyle.Metro;
		}
	}
}

namespace DevComponents.DotNetBar.Metro
{
	/// <summary>Keeps the namespace, which the program imports.</summary>
	internal class NamespacePlaceholder
	{
	}
}

namespace DevComponents.DotNetBar.Office2007
{
	/// <summary>Keeps the namespace, which the program imports.</summary>
	internal class NamespacePlaceholder
	{
	}
}

namespace DevComponents.DotNetBar.Metro.ColorTables
{
	/// <summary>
	/// The canvas and base colours a flat colour scheme is generated from.
	/// </summary>
	public struct MetroColorGeneratorParameters
	{
		public MetroColorGeneratorParameters(Color canvasColor, Color baseColor, string themeName)
		{
			CanvasColor = canvasColor;
			BaseColor = baseColor;
			ThemeName = themeName;
		}

		public Color CanvasColor { get; set; }
		public Color BaseColor { get; set; }
		public string ThemeName { get; set; }

		public static MetroColorGeneratorParameters DarkBlue => new MetroColorGeneratorParameters(Color.White, Color.FromArgb(43, 87, 154), "DarkBlue");
		public static MetroColorGeneratorParameters SilverGreen => new MetroColorGeneratorParameters(Color.White, Color.FromArgb(33, 115, 70), "SilverGreen");
		public static MetroColorGeneratorParameters SimplyBlue => new MetroColorGeneratorParameters(Color.White, Color.FromArgb(41, 114, 196), "SimplyBlue");
	}
}

namespace DevComponents.WinForms.Drawing
{
	using System.Collections;

	/// <summary>A fill of a colour-table entry.</summary>
	public class Fill
	{
	}

	/// <summary>A colour at one place of a gradient.</summary>
	public class ColorStop
	{
		public ColorStop(Color color) { Color = color; }
		public Color Color { get; set; }
	}

	/// <summary>The colour stops of a gradient.</summary>
	public class ColorStopCollection : CollectionBase
	{
		public ColorStop this[int index] => (ColorStop)List[index];
		public int Add(ColorStop stop) { return List.Add(stop); }
	}

	/// <summary>A gradient fill made of colour stops.</summary>
	public class GradientFill : Fill
	{
		public ColorStopCollection InterpolationColors { get; } = new ColorStopCollection();
	}
}

namespace DevComponents.DotNetBar.Rendering
{
	using DevComponents.AdvTree.Display;

	/// <summary>Holds the renderer shared by all controls; none is set in the stand-in.</summary>
	public static class GlobalManager
	{
		public static object Renderer { get; set; }
	}

	/// <summary>A renderer with its own colour table.</summary>
	public class Office2007Renderer
	{
		public Office2007ColorTable ColorTable { get; set; } = new Office2007ColorTable();
	}

	/// <summary>The colours a renderer draws with.</summary>
	public class Office2007ColorTable
	{
		public TreeColorTable AdvTree { get; set; } = new TreeColorTable();
		public Office2007ListViewColorTable ListViewEx { get; set; } = new Office2007ListViewColorTable();
	}

	/// <summary>Colours of a list view.</summary>
	public class Office2007ListViewColorTable
	{
		public object Border { get; set; }
		public object ColumnBackground { get; set; }
		public object ColumnSeparator { get; set; }
		public LinearGradientColorTable SelectionBackground { get; set; } = new LinearGradientColorTable();
		public Color SelectionBorder { get; set; }
	}

	/// <summary>Start and end colour of a gradient.</summary>
	public class LinearGradientColorTable
	{
		public Color Start { get; set; }
		public Color End { get; set; }
	}
}

namespace DevComponents.AdvTree.Display
{
	using DevComponents.WinForms.Drawing;

	/// <summary>Colours of a tree.</summary>
	public class TreeColorTable
	{
		public TreeSelectionColors Selection { get; set; } = new TreeSelectionColors();
	}

	/// <summary>Colours of a tree's selection.</summary>
	public class TreeSelectionColors
	{
		public SelectionColorTable HighlightCells { get; set; } = new SelectionColorTable();
	}

	/// <summary>Fill of a selection.</summary>
	public class SelectionColorTable
	{
		public Fill Fill { get; set; } = new GradientFill();
	}
}
