/*
 * Stand-in for the DevComponents DotNetBar library: the enumerations the program names.
 * Only the values the program uses (and their neighbours where a designer file may name them).
 */
using System;

namespace DevComponents.DotNetBar
{
	/// <summary>How a balloon appears.</summary>
	public enum eAlertAnimation { None, BottomToTop, TopToBottom, LeftToRight, RightToLeft }

	/// <summary>Which sides of an item style get a border.</summary>
	[Flags]
	public enum eBorderSide { None = 0, Left = 1, Right = 2, Top = 4, Bottom = 8, All = 15 }

	/// <summary>Border kind of an item style.</summary>
	public enum eBorderType { None, SingleLine, RaisedInner, Etched }

	/// <summary>Colour set of a button.</summary>
	public enum eButtonColor { Blue, BlueWithBackground, Orange, OrangeWithBackground, Magenta, MagentaWithBackground, Flat }

	/// <summary>What a button item shows.</summary>
	public enum eButtonStyle { Default, TextOnlyAlways, ImageAndText }

	/// <summary>Look of a CheckBoxX.</summary>
	public enum eCheckBoxStyle { CheckBox, RadioButton }

	/// <summary>Look of a CircularProgress.</summary>
	public enum eCircularProgressType { Line, Dot, Donut, Spoke, Pie }

	/// <summary>Named parts of the colour scheme.</summary>
	public enum eColorSchemePart { None, PanelText, PanelBorder, PanelBackground, PanelBackground2, ItemText, ItemBorder, BarBackground, BarBackground2, BarDockedBorder }

	/// <summary>Corner shape of a style.</summary>
	public enum eCornerType { Inherit, Square, Rounded, Diagonal }

	/// <summary>Drawing style of a control.</summary>
	public enum eDotNetBarStyle { OfficeXP, Office2000, Office2003, VS2005, Office2007, Office2010, Windows7, StyleManagerControlled, Metro }

	/// <summary>Where an image sits beside its text.</summary>
	public enum eImagePosition { Left, Right, Top, Bottom }

	/// <summary>Layout direction of a container.</summary>
	public enum eOrientation { Horizontal, Vertical }

	/// <summary>Which renderer a control uses.</summary>
	public enum eRenderMode { Global, Instance, Custom }

	/// <summary>Keyboard shortcut of an input button.</summary>
	public enum eShortcut { None, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12 }

	/// <summary>Application-wide style kept by <see cref="StyleManager"/>.</summary>
	public enum eStyle { Office2007Blue, Office2007Silver, Office2007Black, Office2007VistaGlass, Office2010Silver, Office2010Blue, Office2010Black, Windows7Blue, VisualStudio2010Blue, Office2013, Office2016, Metro }

	/// <summary>Border kind of an element style side.</summary>
	public enum eStyleBorderType { None, Solid, Dash, Dot, DashDot, DashDotDot, Double, Etched }

	/// <summary>Text alignment of an element style.</summary>
	public enum eStyleTextAlignment { Near, Center, Far }

	/// <summary>Buttons of a task dialog; combined with |.</summary>
	[Flags]
	public enum eTaskDialogButton { None = 0, Ok = 1, Yes = 2, No = 4, Cancel = 8, Retry = 16, Close = 32 }

	/// <summary>Icon of a task dialog.</summary>
	public enum eTaskDialogIcon { None, Exclamation, Hand, Information, Shield, Help, Stop }

	/// <summary>The button a task dialog was closed with.</summary>
	public enum eTaskDialogResult { None, Ok, Yes, No, Cancel, Retry, Close }

	/// <summary>Side of a balloon that carries its tip.</summary>
	public enum eTipPosition { Top, Bottom, Left, Right }

	/// <summary>Side of the expand button in a panel title.</summary>
	public enum eTitleButtonAlignment { Left, Right }

	/// <summary>Where a toast shows on its parent.</summary>
	public enum eToastPosition { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

	/// <summary>Colour of a super tooltip.</summary>
	public enum eTooltipColor { Default, Blue, Yellow, Green, Red, Gray, System }
}
