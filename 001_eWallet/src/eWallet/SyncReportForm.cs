/*
 * Shows the sync support report of the SyncReportBuilder for the open wallet: machine and program
 * details, sync options, wallets and their sync locations, cloud accounts and the sync log. The
 * report is built when the form loads, as it asks the cloud services; Copy puts it on the
 * clipboard to paste into a message to support.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace eWallet
{
    public class SyncReportForm : OfficeForm
    {
        private string walletPath;
        private TextBoxX textBoxReport;
        private ButtonX buttonCopy;
        private ButtonX buttonClose;

        public SyncReportForm(string walletPath)
        {
            this.walletPath = walletPath;
            InitializeComponent();
        }

        private void SyncReportForm_Load(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                textBoxReport.Text = Reporting.SyncReportBuilder.BuildReport(walletPath);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void buttonCopy_Click(object sender, EventArgs e)
        {
            if (textBoxReport.Text.Length > 0)
                Clipboard.SetText(textBoxReport.Text);
        }

        private void InitializeComponent()
        {
            textBoxReport = new TextBoxX { Name = "textBoxReport", Location = new Point(12, 12), Size = new Size(576, 380), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            buttonCopy = new ButtonX { Name = "buttonCopy", Text = "Copy", Location = new Point(432, 402), Size = new Size(75, 24), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            buttonClose = new ButtonX { Name = "buttonClose", Text = "Close", Location = new Point(513, 402), Size = new Size(75, 24), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel };
            buttonCopy.Click += new EventHandler(buttonCopy_Click);
            Load += new EventHandler(SyncReportForm_Load);

            Controls.AddRange(new Control[] { textBoxReport, buttonCopy, buttonClose });
            CancelButton = buttonClose;
            ClientSize = new Size(600, 438);
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "SyncReportForm";
            Text = "Sync Report";
        }
    }
}
