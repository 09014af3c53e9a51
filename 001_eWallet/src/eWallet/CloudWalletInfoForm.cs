/*
 * Explains cloud wallets (.cwlt files): they are the copies that sync keeps in a cloud account,
 * and are not opened directly. A wallet kept in the cloud is used through a local wallet set up
 * from it in the Sync Manager, which then keeps both in step.
 */
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace eWallet
{
    public class CloudWalletInfoForm : Office2007Form
    {
        private LabelX labelInfo;
        private ButtonX buttonOK;

        public CloudWalletInfoForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            labelInfo = new LabelX
            {
                Name = "labelInfo",
                Text = "A cloud wallet (.cwlt file) is the copy of a wallet that sync keeps in your cloud account. It can't be opened directly.\n\n"
                    + "To use a wallet kept in the cloud on this computer, open the Sync Manager and set up a local wallet from the cloud. "
                    + "Sync then keeps the local wallet and the cloud wallet in step.",
                Location = new Point(12, 12),
                Size = new Size(376, 110)
            };
            buttonOK = new ButtonX { Name = "buttonOK", Text = "OK", Location = new Point(313, 130), Size = new Size(75, 24), DialogResult = DialogResult.OK };

            Controls.AddRange(new Control[] { labelInfo, buttonOK });
            AcceptButton = buttonOK;
            CancelButton = buttonOK;
            ClientSize = new Size(400, 166);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "CloudWalletInfoForm";
            Text = "Cloud Wallets";
        }
    }
}
