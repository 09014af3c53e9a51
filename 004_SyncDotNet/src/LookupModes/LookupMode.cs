/*
 * Same members in the same order as TargetLookupMode, so their numeric values agree.
 */
namespace LookupModes
{
    internal enum LookupMode
    {
        None,
        ByRemotePath,
        ByName
    }
}
