/*
 * Stand-in for the DevComponents DotNetBar library: forms, panels, buttons and labels.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
	/// <summary>A form in the Office 2007 look; here a plain form.</summary>
	public class Office2007Form : Form
	{
		/// <summary>Glass frame on Vista; kept, not drawn.</summary>
		public bool EnableGlass { get; set; } = true;
	}

	/// <summary>A form in the Office look.</summary>
	public class OfficeForm : Office2007Form
	{
	}

	/// <summary>A form that holds a ribbon.</summary>
	public class RibbonForm : Office2007Form
	{
	}

	/// <summary>
	/// A panel with a styled background; the style is kept, the panel scrolls like any panel.
	/// </summary>
	public class PanelEx : Panel
	{
		private bool suspendPaint;

		public PanelEx()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		/// <summary>True stops painting until set back to false.</summary>
		public bool SuspendPaint
		{
			get { return suspendPaint; }
			set
			{
				suspendPaint = value;
				if (!value)
					Invalidate(true);
			}
		}

		public Color CanvasColor { get; set; }

		public eDotNetBarStyle ColorSchemeStyle { get; set; }

		public Color DisabledBackColor { get; set; }

		public ItemStyle Style { get; } = new ItemStyle();

		/// <summary>The panel shows its text.</summary>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (suspendPaint)
				return;
			base.OnPaint(e);
			string text = Markup.ToPlain(Text);
			if (text.Length > 0)
			{
				TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.WordBreak;
				if (Style.Alignment == StringAlignment.Center)
					flags |= TextFormatFlags.HorizontalCenter;
				else if (Style.Alignment == StringAlignment.Far)
					flags |= TextFormatFlags.Right;
				TextRenderer.DrawText(e.Graphics, text, Font, ClientRectangle, ForeColor, flags);
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (!suspendPaint)
				base.OnPaintBackground(e);
		}
	}

	/// <summary>
	/// A panel with a title; clicking the title expands or collapses the panel to its title.
	/// </summary>
	public class ExpandablePanel : PanelEx
	{
		private bool expanded = true;
		private int expandedHeight;
		private string titleText = string.Empty;
		private bool expandOnTitleClick;

		public ExpandablePanel()
		{
			TitlePanel = new PanelEx();
			TitlePanel.Name = "TitlePanel";
			TitlePanel.Dock = DockStyle.Top;
			TitlePanel.Height = 26;
			TitlePanel.Click += (s, e) =>
			{
				if (ExpandOnTitleClick)
					Expanded = !Expanded;
			};
			Controls.Add(TitlePanel);
		}

		/// <summary>Raised before the panel expands or collapses, from a title click or from code.</summary>
		public event ExpandChangeEventHandler ExpandedChanging;

		/// <summary>The title bar, a child control of the panel.</summary>
		public PanelEx TitlePanel { get; }

		public ItemStyle TitleStyle { get; } = new ItemStyle();

		public eTitleButtonAlignment ExpandButtonAlignment { get; set; }

		/// <summary>Clicking the title expands or collapses the panel; the title then shows an arrow.</summary>
		public bool ExpandOnTitleClick
		{
			get { return expandOnTitleClick; }
			set
			{
				expandOnTitleClick = value;
				TitleText = titleText;
			}
		}

		public bool HideControlsWhenCollapsed { get; set; }

		/// <summary>Height of the title bar.</summary>
		public int TitleHeight
		{
			get { return TitlePanel.Height; }
			set { TitlePanel.Height = value; }
		}

		/// <summary>Text of the title bar.</summary>
		public string TitleText
		{
			get { return titleText; }
			set
			{
				titleText = value ?? string.Empty;
				TitlePanel.Text = (ExpandOnTitleClick ? (expanded ? "\u25B2 " : "\u25BC ") : string.Empty) + Markup.ToPlain(titleText);
			}
		}

		/// <summary>Keeps the title docked before the controls added later, so a filling child stays below it.</summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control != TitlePanel)
				TitlePanel.SendToBack();
		}

		/// <summary>False collapses the panel to its title.</summary>
		public bool Expanded
		{
			get { return expanded; }
			set
			{
				if (expanded == value)
					return;
				ExpandedChangeEventArgs e = new ExpandedChangeEventArgs(value);
				ExpandedChanging?.Invoke(this, e);
				if (e.Cancel)
					return;
				expanded = value;
				if (!value)
				{
					expandedHeight = Height;
					Height = TitleHeight;
				}
				else if (expandedHeight > 0)
				{
					Height = expandedHeight;
				}
				if (HideControlsWhenCollapsed)
				{
					foreach (Control control in Controls)
					{
						if (control != TitlePanel)
							control.Visible = value;
					}
				}
				TitleText = titleText;
			}
		}
	}

	/// <summary>A splitter that can collapse the control beside it; here a plain splitter.</summary>
	public class ExpandableSplitter : Splitter
	{
		/// <summary>The control the splitter collapses.</summary>
		public Control ExpandableControl { get; set; }
	}

	/// <summary>The vertical scroll bar of the stand-in's own controls.</summary>
	public class VScrollBarAdv : VScrollBar
	{
	}

	/// <summary>A push button with a colour set.</summary>
	public class ButtonX : Button
	{
		public eButtonColor ColorTable { get; set; }

		public bool FocusCuesEnabled { get; set; } = true;

		public eDotNetBarStyle Style { get; set; }

		/// <summary>Where the image sits beside the text.</summary>
		public eImagePosition ImagePosition
		{
			get
			{
				switch (TextImageRelation)
				{
					case TextImageRelation.TextBeforeImage: return eImagePosition.Right;
					case TextImageRelation.ImageAboveText: return eImagePosition.Top;
					case TextImageRelation.TextAboveImage: return eImagePosition.Bottom;
					default: return eImagePosition.Left;
				}
			}
			set
			{
				switch (value)
				{
					case eImagePosition.Right: TextImageRelation = TextImageRelation.TextBeforeImage; break;
					case eImagePosition.Top: TextImageRelation = TextImageRelation.ImageAboveText; break;
					case eImagePosition.Bottom: TextImageRelation = TextImageRelation.TextAboveImage; break;
					default: TextImageRelation = TextImageRelation.ImageBeforeText; break;
				}
			}
		}

		/// <summary>Shown text; markup is shown as plain text.</summary>
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = Markup.ToPlain(value); }
		}

		/// <summary>
		/// As on Windows: the button's DialogResult is the modal form's before the Click handlers run,
		/// and the form closes after them unless a handler set the form's DialogResult back to None.
		/// (Mono starts closing the form as soon as its DialogResult is set, so the result is first
		/// put into Mono's field of the form, and set through the property after the handlers.)
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			Form form = FindForm();
			FieldInfo field = typeof(Form).GetField("dialog_result", BindingFlags.NonPublic | BindingFlags.Instance);
			DialogResult result = DialogResult;
			if (form == null || !form.Modal || result == DialogResult.None || field == null)
			{
				base.OnClick(e);
				return;
			}
			field.SetValue(form, result);
			DialogResult = DialogResult.None;
			try
			{
				base.OnClick(e);
			}
			finally
			{
				DialogResult = result;
			}
			if (form.DialogResult != DialogResult.None)
				form.DialogResult = form.DialogResult;
		}
	}

	/// <summary>
	/// A label that shows markup text: links (&lt;a href&gt;) can be clicked and raise MarkupLinkClick,
	/// other tags are dropped.
	/// </summary>
	public class LabelX : LinkLabel
	{
		private StringAlignment textAlignment;
		private StringAlignment textLineAlignment = StringAlignment.Center;

		public LabelX()
		{
			Links.Clear();
			Align();
		}

		/// <summary>Raised when a link of the text is clicked.</summary>
		public event MarkupLinkClickEventHandler MarkupLinkClick;

		public ElementStyle BackgroundStyle { get; } = new ElementStyle();

		public int PaddingLeft
		{
			get { return Padding.Left; }
			set { Padding = new Padding(value, Padding.Top, Padding.Right, Padding.Bottom); }
		}

		public bool WordWrap { get; set; }

		public StringAlignment TextAlignment
		{
			get { return textAlignment; }
			set
			{
				textAlignment = value;
				Align();
			}
		}

		public StringAlignment TextLineAlignment
		{
			get { return textLineAlignment; }
			set
			{
				textLineAlignment = value;
				Align();
			}
		}

		/// <summary>The shown text; markup set here is shown without its tags and its links become clickable.</summary>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				System.Collections.Generic.List<Markup.Link> links;
				base.Text = Markup.Parse(value, out links);
				Links.Clear();
				foreach (Markup.Link link in links)
				{
					if (link.Length > 0)
						Links.Add(link.Start, link.Length, link.HRef);
				}
			}
		}

		protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
		{
			base.OnLinkClicked(e);
			string href = e.Link.LinkData as string;
			string name = base.Text.Substring(e.Link.Start, Math.Min(e.Link.Length, base.Text.Length - e.Link.Start));
			MarkupLinkClick?.Invoke(this, new MarkupLinkClickEventArgs(name, href));
		}

		/// <summary>Mono's LinkLabel shows only a part of a text that is not left-aligned: such a text is drawn here whole.</summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (textAlignment == StringAlignment.Near)
			{
				base.OnPaint(e);
				return;
			}
			TextFormatFlags flags = textAlignment == StringAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Right;
			flags |= textLineAlignment == StringAlignment.Near ? TextFormatFlags.Top : textLineAlignment == StringAlignment.Center ? TextFormatFlags.VerticalCenter : TextFormatFlags.Bottom;
			if (WordWrap)
				flags |= TextFormatFlags.WordBreak;
			base.OnPaintBackground(e);
			TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText, flags);
		}

		private void Align()
		{
			int column = textAlignment == StringAlignment.Near ? 0 : textAlignment == StringAlignment.Center ? 1 : 2;
			int row = textLineAlignment == StringAlignment.Near ? 0 : textLineAlignment == StringAlignment.Center ? 1 : 2;
			TextAlign = (ContentAlignment)(1 << (row * 4 + column));
		}
	}
}
