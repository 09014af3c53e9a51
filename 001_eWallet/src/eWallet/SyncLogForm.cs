/*
 * Shows the sync log, an HTML file written by each sync run, in a browser control. The caller
 * checks that the file exists before it opens the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace eWallet
{
    public class SyncLogForm : OfficeForm
    {
        private string logPath;
        private WebBrowser webBrowser;
        private ButtonX buttonClose;

        public SyncLogForm(string logPath)
        {
            this.logPath = logPath;
            InitializeComponent();
        }

        private void SyncLogForm_Load(object sender, EventArgs e)
        {
            // Navigates once, when the form loads. new Uri turns an absolute local path into a
            // file URI and throws UriFormatException for a relative one.
            webBrowser.Navigate(new Uri(logPath));
        }

        private void InitializeComponent()
        {
            webBrowser = new WebBrowser { Name = "webBrowser", Location = new Point(12, 12), Size = new Size(576, 380), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, AllowWebBrowserDrop = false, IsWebBrowserContextMenuEnabled = false };
            buttonClose = new ButtonX { Name = "buttonClose", Text = "Close", Location = new Point(513, 402), Size = new Size(75, 24), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel };
            Load += new EventHandler(SyncLogForm_Load);

            Controls.AddRange(new Control[] { webBrowser, buttonClose });
            CancelButton = buttonClose;
            ClientSize = new Size(600, 438);
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "SyncLogForm";
            Text = "Sync Log";
        }
    }
}
