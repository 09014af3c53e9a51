/*
 * Sync direction between the local data and a target, with Bidirectional at zero.
 */
namespace SyncDotNet
{
    public enum Direction
    {
        Bidirectional = 0,
        LocalOverwritesTarget,
        TargetOverwritesLocal,
        NotSyncing
    }
}
