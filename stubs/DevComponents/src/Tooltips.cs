/*
 * Stand-in for the DevComponents DotNetBar library: super tooltips, balloons and toast messages.
 * Each keeps what the program set on it and shows it with plain Windows Forms windows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
	/// <summary>
	/// What a super tooltip shows: header, body, footer and images.
	/// </summary>
	public class SuperTooltipInfo
	{
		public SuperTooltipInfo()
		{
		}

		public SuperTooltipInfo(string headerText, string footerText, string bodyText, Image bodyImage, Image footerImage, eTooltipColor color)
		{
			HeaderText = headerText;
			FooterText = footerText;
			BodyText = bodyText;
			BodyImage = bodyImage;
			FooterImage = footerImage;
			Color = color;
		}

		public string HeaderText { get; set; }
		public string FooterText { get; set; }
		public string BodyText { get; set; }
		public Image BodyImage { get; set; }
		public Image FooterImage { get; set; }
		public eTooltipColor Color { get; set; }
	}

	/// <summary>
	/// Keeps a tooltip for each control or item and shows it when the mouse rests on it.
	/// </summary>
	public class SuperTooltip : Component
	{
		private readonly Dictionary<object, SuperTooltipInfo> infos = new Dictionary<object, SuperTooltipInfo>();
		private readonly ToolTip tip = new ToolTip();
		private Control shownOn;

		public SuperTooltip()
		{
		}

		public SuperTooltip(IContainer container) : this()
		{
			container?.Add(this);
		}

		/// <summary>Raised before a tooltip shows; handlers may move it or cancel it.</summary>
		public event SuperTooltipEventHandler BeforeTooltipDisplay;

		/// <summary>False shows no tooltips.</summary>
		public bool Enabled { get; set; } = true;

		public string LicenseKey { get; set; }

		/// <summary>The tooltip set for the control or item; a new empty one is kept when none was set.</summary>
		public SuperTooltipInfo GetSuperTooltip(Component component)
		{
			SuperTooltipInfo info;
			if (!infos.TryGetValue(component, out info))
				SetSuperTooltip(component, info = new SuperTooltipInfo());
			return info;
		}

		/// <summary>Sets (or with null removes) the tooltip of a control or item.</summary>
		public void SetSuperTooltip(Component component, SuperTooltipInfo info)
		{
			if (component == null)
				return;
			bool known = infos.ContainsKey(component);
			if (info == null)
			{
				infos.Remove(component);
				return;
			}
			infos[component] = info;
			if (known)
				return;
			if (component is Control control)
			{
				control.MouseHover += (s, e) => Show(control, control, Cursor.Position);
				control.MouseLeave += (s, e) => HideTooltip();
			}
			else if (component is BaseItem item)
			{
				item.MouseHover += (s, e) =>
				{
					Control host = item.ContainerControl as Control;
					if (host != null)
						Show(item, host, Cursor.Position);
				};
			}
		}

		/// <summary>Hides the tooltip that is shown.</summary>
		public void HideTooltip()
		{
			if (shownOn != null && !shownOn.IsDisposed)
				tip.Hide(shownOn);
			shownOn = null;
		}

		private void Show(object source, Control control, Point screenLocation)
		{
			SuperTooltipInfo info;
			if (!Enabled || !infos.TryGetValue(source, out info) || control.IsDisposed)
				return;
			SuperTooltipEventArgs e = new SuperTooltipEventArgs(source, info, new Point(screenLocation.X, screenLocation.Y + 20));
			BeforeTooltipDisplay?.Invoke(this, e);
			if (e.Cancel)
				return;
			string text = string.Join("\n\n", new[] { Markup.ToPlain(info.HeaderText), Markup.ToPlain(info.BodyText), Markup.ToPlain(info.FooterText) }).Trim();
			if (text.Length == 0)
				return;
			HideTooltip();
			shownOn = control;
			tip.Show(text, control, control.PointToClient(e.Location), 10000);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				tip.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// A balloon window with a caption, a text and a tip that points at a control.
	/// </summary>
	public class Balloon : Form
	{
		private eTipPosition tipPosition = eTipPosition.Top;
		private readonly Label caption;
		private readonly Label body;
		private readonly PictureBox picture;

		public Balloon()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			BackColor = SystemColors.Info;
			ForeColor = SystemColors.InfoText;
			Padding = new Padding(8);
			body = new Label { Dock = DockStyle.Fill };
			caption = new Label { Dock = DockStyle.Top, Height = 20, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
			picture = new PictureBox { Dock = DockStyle.Left, Width = 20, SizeMode = PictureBoxSizeMode.CenterImage };
			Controls.Add(body);
			Controls.Add(caption);
			Controls.Add(picture);
			body.Click += (s, e) => Close();
			caption.Click += (s, e) => Close();
		}

		/// <summary>Raised when the side that carries the tip changes.</summary>
		public event EventHandler TipPositionChanged;

		/// <summary>The side of the balloon that carries the tip.</summary>
		public eTipPosition TipPosition
		{
			get { return tipPosition; }
			set
			{
				if (tipPosition == value)
					return;
				tipPosition = value;
				TipPositionChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		internal string CaptionText
		{
			get { return caption.Text; }
			set { caption.Text = Markup.ToPlain(value); }
		}

		internal Image CaptionImage
		{
			get { return picture.Image; }
			set { picture.Image = value; }
		}

		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				if (body != null)
					body.Text = Markup.ToPlain(value);
			}
		}

		protected override bool ShowWithoutActivation => true;
	}

	/// <summary>
	/// Keeps a balloon caption and text for each control and shows the balloon on request or on focus.
	/// </summary>
	public class BalloonTip : Component
	{
		private readonly Dictionary<Control, string> captions = new Dictionary<Control, string>();
		private readonly Dictionary<Control, string> texts = new Dictionary<Control, string>();
		private Timer closeTimer;

		public BalloonTip()
		{
		}

		/// <summary>Raised when a balloon is about to show; BalloonControl is set by then.</summary>
		public event EventHandler BalloonDisplaying;

		/// <summary>The balloon shown last, or null.</summary>
		public Balloon BalloonControl { get; private set; }

		public eAlertAnimation AlertAnimation { get; set; }

		public int AlertAnimationDuration { get; set; }

		/// <summary>Milliseconds after which a shown balloon closes; 0 keeps it open.</summary>
		public int AutoCloseTimeOut { get; set; }

		public Image CaptionImage { get; set; }

		/// <summary>Width of a new balloon.</summary>
		public int DefaultBalloonWidth { get; set; } = 200;

		/// <summary>False shows no balloons.</summary>
		public bool Enabled { get; set; } = true;

		/// <summary>Shows balloons also when the form is not active.</summary>
		public bool ShowAlways { get; set; }

		/// <summary>Shows a control's balloon when the control gets the focus.</summary>
		public bool ShowBalloonOnFocus { get; set; }

		public void SetBalloonCaption(Control control, string caption)
		{
			Watch(control);
			captions[control] = caption;
		}

		public void SetBalloonText(Control control, string text)
		{
			Watch(control);
			texts[control] = text;
		}

		private string GetBalloonCaption(Control control)
		{
			string caption;
			return captions.TryGetValue(control, out caption) ? caption : null;
		}

		private string GetBalloonText(Control control)
		{
			string text;
			return texts.TryGetValue(control, out text) ? text : null;
		}

		/// <summary>Shows the control's balloon under it.</summary>
		public void ShowBalloon(Control control)
		{
			if (!Enabled || control == null || control.IsDisposed)
				return;
			CloseBalloon();
			Balloon balloon = new Balloon();
			balloon.CaptionText = GetBalloonCaption(control);
			balloon.Text = GetBalloonText(control);
			balloon.CaptionImage = CaptionImage;
			balloon.Size = new Size(DefaultBalloonWidth, 90);
			balloon.Location = control.PointToScreen(new Point(0, control.Height));
			BalloonControl = balloon;
			BalloonDisplaying?.Invoke(this, EventArgs.Empty);
			if (BalloonControl != balloon)
				return;
			balloon.FormClosed += (s, e) =>
			{
				if (BalloonControl == balloon)
					BalloonControl = null;
			};
			balloon.Show(control.FindForm());
			if (AutoCloseTimeOut > 0)
			{
				closeTimer = new Timer { Interval = AutoCloseTimeOut };
				closeTimer.Tick += (s, e) => CloseBalloon();
				closeTimer.Start();
			}
		}

		/// <summary>Closes the shown balloon.</summary>
		private void CloseBalloon()
		{
			if (closeTimer != null)
			{
				closeTimer.Dispose();
				closeTimer = null;
			}
			if (BalloonControl != null && !BalloonControl.IsDisposed)
				BalloonControl.Close();
			BalloonControl = null;
		}

		private void Watch(Control control)
		{
			if (captions.ContainsKey(control) || texts.ContainsKey(control))
				return;
			control.GotFocus += (s, e) =>
			{
				if (ShowBalloonOnFocus)
					ShowBalloon(control);
			};
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				CloseBalloon();
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// Shows a short message over a control that goes away by itself.
	/// </summary>
	public static class ToastNotification
	{
		/// <summary>Milliseconds a toast stays.</summary>
		private const int Duration = 2500;

		public static void Show(Control parent, string message, eToastPosition position)
		{
			if (parent == null || parent.IsDisposed || string.IsNullOrEmpty(message))
				return;
			Label toast = new Label
			{
				Text = Markup.ToPlain(message),
				AutoSize = true,
				BackColor = Color.FromArgb(64, 64, 64),
				ForeColor = Color.White,
				Padding = new Padding(10)
			};
			parent.Controls.Add(toast);
			Size size = toast.PreferredSize;
			int column = (int)position % 3;
			int row = (int)position / 3;
			toast.Location = new Point(
				Math.Max(0, (parent.ClientSize.Width - size.Width) * column / 2),
				Math.Max(0, (parent.ClientSize.Height - size.Height) * row / 2));
			toast.BringToFront();
			Timer timer = new Timer { Interval = Duration };
			timer.Tick += (s, e) =>
			{
				timer.Dispose();
				toast.Dispose();
			};
			timer.Start();
		}
	}
}
