/*
 * Lists the png, jpg and bmp files of the graphics and sounds folder by file name, preselects the
 * name given to the constructor, and returns the chosen name through SelectedFile; a double-click
 * accepts like OK.
 */
using System;
using System.IO;
using System.Windows.Forms;
using App.Storage;
using DevComponents.DotNetBar;

namespace eWallet
{
	public partial class LinkToImageDialog : Office2007Form
	{
		private string _originalResourcewName = string.Empty;

		public LinkToImageDialog(string currentResourceFile)
		{
			InitializeComponent();
			_originalResourcewName = currentResourceFile;
		}

		public string SelectedFile
		{
			get
			{
				var selection = listViewImages.SelectedItems;
				// Only the bare file name is returned, or an empty string when nothing is
				// selected.
				return selection.Count > 0 ? selection[0].Text : string.Empty;
			}
		}

		private void OnFormLoad(object sender, EventArgs e)
		{
			listViewImages.Columns.Add(string.Empty, listViewImages.ClientSize.Width);
			AddFilesOfSpecifiedType("*.png");
			AddFilesOfSpecifiedType("*.jpg");
			AddFilesOfSpecifiedType("*.bmp");

			// after adding the files, resize the column to the client width of the list
			listViewImages.Columns[0].Width = listViewImages.ClientSize.Width;
			listViewImages.Focus();
			listViewImages.Select();

			if (!string.IsNullOrEmpty(_originalResourcewName))
			{
				// FindItemWithText matches the first item whose text begins with the stored name.
				var itemToSelect = listViewImages.FindItemWithText(_originalResourcewName);
				if (itemToSelect != null)
				{
					itemToSelect.Selected = true;
					itemToSelect.Focused = true;
					itemToSelect.EnsureVisible();
				}
			}
		}

		private void AddFilesOfSpecifiedType(string filter)
		{
			// Passing true creates the folder first, so GetFiles does not fail on a missing
			// folder.
			string[] resourcesOfType =
				Directory.GetFiles(AppFolders.PathToAppSpecificResources(true), filter);

			foreach (string file in resourcesOfType)
			{
				listViewImages.Items.Add(Path.GetFileName(file));
			}
		}

		private void OnSelectImage(object sender, EventArgs e)
		{
			// DialogResult is set before closing so the caller treats a double-click like OK.
			this.DialogResult = DialogResult.OK;
			Close();
		}
	}
}
