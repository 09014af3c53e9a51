/*
 * Turns exceptions of known wallet and card failure types into modal error message boxes from the
 * app's resource strings, and passes any other exception to Program.ReportException. The three
 * out-of-space types share the card-not-updated caption. Only a missing wallet file also closes
 * the main window.
 */
using App.Licensing;
using DBWalletDotNet;
using DevComponents.DotNetBar;
using eWallet.Properties;
using System;
using System.Threading;
using System.Windows.Forms;

public class CustomExceptionHandler
{
   /// <summary>
   /// The signature fits a thread-exception handler; the first parameter is the sender, and s
   /// carries the exception.
   /// </summary>
   public void OnThreadException(object e, ThreadExceptionEventArgs s)
    {
        if (s.Exception is CardOutOfSpaceException)
        {
            MessageBoxEx.Show(Resources.CardOutOfSpaceWhileUpdating, Resources.CardNotUpdatedCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        else if (s.Exception is CardsSectionOutOfSpaceException)
        {
            MessageBoxEx.Show(Resources.CardDataOutOfSpaceWhileUpdating, Resources.CardNotUpdatedCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        else if (s.Exception is WalletOutOfSpaceException)
        {
            MessageBoxEx.Show(Resources.WalletOutOfSpaceWhileUpdating, Resources.CardNotUpdatedCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        else if (s.Exception is WalletFileNoLongerExistsIOException)
        {
            MessageBoxEx.Show(Resources.WalletNotFoundWhileUpdating, Resources.WalletNotFoundWhileUpdatingCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            // Runs after the user dismisses the message.
            Program.CloseMainWindow();
        }
        else
        {
            Program.ReportException(s.Exception);
        }
    }
}
