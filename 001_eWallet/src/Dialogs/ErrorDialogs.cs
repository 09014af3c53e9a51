/*
 * Shows a save error in a message box whose links open in the default browser. On Windows 10 build
 * 16299 or later, the caption and message come from the controlled folder access resources;
 * elsewhere the given caption is used with the commit-error message.
 */
using System;
using DevComponents.DotNetBar;
using System.Windows.Forms;

namespace Dialogs
{
	internal static class ErrorDialogs
	{
		public static void ShowCommitError(string caption, string messageStr)
		{
			string cs;
			string ms;

			if (Environment.OSVersion.Version.Major == 10 && Environment.OSVersion.Version.Build >= 16299)
			{
				cs = string.Format(eWallet.Properties.Resources.ControlledFolderAccessCaption, caption);
				ms = string.Format(eWallet.Properties.Resources.ControlledFolderAccessMessage, messageStr);
			}
			else
			{
				cs = caption;
				ms = string.Format(eWallet.Properties.Resources.ErrorCommitMessage, messageStr);
			}

			// The link handler is attached only while this modal box is open; removing it works
			// because delegates for the same static method compare equal.
			MessageBoxEx.MarkupLinkClick += new MarkupLinkClickEventHandler(OnMarkupLinkClick);
			MessageBoxEx.Show(ms, cs, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			MessageBoxEx.MarkupLinkClick -= new MarkupLinkClickEventHandler(OnMarkupLinkClick);
		}
		public static void OnMarkupLinkClick(object sender, MarkupLinkClickEventArgs e)
		{
			if (!string.IsNullOrEmpty(e.HRef))
			{
				// Opens the link through the shell, which normally means the default browser.
				System.Diagnostics.Process.Start(e.HRef);
			}
		}
	}
}
