/*
 * Lets the user pick an emoji as a card or category icon: a click on one of the offered emojis
 * puts it in the box, and any other emoji can be typed or pasted there. The box starts with the
 * current emoji, if any. OK refuses an empty box. The caller reads EmojiString after an OK result
 * and stores it behind the emoji icon prefix.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace eWallet
{
    public class EmojiPickerDialog : Office2007Form
    {
        private static readonly string[] offered =
        {
            "🙂", "😀", "😎", "❤", "⭐", "🔑", "🔒", "💳", "💰", "🏦", "🏠", "🚗",
            "✈", "📱", "💻", "📧", "🌐", "🎵", "🎮", "📷", "🏥", "💊", "🎓", "🛒"
        };

        private FlowLayoutPanel panelEmojis;
        private TextBoxX textBoxEmoji;
        private ButtonX buttonOK;
        private ButtonX buttonCancel;

        public EmojiPickerDialog(string currentEmoji)
        {
            InitializeComponent();
            textBoxEmoji.Text = currentEmoji ?? string.Empty;
        }

        /// <summary>
        /// The emoji chosen, without spaces around it.
        /// </summary>
        public string EmojiString
        {
            get { return textBoxEmoji.Text.Trim(); }
        }

        private void emojiButton_Click(object sender, EventArgs e)
        {
            textBoxEmoji.Text = ((Control)sender).Text;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (EmojiString.Length == 0)
            {
                DialogResult = DialogResult.None;
                textBoxEmoji.Focus();
            }
        }

        private void InitializeComponent()
        {
            panelEmojis = new FlowLayoutPanel { Name = "panelEmojis", Location = new Point(12, 12), Size = new Size(336, 100) };
            foreach (string emoji in offered)
            {
                ButtonX button = new ButtonX { Text = emoji, Size = new Size(36, 30), Font = new Font(Font.FontFamily, 12f) };
                button.Click += new EventHandler(emojiButton_Click);
                panelEmojis.Controls.Add(button);
            }
            textBoxEmoji = new TextBoxX { Name = "textBoxEmoji", Location = new Point(110, 120), Size = new Size(238, 20) };
            buttonOK = new ButtonX { Name = "buttonOK", Text = "OK", Location = new Point(192, 152), Size = new Size(75, 24), DialogResult = DialogResult.OK };
            buttonCancel = new ButtonX { Name = "buttonCancel", Text = "Cancel", Location = new Point(273, 152), Size = new Size(75, 24), DialogResult = DialogResult.Cancel };
            buttonOK.Click += new EventHandler(buttonOK_Click);

            Controls.Add(new LabelX { Text = "Emoji:", Location = new Point(12, 120), Size = new Size(95, 20) });
            Controls.AddRange(new Control[] { panelEmojis, textBoxEmoji, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(360, 188);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "EmojiPickerDialog";
            Text = "Choose an Emoji";
        }
    }
}
