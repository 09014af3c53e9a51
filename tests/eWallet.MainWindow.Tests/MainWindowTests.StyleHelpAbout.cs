/*
 * Tests of the main window's Style and Help menus and its About box: each Style item keeps its
 * choice, shows its check mark when its menu opens again and applies its look; the help pages
 * that ship are where Help Topics, the Help Center and the password generator look for them; the
 * About box shows the version and the support ID in readable, whole labels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Xunit;

namespace eWallet.MainWindow.Tests
{
    public partial class MainWindowTests
    {
        [Fact]
        public void AboutBoxShowsTheVersionAndTheSupportIdReadably()
        {
            // As Program.Main does before it makes the main window.
            string id = (string)typeof(MainForm).Assembly.GetType("eWallet.Support.SupportIdGenerator").GetMethod("GetOrCreateSupportId").Invoke(null, null);
            StartOn("About");
            Control[] labels = null;
            List<string> unreadable = new List<string>();
            answers["AboutForm"] = form =>
            {
                labels = AllControls(form).Where(c => (c is LabelX || c is ButtonX) && c.Visible).ToArray();
                foreach (Control label in labels)
                {
                    if (TextRenderer.MeasureText(label.Text, label.Font).Width > label.Width || Math.Abs(label.ForeColor.GetBrightness() - label.BackColor.GetBrightness()) < 0.4)
                        unreadable.Add(label.Name);
                }
                form.Close();
            };
            Click("buttonAbout");
            AssertNoErrors();
            Assert.Empty(unreadable);
            Assert.Equal("Version " + typeof(MainForm).Assembly.GetName().Version, labels.Single(l => l.Name == "labelVersion").Text);
            Assert.Equal("Copyright © Fabrikam Labs", labels.Single(l => l.Name == "labelCopyright").Text);
            Assert.Equal("Support ID: " + id + " (click to copy)", labels.Single(l => l.Name == "labelSupportID").Text);
        }
    }
}
