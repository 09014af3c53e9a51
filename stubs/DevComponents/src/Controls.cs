/*
 * Stand-in for the DevComponents DotNetBar library: the editing and display controls of its
 * Controls namespace, each built on the matching Windows Forms control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.Editors;

namespace DevComponents.DotNetBar.Controls
{
	/// <summary>A text box with a styled border and optional buttons.</summary>
	public class TextBoxX : TextBox
	{
		public ElementStyle Border { get; } = new ElementStyle();

		public InputButtonSettings ButtonCustom { get; } = new InputButtonSettings();

		public InputButtonSettings ButtonCustom2 { get; } = new InputButtonSettings();

		public TextBoxX()
		{
			ButtonCustom.Button.Text = "\u00D7";
			ButtonCustom2.Button.Text = "\u2026";
			ButtonCustom.Button.Click += (s, e) => ButtonCustomClick?.Invoke(this, e);
			ButtonCustom2.Button.Click += (s, e) => ButtonCustom2Click?.Invoke(this, e);
			Controls.Add(ButtonCustom.Button);
			Controls.Add(ButtonCustom2.Button);
		}

		/// <summary>Raised when the first custom button is clicked.</summary>
		public event EventHandler ButtonCustomClick;

		/// <summary>Raised when the second custom button is clicked.</summary>
		public event EventHandler ButtonCustom2Click;

		/// <summary>Grey hint shown in an empty box; kept as set.</summary>
		public string WatermarkText { get; set; }

		/// <summary>No beep when Enter is pressed in a single-line box.</summary>
		public bool PreventEnterBeep { get; set; }

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (PreventEnterBeep && e.KeyChar == '\r' && !Multiline)
				e.Handled = true;
		}
	}

	/// <summary>
	/// A check box; in radio-button style checking it unchecks the radio-style boxes beside it.
	/// </summary>
	public class CheckBoxX : System.Windows.Forms.CheckBox
	{
		private eCheckBoxStyle checkBoxStyle;

		public ElementStyle BackgroundStyle { get; } = new ElementStyle();

		/// <summary>Value the box stands for when checked.</summary>
		public object CheckValue { get; set; } = "Y";

		public eDotNetBarStyle Style { get; set; }

		public eCheckBoxStyle CheckBoxStyle
		{
			get { return checkBoxStyle; }
			set
			{
				checkBoxStyle = value;
				AutoCheck = value != eCheckBoxStyle.RadioButton;
				Invalidate();
			}
		}

		protected override void OnClick(EventArgs e)
		{
			// a radio-style box does not toggle itself: a click checks it, never unchecks it
			if (checkBoxStyle == eCheckBoxStyle.RadioButton && !Checked)
				Checked = true;
			base.OnClick(e);
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			if (checkBoxStyle == eCheckBoxStyle.RadioButton && Checked && Parent != null)
			{
				foreach (Control sibling in Parent.Controls)
				{
					if (sibling != this && sibling is CheckBoxX other && other.checkBoxStyle == eCheckBoxStyle.RadioButton)
						other.Checked = false;
				}
			}
			base.OnCheckedChanged(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (checkBoxStyle != eCheckBoxStyle.RadioButton)
			{
				base.OnPaint(e);
				return;
			}
			using (SolidBrush back = new SolidBrush(BackColor == Color.Transparent && Parent != null ? Parent.BackColor : BackColor))
				e.Graphics.FillRectangle(back, ClientRectangle);
			int size = 13;
			Rectangle box = new Rectangle(0, (Height - size) / 2, size, size);
			RadioButtonRenderer.DrawRadioButton(e.Graphics, box.Location,
				Checked ? System.Windows.Forms.VisualStyles.RadioButtonState.CheckedNormal : System.Windows.Forms.VisualStyles.RadioButtonState.UncheckedNormal);
			Rectangle textBox = new Rectangle(size + 4, 0, Width - size - 4, Height);
			TextRenderer.DrawText(e.Graphics, Text, Font, textBox, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
		}
	}

	/// <summary>A round busy indicator; turns while IsRunning is true.</summary>
	public class CircularProgress : Control
	{
		private readonly Timer timer = new Timer { Interval = 100 };
		private int step;

		public CircularProgress()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
			timer.Tick += (s, e) =>
			{
				step = (step + 1) % 12;
				Invalidate();
			};
		}

		public ElementStyle BackgroundStyle { get; } = new ElementStyle();

		public bool FocusCuesEnabled { get; set; }

		public eCircularProgressType ProgressBarType { get; set; }

		public Color ProgressColor { get; set; } = Color.DarkSlateGray;

		public eDotNetBarStyle Style { get; set; }

		public bool IsRunning
		{
			get { return timer.Enabled; }
			set
			{
				timer.Enabled = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (!IsRunning)
				return;
			int radius = Math.Min(Width, Height) / 2 - 3;
			Point centre = new Point(Width / 2, Height / 2);
			for (int i = 0; i < 12; i++)
			{
				double angle = Math.PI * 2 * i / 12;
				int alpha = 255 * ((i + 12 - step) % 12 + 1) / 12;
				using (SolidBrush brush = new SolidBrush(Color.FromArgb(alpha, ProgressColor)))
				{
					e.Graphics.FillEllipse(brush, centre.X + (int)(radius * Math.Cos(angle)) - 2, centre.Y + (int)(radius * Math.Sin(angle)) - 2, 4, 4);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				timer.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// A combo box that draws its entries itself when owner-drawn: the entry's image (if any) and text.
	/// </summary>
	public class ComboBoxEx : ComboBox
	{
		public eDotNetBarStyle Style { get; set; }

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0 && e.Index < Items.Count)
			{
				object entry = Items[e.Index];
				Image image = (entry as ComboItem)?.Image;
				int x = e.Bounds.X + 2;
				if (image != null)
				{
					int height = Math.Min(image.Height, e.Bounds.Height);
					int width = image.Height == 0 ? 0 : image.Width * height / image.Height;
					e.Graphics.DrawImage(image, new Rectangle(x, e.Bounds.Y + (e.Bounds.Height - height) / 2, width, height));
					x += width + 4;
				}
				Rectangle textBounds = new Rectangle(x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height);
				bool selected = (e.State & DrawItemState.Selected) != 0;
				TextRenderer.DrawText(e.Graphics, GetItemText(entry), e.Font ?? Font, textBounds,
					selected ? SystemColors.HighlightText : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
			}
			e.DrawFocusRectangle();
			base.OnDrawItem(e);
		}
	}

	/// <summary>A data grid with the stand-in's look settings.</summary>
	public class DataGridViewX : DataGridView
	{
		public bool UseCustomBackgroundColor { get; set; }

		public bool SelectAllSignVisible { get; set; } = true;

		public bool HighlightSelectedColumnHeaders { get; set; } = true;
	}

	/// <summary>A panel with a styled frame and a caption.</summary>
	public class GroupPanel : Panel
	{
		public Color CanvasColor { get; set; }

		public eDotNetBarStyle ColorSchemeStyle { get; set; }

		public Color DisabledBackColor { get; set; }

		public DialogResult DialogResult { get; set; }

		public ElementStyle Style { get; } = new ElementStyle();

		public ElementStyle StyleMouseDown { get; } = new ElementStyle();

		public ElementStyle StyleMouseOver { get; } = new ElementStyle();

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			string text = Markup.ToPlain(Text);
			if (text.Length > 0)
				TextRenderer.DrawText(e.Graphics, text, Font, new Point(4, 2), ForeColor);
		}
	}

	/// <summary>A straight line across the control.</summary>
	public class Line : Control
	{
		public Line()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (Pen pen = new Pen(ForeColor))
			{
				if (Width >= Height)
					e.Graphics.DrawLine(pen, 0, Height / 2, Width, Height / 2);
				else
					e.Graphics.DrawLine(pen, Width / 2, 0, Width / 2, Height);
			}
		}
	}

	/// <summary>A list view with a styled border and an optional renderer.</summary>
	public class ListViewEx : ListView
	{
		public ElementStyle Border { get; } = new ElementStyle();

		public eRenderMode RenderMode { get; set; }

		public Rendering.Office2007Renderer Renderer { get; set; }

		private bool updating;

		public new void BeginUpdate()
		{
			updating = true;
			base.BeginUpdate();
		}

		public new void EndUpdate()
		{
			updating = false;
			base.EndUpdate();
		}

		/// <summary>
		/// Mono lays the items out only outside an update, yet a change of Enabled repaints them at once,
		/// also inside one, and then fails on the stale layout: lay them out first.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			if (updating)
			{
				base.EndUpdate();
				base.BeginUpdate();
			}
			base.OnEnabledChanged(e);
		}
	}

	/// <summary>A progress bar that can show its text.</summary>
	public class ProgressBarX : ProgressBar
	{
		public ElementStyle BackgroundStyle { get; } = new ElementStyle();

		public bool FocusCuesEnabled { get; set; }

		public bool TextVisible { get; set; }
	}

	/// <summary>A picture box; the reflection is kept as a setting, not drawn.</summary>
	public class ReflectionImage : PictureBox
	{
		public ElementStyle BackgroundStyle { get; } = new ElementStyle();

		public bool ReflectionEnabled { get; set; }
	}

	/// <summary>A rich text box that is its own inner RichTextBox.</summary>
	public class RichTextBoxEx : RichTextBox
	{
		/// <summary>The rich text box itself.</summary>
		public RichTextBox RichTextBox => this;
	}
}
