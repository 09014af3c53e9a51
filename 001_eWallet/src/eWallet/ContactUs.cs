/*
 * How to reach support: the program's version and the support ID to quote, and a link that opens
 * the contact page in the browser. It is shown without a parent, so it may stay open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace eWallet
{
    public class ContactUs : OfficeForm
    {
        private LabelX labelDetails;
        private LinkLabel linkContactPage;
        private ButtonX buttonClose;

        public ContactUs()
        {
            InitializeComponent();
            // The details are filled in after InitializeComponent, because labelDetails exists
            // only from then on. The \n breaks put the version, the support ID and the request on
            // lines of their own.
            labelDetails.Text = string.Format("Version {0}\nSupport ID: {1}\nPlease quote both when you write to us.",
                App.Versioning.AssemblyInfo.GetVersionText(), Properties.Settings.Default.SupportID);
        }

        private void linkContactPage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link hands the work to the Utilities helper and leaves this form open.
            NAIboCWO2UxrObq9ugb.Utilities.OpenContactPage();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // buttonClose is also the CancelButton, so Escape reaches this handler and closes the
            // form too.
            Close();
        }

        private void InitializeComponent()
        {
            labelDetails = new LabelX { Name = "labelDetails", Location = new Point(12, 12), Size = new Size(316, 56) };
            linkContactPage = new LinkLabel { Name = "linkContactPage", Text = "Open the contact page", Location = new Point(12, 76), Size = new Size(316, 20) };
            buttonClose = new ButtonX { Name = "buttonClose", Text = "Close", Location = new Point(253, 104), Size = new Size(75, 24) };
            linkContactPage.LinkClicked += new LinkLabelLinkClickedEventHandler(linkContactPage_LinkClicked);
            buttonClose.Click += new EventHandler(buttonClose_Click);

            Controls.AddRange(new Control[] { labelDetails, linkContactPage, buttonClose });
            CancelButton = buttonClose;
            ClientSize = new Size(340, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Name = "ContactUs";
            Text = "Contact Us";
        }
    }
}
