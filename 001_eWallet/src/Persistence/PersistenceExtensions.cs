/*
 * Provides two extension helpers for persistence. Saving settings takes a named system-wide mutex
 * first, so callers in this or any other process that opens the same name wait for each other.
 * Updating a card applies the change and commits, and turns the wallet library's out-of-space and
 * general errors into message boxes instead of letting them propagate. Neither method returns a
 * status, so a caller cannot tell from the call whether the card update succeeded.
 */
namespace Persistence
{
    static class PersistenceExtensions
    {
        /// <summary>
        /// Created without initial ownership; other processes that open a mutex of this same name
        /// share the lock.
        /// </summary>
        static System.Threading.Mutex MySave = new System.Threading.Mutex(false, "eWalletSafeSave");

        public static void SaveSettingsSafely(this eWallet.Properties.Settings set)
        {
            // Waits with no timeout, so a holder that never releases blocks every later save.
            MySave.WaitOne();
            try
            {
                set.Save();
            }
            finally
            {
                // Released in finally so a Save that throws does not leave the mutex held; it must
                // be released on the thread that acquired it.
                MySave.ReleaseMutex();
            }
        }

        public static void UpdateCardSafely(this DBWalletDotNet.Card c, DBWalletDotNet.Wallet wallet)
        {
            try
            {
                wallet.Cards.Update(c);
                // Commit runs only if Update returned without throwing, so a failed update is
                // never committed.
                wallet.Commit();
            }
            catch (DBWalletDotNet.CardOutOfSpaceException)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(eWallet.Properties.Resources.CardOutOfSpace, eWallet.Properties.Resources.CardNotAddedCaption,
                                                          System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch (DBWalletDotNet.CardsSectionOutOfSpaceException)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(eWallet.Properties.Resources.CardDataOutOfSpaceWhileUpdating, eWallet.Properties.Resources.CardNotAddedCaption,
                                                          System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch (DBWalletDotNet.WalletOutOfSpaceException)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(eWallet.Properties.Resources.WalletOutOfSpace, eWallet.Properties.Resources.CardNotAddedCaption,
                                                          System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch (DBWalletDotNet.DBWalletException)
            {
                // Reached only for DBWalletException cases that none of the three catches above
                // matched.
                Dialogs.ErrorDialogs.ShowCommitError(eWallet.Properties.Resources.ErrorCommitCaption, eWallet.Properties.Resources.ErrorChangingCard);
            }
        }
    }
}
