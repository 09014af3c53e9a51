/*
 * Small state blocks shared through pointers: the sync progress counters, the request state of the
 * Google Drive and OneDrive caches, and the registry codes of a link's next sync.
 */
public struct rHRXvhKbVYcqsS6g2MwSWilhWe
{
    /// <summary>
    /// Steps done and steps in all; Module1.bib turns them into progress.
    /// </summary>
    internal int done;
    internal int total;
}

public static class Gdo1MPTgf
{
    public struct aZEhnl
    {
        internal int cancelled;
    }
}

public struct pp
{
    internal int cancelled;
    internal int refreshTokenUpdated;
}

public static class fIiLKVaDkbg2t3nxdxGxIR
{
    /// <summary>
    /// The "NextSync" codes of a wallet link in the registry.
    /// </summary>
    public enum UYNI4NvyEkLRaT1ew5qi
    {
        LocalOverwritesTarget = 0,
        Bidirectional = 1,
        TargetOverwritesLocal = 2,
        LocalIsTemplate = 3
    }
}
