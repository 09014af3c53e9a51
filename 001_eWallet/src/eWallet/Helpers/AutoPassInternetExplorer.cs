/*
 * Opens a card's web address when the browser launchers find Internet Explorer to be the default,
 * or cannot use their own local AutoPass page. The address is handed to the system, which opens it
 * in the default browser; the user name and password are not put into the page on this path.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using eWallet.Properties;

namespace eWallet
{
    internal static class AutoPassInternetExplorer
    {
        /// <summary>
        /// Opens url; title and source are the card's login fields, which this path does not
        /// fill in. A failure to start the browser is shown to the user.
        /// </summary>
        public static void OpenUrl(string url, string title, string source)
        {
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Win32Exception exception)
            {
                MessageBoxEx.Show(string.Format(Resources.BrowserDefaultLaunchError, exception.Message), Resources.BrowserLaunchErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
