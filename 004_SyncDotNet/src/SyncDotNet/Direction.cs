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
        NotSyncing,
        // Other spellings the callers use; each shares the value of the name above it.
        Both = Bidirectional,
        Sync = Bidirectional,
        FromLocalOverwritesTarget = LocalOverwritesTarget,
        SourceOverwritesTarget = LocalOverwritesTarget,
        Export = LocalOverwritesTarget,
        FromTargetOverwritesLocal = TargetOverwritesLocal,
        TargetOverwritesSource = TargetOverwritesLocal,
        Import = TargetOverwritesLocal,
        NoSync = NotSyncing,
        None = NotSyncing
    }
}
