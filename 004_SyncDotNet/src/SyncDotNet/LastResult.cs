/*
 * Outcome of a target's last sync, or NeverSynced if it has never been synced. Success (all done),
 * Complete (done, with messages in the log), CompleteWithErrors (some links failed), Error (nothing
 * synced), Busy (running) and Pushed (done, only targets changed) describe a whole sync run.
 */
namespace SyncDotNet
{
    public enum LastResult
    {
        AllSuccess,
        Warnings,
        Errors,
        NeverSynced,
        // The outcome of a whole sync run, as the program reads it from Main.LastResult.
        Error,
        Busy,
        Pushed,
        Success = AllSuccess,
        Complete = Warnings,
        CompleteWithErrors = Errors
    }
}
