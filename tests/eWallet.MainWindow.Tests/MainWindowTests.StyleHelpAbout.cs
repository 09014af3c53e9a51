/*
 * Tests of the main window's Style and Help menus and its About box: each Style item keeps its
 * choice, shows its check mark when its menu opens again and applies its look; the help pages
 * that ship are where Help Topics, the Help Center and the password generator look for them; the
 * About box shows the version and the support ID in readable, whole labels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Xunit;

namespace eWallet.MainWindow.Tests
{
    public partial class MainWindowTests
    {
        /// <summary>Clicks a Style item, opens its menu again as the user would and checks its check mark.</summary>
        private void Choose(string menu, string item)
        {
            OpenStyleMenu(menu);
            Click(item);
            OpenStyleMenu(menu);
            Assert.True(Item<ButtonItem>(item).Checked, item + " shows no check mark");
        }

        /// <summary>Opens a Style submenu as the user does, which sets its check marks, and closes it.</summary>
        private void OpenStyleMenu(string menu)
        {
            foreach (bool open in new[] { true, false })
            {
                foreach (string name in open ? new[] { "buttonStyle", menu } : new[] { menu, "buttonStyle" })
                {
                    Item<ButtonItem>(name).Expanded = open;
                    Pump();
                }
            }
        }

        [Fact]
        public void StyleItemsKeepTheirChoiceShowTheirCheckMarkAndApplyTheirLook()
        {
            Settings["WindowsStyle"] = 0;
            StartOn("Style");
            ExpandablePanel panel = Find<ExpandablePanel>(window, "expandablePanel");
            Choose("buttonRibbonStyle", "buttonStyleOnyx");
            Assert.Equal(eStyle.Office2007Silver, StyleManager.Style);
            Choose("buttonRibbonStyle", "buttonStyleGlass");
            Assert.Equal(eStyle.Office2007VistaGlass, StyleManager.Style);
            Choose("buttonAccentColor", "buttonAccentDark");
            Assert.Equal(Color.Black, StyleManager.ColorTint);
            Assert.True(Item<ButtonItem>("buttonAccentWindows").Enabled);
            Choose("buttonRibbonStyle", "buttonStyleRecent");
            Choose("buttonRibbonStyle", "buttonStyleBlend");
            Assert.Equal(eStyle.Office2016, StyleManager.Style);
            Assert.Single(messages); // leaving the custom style asks first
            messages.Clear();
            Choose("buttonMetroColors", "buttonMetroScheme3");
            Assert.Equal(eStyle.Office2013, StyleManager.Style);
            Assert.NotNull(AllControls(window).OfType<RibbonControl>().Single().BackgroundImage);
            Choose("buttonOffice2007Colors", "buttonOffice2007Scheme4");
            Assert.Equal(eStyle.Office2007Blue, StyleManager.Style);
            Assert.NotNull(AllControls(window).OfType<RibbonControl>().Single().BackgroundImage);
            Choose("buttonDensity", "buttonDensityTouch");
            Choose("buttonPanelColor", "buttonPanelDark");
            Assert.Equal(Color.Black, panel.Style.BackColor1.Color);
            AssertNoErrors();
        }

        [Fact]
        public void HelpTopicsHelpCenterAndTheGeneratorFindTheShippedHelpPages()
        {
            StartOn("Help");
            // Help Topics opens its page beside the program, where the build copies it; starting a
            // document fails inside Mono.
            string program = Path.GetDirectoryName(new Uri(typeof(MainForm).Assembly.CodeBase).LocalPath);
            string topics = (string)typeof(MainForm).GetField("HelpFileName", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.True(File.Exists(Path.Combine(program, topics)));
            Assert.IsType<Win32Exception>(Record.Exception(() => Click("buttonHelpTopics")));
            // The README's command installs the shipped pages in the help folder.
            string help = (string)typeof(MainForm).Assembly.GetType("NAIboCWO2UxrObq9ugb.Utilities").GetMethod("GetHelpFolderPath").Invoke(null, null);
            Directory.CreateDirectory(help);
            foreach (string page in Directory.GetFiles(Path.Combine(program, "Help")))
                File.Copy(page, Path.Combine(help, Path.GetFileName(page)), true);
            string[] listed = null;
            answers["HelpCenterForm"] = form =>
            {
                listed = Find<ListView>(form, "listViewTopics").Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
                form.Close();
            };
            Click("buttonHelpCenter");
            Assert.Equal(new[] { "HelpTopics", "ewallet_passbuilder" }, listed.OrderBy(name => name, StringComparer.Ordinal));
            // The generator's Help button starts its page in that folder.
            Exception started = null;
            answers["GeneratePasswordForm"] = form =>
            {
                started = Record.Exception(() => Press(form, "helpButton"));
                form.Close();
            };
            Select("Visa");
            Click("buttonNoteGeneratePassword");
            Assert.IsType<Win32Exception>(started);
            Assert.True(File.Exists(Path.Combine(help, "ewallet_passbuilder.html")));
            AssertNoErrors();
        }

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
