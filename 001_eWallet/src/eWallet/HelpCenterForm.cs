/*
 * The help centre: lists the help documents installed in the program's help folder and opens the
 * one double-clicked (or selected, with Open) in the program the system has for it. It also opens
 * the contact window, shown without a parent so that it stays open beside the main window, which
 * leaves both windows open when it locks.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace eWallet
{
    /// <summary>
    /// Each topic is a file from the help folder; the list and the Open button share one handler
    /// that starts the selected file.
    /// </summary>
    public class HelpCenterForm : OfficeForm
    {
        private ListViewEx listViewTopics;
        private ButtonX buttonOpen;
        private ButtonX buttonContact;
        private ButtonX buttonClose;

        public HelpCenterForm()
        {
            InitializeComponent();
            // The folder path comes from NAIboCWO2UxrObq9ugb.Utilities. A folder that does not
            // exist leaves the list empty instead of throwing.
            string helpFolder = NAIboCWO2UxrObq9ugb.Utilities.GetHelpFolderPath();
            if (Directory.Exists(helpFolder))
            {
                // Each item shows the file name without its extension and keeps the full path in
                // Tag, which buttonOpen_Click later starts.
                foreach (string file in Directory.GetFiles(helpFolder))
                    listViewTopics.Items.Add(new ListViewItem(Path.GetFileNameWithoutExtension(file)) { Tag = file });
            }
            // The placeholder item has no Tag, so opening it does nothing.
            if (listViewTopics.Items.Count == 0)
                listViewTopics.Items.Add(new ListViewItem("No help documents are installed."));
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            // This method also handles the list's DoubleClick. It returns when nothing is selected
            // or the placeholder item is selected.
            if (listViewTopics.SelectedItems.Count == 0 || listViewTopics.SelectedItems[0].Tag == null)
                return;
            try
            {
                // The path is handed to Process.Start. Any exception is shown as a warning instead
                // of propagating, for example when no program is associated with the file.
                Process.Start((string)listViewTopics.SelectedItems[0].Tag);
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void buttonContact_Click(object sender, EventArgs e)
        {
            // Each click opens a new window, so several can be open at once.
            new ContactUs().Show();
        }

        /// <summary>
        /// buttonClose is the CancelButton and has DialogResult.Cancel, so the button and Esc both
        /// close the form when it is shown as a dialog.
        /// </summary>
        private void InitializeComponent()
        {
            listViewTopics = new ListViewEx { Name = "listViewTopics", Location = new Point(12, 12), Size = new Size(336, 220), View = View.List, MultiSelect = false };
            buttonOpen = new ButtonX { Name = "buttonOpen", Text = "Open", Location = new Point(12, 242), Size = new Size(75, 24) };
            buttonContact = new ButtonX { Name = "buttonContact", Text = "Contact Us", Location = new Point(93, 242), Size = new Size(83, 24) };
            buttonClose = new ButtonX { Name = "buttonClose", Text = "Close", Location = new Point(273, 242), Size = new Size(75, 24), DialogResult = DialogResult.Cancel };
            listViewTopics.DoubleClick += new EventHandler(buttonOpen_Click);
            buttonOpen.Click += new EventHandler(buttonOpen_Click);
            buttonContact.Click += new EventHandler(buttonContact_Click);

            Controls.AddRange(new Control[] { listViewTopics, buttonOpen, buttonContact, buttonClose });
            CancelButton = buttonClose;
            ClientSize = new Size(360, 278);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "HelpCenterForm";
            Text = "Help Center";
        }
    }
}
