/*
 * Kinds of target the user can set up: devices, a folder ("another computer") and an FTP server.
 */
namespace SyncDotNet
{
    public enum DeviceType
    {
        WindowsMobile,
        iPhone,
        BlackBerry,
        RemoteLocation,
        FtpRemoteLocation,
        Android,
        AndroidWireless
    }
}
