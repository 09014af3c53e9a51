/*
 * Adding a device in the sync manager: each kind of device is looked for, and as no phone or
 * handheld can be had here, the user is told that none was found and no location is added.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DBWalletDotNet;
using SyncDotNet;
using Xunit;

namespace eWallet.Dialogs.Tests
{
    public partial class DialogTests
    {
        /// <summary>Adds a device of the kind the button picks; returns what the user was shown.</summary>
        private List<string> AddDevice(string deviceButton)
        {
            string walletPath = Path.Combine(folder, deviceButton + ".wlt");
            WalletBase.Create(walletPath, "pw", null);
            List<string> seen = new List<string>();
            // A Windows Forms timer ticks on the UI thread. It keeps running while the dialogs
            // opened by the add button run their own message loops, and every 50 ms it answers
            // whichever of them is open.
            Timer driver = new Timer { Interval = 50 };
            driver.Tick += (sender, e) =>
            {
                // OpenForms is copied first because a click can close forms while the loop is
                // running.
                foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (open is ChooseDeviceTypeDialog)
                        Click(open, deviceButton);
                    else if (open is SyncSetupEnterIPAddressForm)
                    {
                        seen.Add(Find<Control>(open, "labelHeader").Text);
                        Find<Control>(open, "ipAddressInput").Controls[0].Text = "127.0.0.1";
                        Click(open, "buttonContinue");
                    }
                    else if (open is SyncSetupAddDeviceForm && Application.OpenForms.Count == 2)
                    {
                        seen.Add("no message");
                        Click(open, "buttonCancel");
                    }
                    else if (open.GetType().Name == "MessageDialog")
                    {
                        // Single throws unless exactly one add-device form is open.
                        seen.Add(Application.OpenForms.OfType<SyncSetupAddDeviceForm>().Single().Controls["labelDevices"].Text);
                        seen.Add(Find<Control>(open, "message").Text);
                        Click(open, open.Controls.Find("No", true).Any() ? "No" : "OK");
                    }
                }
            };
            using (SyncManagerForm manager = new SyncManagerForm(walletPath))
            {
                manager.Show();
                driver.Start();
                Click(manager, "buttonAdd");
                driver.Stop();
                // Nothing may be added: the location list must be empty and the wallet must have
                // no link.
                Assert.Empty(Find<ListView>(manager, "listViewLocations").Items);
            }
            Assert.False(WalletTargetLinks.IsWalletSyncingWithAnyTargets(walletPath));
            return seen;
        }

        [Fact]
        public void EachConnectedDeviceKindIsLookedForAndNoneIsFound()
        {
            // Each USB kind yields two entries, the devices label and the message, because no
            // address form appears for it.
            Assert.Equal(new[] { "Select your Windows Mobile:", "No Windows Mobile devices were found." }, AddDevice("buttonWindowsMobile"));
            Assert.Equal(new[] { "Select your BlackBerry:", "No BlackBerry devices were found." }, AddDevice("buttonBlackBerry"));
            Assert.Equal(new[] { "Select your Android:", "No Android devices connected by USB were found." }, AddDevice("buttonAndroid"));
        }

        [Fact]
        public void AndroidOverWiFiIsLookedForAtTheAddressGiven()
        {
            // The address form's header comes first, then the same label and message pair as for
            // USB devices.
            Assert.Equal(new[] { "Enter the IP address of your Android phone or tablet:", "Select your Android:", "No device answered at this IP address." },
                AddDevice("buttonAndroidWireless"));
        }
    }
}
