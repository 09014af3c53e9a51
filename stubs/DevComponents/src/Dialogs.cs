/*
 * Stand-in for the DevComponents DotNetBar library: the message box and the task dialog.
 * Both show a real modal window built from Windows Forms controls and return the button pressed;
 * links in their markup text raise MarkupLinkClick.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
	/// <summary>
	/// A modal box with an icon, a header, a markup text and a row of buttons.
	/// </summary>
	internal class MessageDialog : Form
	{
		private readonly FlowLayoutPanel buttons;

		internal MessageDialog(string caption, Icon icon, string header, string text, MarkupLinkClickEventHandler linkClick)
		{
			Text = caption ?? string.Empty;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = MessageBoxEx.DefaultStartPosition;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			Padding = new Padding(12);

			TableLayoutPanel layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Dock = DockStyle.Fill };
			if (icon != null)
				layout.Controls.Add(new PictureBox { Image = icon.ToBitmap(), Size = new Size(40, 40), SizeMode = PictureBoxSizeMode.CenterImage }, 0, 0);
			FlowLayoutPanel texts = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown };
			if (!string.IsNullOrEmpty(header))
			{
				Label headerLabel = new Label { Name = "header", AutoSize = true, Text = Markup.ToPlain(header), Font = new Font(Font.FontFamily, Font.Size + 2, FontStyle.Bold), MaximumSize = new Size(420, 0) };
				texts.Controls.Add(headerLabel);
			}
			LabelX message = new LabelX { Name = "message", AutoSize = true, MaximumSize = new Size(420, 0) };
			message.Text = text;
			if (linkClick != null)
				message.MarkupLinkClick += linkClick;
			texts.Controls.Add(message);
			layout.Controls.Add(texts, 1, 0);
			buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
			layout.Controls.Add(buttons, 0, 1);
			layout.SetColumnSpan(buttons, 2);
			Controls.Add(layout);
		}

		/// <summary>Adds a button that closes the box with the given result.</summary>
		internal Button AddButton(string text, DialogResult result, bool isDefault)
		{
			Button button = new Button { Name = result.ToString(), Text = text, DialogResult = result, AutoSize = true, MinimumSize = new Size(80, 26) };
			buttons.Controls.Add(button);
			buttons.Controls.SetChildIndex(button, 0);
			if (isDefault || AcceptButton == null)
			{
				AcceptButton = button;
				ActiveControl = button;
			}
			if (result == DialogResult.Cancel || result == DialogResult.No || CancelButton == null)
				CancelButton = button;
			return button;
		}

		/// <summary>
		/// Shows the box modally; with no visible owner it centres on the screen. Closing the window
		/// counts as the button that Escape presses.
		/// </summary>
		internal DialogResult ShowModal(IWin32Window owner)
		{
			if (owner == null)
				owner = Form.ActiveForm;
			if (owner == null && StartPosition == FormStartPosition.CenterParent)
				StartPosition = FormStartPosition.CenterScreen;
			DialogResult result = owner == null ? ShowDialog() : ShowDialog(owner);
			if (result == DialogResult.Cancel && CancelButton is Button escape)
				result = escape.DialogResult;
			return result;
		}
	}

	/// <summary>
	/// Shows a message box and returns the button pressed; links in its text raise MarkupLinkClick.
	/// </summary>
	public static class MessageBoxEx
	{
		/// <summary>Where a message box shows.</summary>
		public static FormStartPosition DefaultStartPosition { get; set; } = FormStartPosition.CenterParent;

		/// <summary>Raised when a link in a message text is clicked.</summary>
		public static event MarkupLinkClickEventHandler MarkupLinkClick;

		public static DialogResult Show(string text)
		{
			return Show(null, text, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult Show(string text, string caption)
		{
			return Show(null, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return Show(null, text, caption, buttons, icon, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
		{
			return Show(null, text, caption, buttons, icon, defaultButton);
		}

		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return Show(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
		{
			using (MessageDialog dialog = new MessageDialog(caption, IconOf(icon), null, text, OnLinkClick))
			{
				DialogResult[] results = ResultsOf(buttons);
				int defaultIndex = defaultButton == MessageBoxDefaultButton.Button2 ? 1 : defaultButton == MessageBoxDefaultButton.Button3 ? 2 : 0;
				for (int i = 0; i < results.Length; i++)
					dialog.AddButton(TextOf(results[i]), results[i], i == Math.Min(defaultIndex, results.Length - 1));
				return dialog.ShowModal(owner);
			}
		}

		private static void OnLinkClick(object sender, MarkupLinkClickEventArgs e)
		{
			MarkupLinkClick?.Invoke(sender, e);
		}

		private static DialogResult[] ResultsOf(MessageBoxButtons buttons)
		{
			switch (buttons)
			{
				case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
				case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
				case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
				case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
				case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
				default: return new[] { DialogResult.OK };
			}
		}

		private static string TextOf(DialogResult result)
		{
			return result == DialogResult.OK ? "OK" : result.ToString();
		}

		internal static Icon IconOf(MessageBoxIcon icon)
		{
			switch (icon)
			{
				case MessageBoxIcon.Error: return SystemIcons.Error;
				case MessageBoxIcon.Warning: return SystemIcons.Warning;
				case MessageBoxIcon.Information: return SystemIcons.Information;
				case MessageBoxIcon.Question: return SystemIcons.Question;
				default: return null;
			}
		}
	}

	/// <summary>
	/// What a task dialog shows: title, icon, header, markup text and buttons.
	/// </summary>
	public class TaskDialogInfo
	{
		public TaskDialogInfo(string title, eTaskDialogIcon icon, string header, string text, eTaskDialogButton buttons)
			: this(title, icon, header, text, buttons, eTaskDialogButton.None)
		{
		}

		public TaskDialogInfo(string title, eTaskDialogIcon icon, string header, string text, eTaskDialogButton buttons, eTaskDialogButton defaultButton)
		{
			Title = title;
			Icon = icon;
			Header = header;
			Text = text;
			Buttons = buttons;
			DefaultButton = defaultButton;
		}

		public string Title { get; set; }
		public eTaskDialogIcon Icon { get; set; }
		public string Header { get; set; }
		public string Text { get; set; }
		public eTaskDialogButton Buttons { get; set; }
		/// <summary>The button chosen by Enter; None takes the first one.</summary>
		public eTaskDialogButton DefaultButton { get; set; }
	}

	/// <summary>
	/// Shows a task dialog and returns the button pressed.
	/// </summary>
	public static class TaskDialog
	{
		private static readonly eTaskDialogButton[] Order =
		{
			eTaskDialogButton.Ok, eTaskDialogButton.Yes, eTaskDialogButton.No, eTaskDialogButton.Retry, eTaskDialogButton.Cancel, eTaskDialogButton.Close
		};

		public static eTaskDialogResult Show(TaskDialogInfo info)
		{
			if (info == null)
				throw new ArgumentNullException(nameof(info));
			using (MessageDialog dialog = new MessageDialog(info.Title, IconOf(info.Icon), info.Header, info.Text, null))
			{
				Dictionary<DialogResult, eTaskDialogResult> results = new Dictionary<DialogResult, eTaskDialogResult>();
				eTaskDialogButton buttons = info.Buttons == eTaskDialogButton.None ? eTaskDialogButton.Ok : info.Buttons;
				foreach (eTaskDialogButton button in Order)
				{
					if ((buttons & button) == 0)
						continue;
					DialogResult result = ResultOf(button);
					results[result] = (eTaskDialogResult)Enum.Parse(typeof(eTaskDialogResult), button.ToString());
					dialog.AddButton(button == eTaskDialogButton.Ok ? "OK" : button.ToString(), result, button == info.DefaultButton);
				}
				DialogResult pressed = dialog.ShowModal(null);
				eTaskDialogResult chosen;
				if (results.TryGetValue(pressed, out chosen))
					return chosen;
				return results.ContainsKey(DialogResult.Cancel) ? eTaskDialogResult.Cancel : eTaskDialogResult.None;
			}
		}

		private static DialogResult ResultOf(eTaskDialogButton button)
		{
			switch (button)
			{
				case eTaskDialogButton.Yes: return DialogResult.Yes;
				case eTaskDialogButton.No: return DialogResult.No;
				case eTaskDialogButton.Retry: return DialogResult.Retry;
				case eTaskDialogButton.Cancel: return DialogResult.Cancel;
				case eTaskDialogButton.Close: return DialogResult.Abort;
				default: return DialogResult.OK;
			}
		}

		private static Icon IconOf(eTaskDialogIcon icon)
		{
			switch (icon)
			{
				case eTaskDialogIcon.Exclamation: return SystemIcons.Warning;
				case eTaskDialogIcon.Hand:
				case eTaskDialogIcon.Stop: return SystemIcons.Error;
				case eTaskDialogIcon.Information: return SystemIcons.Information;
				case eTaskDialogIcon.Shield: return SystemIcons.Shield;
				case eTaskDialogIcon.Help: return SystemIcons.Question;
				default: return null;
			}
		}
	}
}
