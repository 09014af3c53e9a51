/*
 * Transfer protocol for a server target, either FTP or SFTP.
 */
namespace SyncDotNet
{
    public enum ServerType
    {
        Ftp,
        Sftp
    }
}
