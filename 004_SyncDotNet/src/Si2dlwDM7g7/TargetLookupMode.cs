/*
 * Chooses a target lookup: none, by remote path, or by name.
 */
namespace Si2dlwDM7g7
{
    internal enum TargetLookupMode
    {
        None,
        ByRemotePath,
        ByName
    }
}
