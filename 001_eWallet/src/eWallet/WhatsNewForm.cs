/*
 * Shows the release notes: an embedded HTML template and embedded Markdown notes are read, the
 * Markdown is turned into HTML with Markdig and inserted into the template, and the result is
 * shown in a WebBrowser. Web links the user clicks open in the default browser rather than inside
 * the dialog.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Markdig;

namespace eWallet
{
	/// <summary>
	/// Summary description for WhatsNewForm.
	/// </summary>
	public class WhatsNewForm : OfficeForm
	{
		private System.ComponentModel.IContainer components = null;
		private ButtonX buttonClose;
		private WebBrowser webBrowser;

		public WhatsNewForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonClose = new DevComponents.DotNetBar.ButtonX();
			this.webBrowser = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			//
			// buttonClose
			//
			this.buttonClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(497, 426);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonClose.TabIndex = 0;
			this.buttonClose.Text = "Close";
			//
			// webBrowser
			//
			this.webBrowser.AllowWebBrowserDrop = false;
			this.webBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.webBrowser.IsWebBrowserContextMenuEnabled = false;
			this.webBrowser.Location = new System.Drawing.Point(13, 13);
			this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowser.Name = "webBrowser";
			this.webBrowser.ScriptErrorsSuppressed = true;
			this.webBrowser.Size = new System.Drawing.Size(559, 387);
			this.webBrowser.TabIndex = 1;
			this.webBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser_Navigating);
			//
			// WhatsNewForm
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(584, 461);
			this.ControlBox = false;
			this.Controls.Add(this.webBrowser);
			this.Controls.Add(this.buttonClose);
			this.DoubleBuffered = true;
			this.EnableGlass = false;
			this.Font = new System.Drawing.Font("Segoe UI", 9.75F);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 400);
			this.Name = "WhatsNewForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "What\'s New in eWallet";
			this.Load += new System.EventHandler(this.WhatsNewForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void WhatsNewForm_Load(object sender, EventArgs e)
		{
			// The resource names must match the embedded resources exactly, including the default
			// namespace and folder path.
			using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("eWallet.res.WhatsNew.WhatsNewTemplate.html"))
			using (StreamReader templateReader = new StreamReader(s, Encoding.UTF8))
			{
				string template = templateReader.ReadToEnd();
				string content;

				using (Stream s2 = Assembly.GetExecutingAssembly().GetManifestResourceStream("eWallet.res.WhatsNew.WhatsNew.md"))
				using (StreamReader markdownReader = new StreamReader(s2, Encoding.UTF8))
				{
					content = markdownReader.ReadToEnd();
				}

				var result = Markdown.ToHtml(content);

				// Replace is used instead of string.Format, so other braces in the template, such
				// as in CSS, need no escaping.
				string doc = template.Replace("{0}", result);

				// Setting DocumentText makes the control load about:blank, and that navigation
				// passes the Navigating check below.
				this.webBrowser.DocumentText = doc;
			}
		}

		private void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			// Only addresses starting with lowercase http: or https: are sent to the default
			// browser and cancelled here; all other navigation goes ahead inside the control.
			if (e.Url.OriginalString.StartsWith("https:") || e.Url.OriginalString.StartsWith("http:"))
			{
				System.Diagnostics.Process.Start(e.Url.OriginalString);
				e.Cancel = true;
			}
		}
	}
}
