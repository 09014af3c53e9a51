/*
 * Marks whether a sync is starting or has ended.
 */
namespace SyncDotNet
{
    public enum Notification
    {
        Starting,
        Ended,
        SyncStarting = Starting
    }
}
