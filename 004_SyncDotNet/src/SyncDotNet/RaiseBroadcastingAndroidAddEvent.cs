/*
 * Callback type that takes no arguments and returns nothing.
 */
namespace SyncDotNet
{
    public delegate void RaiseBroadcastingAndroidAddEvent();
}
