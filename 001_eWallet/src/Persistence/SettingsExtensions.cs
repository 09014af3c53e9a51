/*
 * Extension methods that save application settings while holding a named mutex and write a card
 * into a wallet. Out-of-space errors from the card write are turned into error message boxes.
 */
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DBWalletDotNet;

namespace Persistence
{
	static class SettingsExtensions
	{
		#region misc

		/// <summary>
		/// A named mutex is shared by every process on the machine that opens the same name, so
		/// saves from separate running copies of the program take turns.
		/// </summary>
		private static Mutex syncMutex = new Mutex(false, "eWalletSafeSave");

		public static void SaveSettings(this eWallet.Properties.Settings settings)
		{
			// The mutex is released even if Save throws, so later saves do not wait on a
			// held lock.
			syncMutex.WaitOne();
			try
			{
				settings.Save();
			}
			finally
			{
				syncMutex.ReleaseMutex();
			}
		}

        /// <summary>
        /// Only the three out-of-space exceptions are caught, and each shows a message and returns
        /// normally, so the caller gets no exception telling it the update or commit failed; any
        /// other exception reaches the caller.
        /// </summary>
        public static void SaveCard(this Card card, Wallet wallet)
        {
            try
            {
                wallet.Cards.Update(card);
                wallet.Commit();
            }
            catch(CardOutOfSpaceException)
            {
                MessageBoxEx.Show(eWallet.Properties.Resources.CardOutOfSpace, eWallet.Properties.Resources.CardNotAddedCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch(CardsSectionOutOfSpaceException)
            {
                MessageBoxEx.Show(eWallet.Properties.Resources.CardDataOutOfSpaceWhileUpdating, eWallet.Properties.Resources.CardNotAddedCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch(WalletOutOfSpaceException)
            {
                MessageBoxEx.Show(eWallet.Properties.Resources.WalletOutOfSpace, eWallet.Properties.Resources.CardNotAddedCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
		#endregion
	}
}
