/*
 * Bundles the callbacks used during a sync for progress, missing wallets, unready iPhone and
 * Android devices, passwords and Dropbox login. The fields are internal, so only code in this
 * assembly can read or set them.
 */
#define CODE_ANALYSIS

using System.Diagnostics.CodeAnalysis;

namespace SyncDotNet
{
    /// <summary>
    /// SuppressMessageAttribute is kept in the build only when CODE_ANALYSIS is defined, which the
    /// define at the top of the file ensures.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    public struct PerformSyncDelegates
    {
        internal ReportProgress reportProgress;

        internal CreateNonexistentWallet createNonexistentWallet;

        internal IPhoneNotReady iPhoneNotReady;

        internal AndroidWirelessNotReady androidWirelessNotReady;

        internal AskForPassword askForPassword;

        internal AndroidNotReady androidNotReady;

        internal DropboxLoginPrompt dropboxLoginPrompt;

        public PerformSyncDelegates(ReportProgress reportProgress, CreateNonexistentWallet createNonexistentWallet, IPhoneNotReady iPhoneNotReady, AndroidWirelessNotReady androidWirelessNotReady, AskForPassword askForPassword, AndroidNotReady androidNotReady)
        {
            this.reportProgress = reportProgress;
            this.createNonexistentWallet = createNonexistentWallet;
            this.iPhoneNotReady = iPhoneNotReady;
            this.androidWirelessNotReady = androidWirelessNotReady;
            this.askForPassword = askForPassword;
            this.androidNotReady = androidNotReady;
            // The constructor takes no Dropbox callback, so this field starts as null until code
            // in this assembly assigns it.
            this.dropboxLoginPrompt = null;
        }
    }
}
