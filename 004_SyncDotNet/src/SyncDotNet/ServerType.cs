/*
 * Transfer protocol for a server target, either FTP or SFTP; the program spells the second Ftps.
 */
namespace SyncDotNet
{
    public enum ServerType
    {
        Ftp,
        Sftp,
        Ftps = Sftp
    }
}
