/*
 * Stand-in for the DevComponents DotNetBar library: the input controls of its Editors namespaces -
 * whole numbers, IP addresses and dates (with an empty state) - and the entries of its combo boxes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.Editors
{
	/// <summary>An entry of a combo box with text and image; shows its text.</summary>
	public class ComboItem : Component
	{
		public string Text { get; set; }

		public Image Image { get; set; }

		public object Tag { get; set; }

		public override string ToString()
		{
			return Text ?? string.Empty;
		}
	}

	/// <summary>Settings of a button inside an input control.</summary>
	public class InputButtonSettings
	{
		private bool visible;

		/// <summary>The button shown at the right edge of the box that owns these settings.</summary>
		internal readonly Button Button = new Button { Dock = DockStyle.Right, Width = 22, Visible = false, Cursor = Cursors.Default };

		public bool Visible
		{
			get { return visible; }
			set
			{
				visible = value;
				Button.Visible = value;
			}
		}

		public eShortcut Shortcut { get; set; }
	}

	/// <summary>
	/// A whole-number input between MinValue and MaxValue; ValueChanged is raised on each change.
	/// </summary>
	public class IntegerInput : Control, ISupportInitialize
	{
		private readonly NumericUpDown box = new NumericUpDown();
		private int value;
		private int minValue = int.MinValue;
		private int maxValue = int.MaxValue;
		private bool updating;

		public IntegerInput()
		{
			box.Dock = DockStyle.Fill;
			box.Minimum = int.MinValue;
			box.Maximum = int.MaxValue;
			box.ValueChanged += (s, e) =>
			{
				if (!updating)
					Value = (int)box.Value;
			};
			Controls.Add(box);
			Height = box.PreferredHeight;
		}

		/// <summary>Raised when Value changes, by typing or by code.</summary>
		public event EventHandler ValueChanged;

		public ElementStyle BackgroundStyle { get; } = new ElementStyle();

		public InputButtonSettings ButtonFreeText { get; } = new InputButtonSettings();

		/// <summary>Shows the up and down buttons.</summary>
		public bool ShowUpDown { get; set; }

		public int MinValue
		{
			get { return minValue; }
			set
			{
				minValue = value;
				if (maxValue < minValue)
					maxValue = minValue;
				ApplyRange();
			}
		}

		public int MaxValue
		{
			get { return maxValue; }
			set
			{
				maxValue = value;
				if (minValue > maxValue)
					minValue = maxValue;
				ApplyRange();
			}
		}

		/// <summary>The number, kept between MinValue and MaxValue.</summary>
		public int Value
		{
			get { return value; }
			set
			{
				int clamped = Math.Max(minValue, Math.Min(maxValue, value));
				bool changed = clamped != this.value;
				this.value = clamped;
				ShowValue();
				if (changed)
					ValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>The number as text.</summary>
		public override string Text
		{
			get { return value.ToString(System.Globalization.CultureInfo.CurrentCulture); }
			set
			{
				int parsed;
				if (int.TryParse(value, out parsed))
					Value = parsed;
			}
		}

		public void BeginInit()
		{
			((ISupportInitialize)box).BeginInit();
		}

		public void EndInit()
		{
			((ISupportInitialize)box).EndInit();
		}

		private void ApplyRange()
		{
			Value = value;
			ShowValue();
		}

		private void ShowValue()
		{
			updating = true;
			box.Minimum = Math.Min(minValue, value);
			box.Maximum = Math.Max(maxValue, value);
			box.Value = value;
			updating = false;
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			box.Enabled = Enabled;
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			box.Focus();
		}
	}

	/// <summary>
	/// An input for an IP address or, with free text, a host name.
	/// </summary>
	public class IpAddressInput : Control, ISupportInitialize
	{
		private readonly TextBox box = new TextBox();

		public IpAddressInput()
		{
			box.Dock = DockStyle.Fill;
			box.TextChanged += (s, e) => ValueChanged?.Invoke(this, EventArgs.Empty);
			Controls.Add(box);
			Height = box.PreferredHeight;
		}

		/// <summary>Raised when the address changes.</summary>
		public event EventHandler ValueChanged;

		public bool AutoOverwrite { get; set; }

		public bool AutoResolveFreeTextEntries { get; set; }

		public ElementStyle BackgroundStyle { get; } = new ElementStyle();

		public InputButtonSettings ButtonFreeText { get; } = new InputButtonSettings();

		public eDotNetBarStyle Style { get; set; }

		/// <summary>The address as typed, or null when the box is empty.</summary>
		public string Value
		{
			get
			{
				string text = box.Text.Trim();
				return text.Length == 0 ? null : text;
			}
			set { box.Text = value ?? string.Empty; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			box.Focus();
		}
	}
}

namespace DevComponents.Editors.DateTimeAdv
{
	/// <summary>Look settings of the calendar a date input drops down.</summary>
	public class MonthCalendarAdv
	{
		public ElementStyle BackgroundStyle { get; } = new ElementStyle();

		public ElementStyle CommandsBackgroundStyle { get; } = new ElementStyle();

		public ElementStyle NavigationBackgroundStyle { get; } = new ElementStyle();

		public bool ClearButtonVisible { get; set; }

		public bool TodayButtonVisible { get; set; }

		public DateTime DisplayMonth { get; set; }
	}

	/// <summary>
	/// A date input; with AllowEmptyState it can be cleared, and an empty input's Value is MinDate.
	/// </summary>
	public class DateTimeInput : Control
	{
		private readonly DateTimePicker picker = new DateTimePicker();
		private bool allowEmptyState;

		public DateTimeInput()
		{
			picker.Dock = DockStyle.Fill;
			picker.Format = DateTimePickerFormat.Short;
			picker.ValueChanged += (s, e) => ValueChanged?.Invoke(this, EventArgs.Empty);
			Controls.Add(picker);
			Height = picker.PreferredHeight;
		}

		/// <summary>Raised when the date changes or the input is cleared.</summary>
		public event EventHandler ValueChanged;

		public ElementStyle BackgroundStyle { get; } = new ElementStyle();

		public InputButtonSettings ButtonClear { get; } = new InputButtonSettings();

		public InputButtonSettings ButtonDropDown { get; } = new InputButtonSettings();

		public MonthCalendarAdv MonthCalendar { get; } = new MonthCalendarAdv();

		/// <summary>The earliest date; an empty input reports it as its Value.</summary>
		public DateTime MinDate { get; set; } = DateTimePicker.MinimumDateTime;

		/// <summary>The input may be empty (a check box clears it).</summary>
		public bool AllowEmptyState
		{
			get { return allowEmptyState; }
			set
			{
				allowEmptyState = value;
				picker.ShowCheckBox = value;
			}
		}

		/// <summary>True while the input holds no date.</summary>
		internal bool IsEmpty => allowEmptyState && !picker.Checked;

		/// <summary>The date, or MinDate while the input is empty; a value at or before MinDate empties it.</summary>
		public DateTime Value
		{
			get { return IsEmpty ? MinDate : picker.Value; }
			set
			{
				if (value <= MinDate && allowEmptyState)
				{
					picker.Checked = false;
					ValueChanged?.Invoke(this, EventArgs.Empty);
					return;
				}
				DateTime date = value < DateTimePicker.MinimumDateTime ? DateTimePicker.MinimumDateTime : value > DateTimePicker.MaximumDateTime ? DateTimePicker.MaximumDateTime : value;
				picker.Value = date;
				if (allowEmptyState)
					picker.Checked = true;
			}
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			picker.Font = Font;
		}
	}
}
