/*
 * Outcome of a target's last sync, or NeverSynced if it has never been synced.
 */
namespace SyncDotNet
{
    public enum LastResult
    {
        AllSuccess,
        Warnings,
        Errors,
        NeverSynced
    }
}
