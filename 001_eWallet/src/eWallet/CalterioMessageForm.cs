/*
 * Shows a message dialog with a label, an icon and OK/Cancel buttons whose visibility and captions
 * the caller chooses. The constructor builds the controls and stores the arguments, and the Load
 * handler applies them, so empty strings leave the resource texts in place. Each button carries a
 * DialogResult, so clicking it closes the form with OK or Cancel when shown via ShowDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace eWallet
{
    public class CalterioMessageForm : DevComponents.DotNetBar.Office2007Form
    {
        private string? m_message = string.Empty;
        private string? m_title = string.Empty;
        private MessageBoxIcon m_icon = MessageBoxIcon.Question;
        private bool m_hideOK;
        private bool m_hideCancel;
        private string m_okText = string.Empty;
        private string m_cancelText = string.Empty;
        private System.ComponentModel.IContainer? components;
        private DevComponents.DotNetBar.LabelX labelMessage = null!;
        private DevComponents.DotNetBar.ButtonX buttonOK = null!;
        private DevComponents.DotNetBar.ButtonX buttonCancel = null!;
        private DevComponents.DotNetBar.Controls.ReflectionImage reflectionImageMessageIcon = null!;

        /// <summary>
        /// Arguments are only stored here and take effect when the Load event fires, after the
        /// controls exist.
        /// </summary>
        public CalterioMessageForm(string message, 
                                string title, 
                                MessageBoxIcon icon, 
                                bool hideOK, 
                                bool hideCancel, 
                                string okText, 
                                string cancelText)
        {
            InitializeComponent();

            m_message = message;
            m_title = title;
            m_icon = icon;
            m_hideOK = hideOK;
            m_hideCancel = hideCancel;
            m_okText = okText;
            m_cancelText = cancelText;
        }

        private void CalterioMessageForm_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(m_title))
                this.Text = m_title;

            if (!string.IsNullOrEmpty(m_message))
                labelMessage.Text = m_message;

            if (m_hideOK)
            {
                buttonOK.Visible = false;
                // With OK hidden, Cancel is centred horizontally: for a 300-wide form and a
                // 75-wide button, x = (300 - 75) / 2 = 112 by integer division. If both flags are
                // set, both buttons end up hidden.
                buttonCancel.Location = new System.Drawing.Point((this.Width - buttonCancel.Width) / 2, buttonCancel.Location.Y);
            }

            if (m_hideCancel)
            {
                buttonCancel.Visible = false;
                buttonOK.Location = new System.Drawing.Point((this.Width - buttonOK.Width) / 2, buttonOK.Location.Y);
            }

            // An empty caption keeps the text loaded from resources.
            if (!string.IsNullOrEmpty(m_okText))
                buttonOK.Text = m_okText;

            if (!string.IsNullOrEmpty(m_cancelText))
                buttonCancel.Text = m_cancelText;

            // Icon values other than these four keep the image loaded from resources in
            // InitializeComponent.
            if (m_icon == MessageBoxIcon.Question)
            {
                reflectionImageMessageIcon.Image = SystemIcons.Question.ToBitmap();
            }
            else if (m_icon == MessageBoxIcon.Asterisk)
            {
                reflectionImageMessageIcon.Image = SystemIcons.Asterisk.ToBitmap();
            }
            else if (m_icon == MessageBoxIcon.Hand)
            {
                // Hand is shown with the system Error icon.
                reflectionImageMessageIcon.Image = SystemIcons.Error.ToBitmap();
            }
            else if (m_icon == MessageBoxIcon.Exclamation)
            {
                reflectionImageMessageIcon.Image = SystemIcons.Exclamation.ToBitmap();
            }
        }

        private void labelMessage_MarkupLinkClick(object sender, DevComponents.DotNetBar.MarkupLinkClickEventArgs e)
        {
            // Runs for links embedded in the label's markup text, and an empty target is ignored.
            if (!string.IsNullOrEmpty(e.HRef))
            {
                System.Diagnostics.Process.Start(e.HRef);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // Base disposal runs in every case, after the components container when disposing.
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalterioMessageForm));
            labelMessage = new DevComponents.DotNetBar.LabelX();
            buttonOK = new DevComponents.DotNetBar.ButtonX();
            buttonCancel = new DevComponents.DotNetBar.ButtonX();
            reflectionImageMessageIcon = new DevComponents.DotNetBar.Controls.ReflectionImage();
            SuspendLayout();
            // 
            // labelMessage
            // 
            resources.ApplyResources(labelMessage, "labelMessage");
            labelMessage.Name = "labelMessage";
            labelMessage.TextLineAlignment = System.Drawing.StringAlignment.Near;
            labelMessage.UseMnemonic = false;
            labelMessage.WordWrap = true;
            labelMessage.MarkupLinkClick += labelMessage_MarkupLinkClick;
            // 
            // buttonOK
            // 
            buttonOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            buttonOK.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.Name = "buttonOK";
            // 
            // buttonCancel
            // 
            buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Name = "buttonCancel";
            // 
            // reflectionImageMessageIcon
            // 
            reflectionImageMessageIcon.BackgroundStyle.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            reflectionImageMessageIcon.Image = (System.Drawing.Image)resources.GetObject("reflectionImageMessageIcon.Image");
            resources.ApplyResources(reflectionImageMessageIcon, "reflectionImageMessageIcon");
            reflectionImageMessageIcon.Name = "reflectionImageMessageIcon";
            reflectionImageMessageIcon.ReflectionEnabled = false;
            // 
            // CalterioMessageForm
            // 
            AcceptButton = buttonOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = buttonCancel;
            Controls.Add(reflectionImageMessageIcon);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(labelMessage);
            DoubleBuffered = true;
            EnableGlass = false;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CalterioMessageForm";
            ShowInTaskbar = false;
            Load += CalterioMessageForm_Load;
            ResumeLayout(false);
        }
    }
}
