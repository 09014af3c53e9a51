/*
 * An FTP server folder that holds a copy of each linked wallet. The password is kept in the
 * target's registry key encrypted for the current user. TestConnection lists the folder to check
 * the settings the user entered; the sync downloads and uploads the wallet copies through
 * Download and Upload.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace SyncDotNet
{
    public class FtpTarget : Target
    {
        /// <summary>
        /// Creates an FTP target; a port of 0 means the protocol's default port.
        /// </summary>
        public FtpTarget(String name, ServerType serverType, String host, Int32 port, String folder, String userName, String password)
            : base(name, BuildLocation(serverType, host, port, folder, userName))
        {
            this.ServerType = serverType;
            this.Host = host;
            this.Port = port;
            this.Folder = folder;
            this.UserName = userName;
            this.Password = password;
        }

        public ServerType ServerType { get; private set; }
        public String Host { get; private set; }
        public Int32 Port { get; private set; }
        public String Folder { get; private set; }
        public String UserName { get; private set; }
        private String password;

        /// <summary>
        /// The password for UserName; once the target is saved, a new one is saved with it.
        /// </summary>
        public String Password
        {
            get { return this.password; }
            set
            {
                this.password = value;
                this.SaveValues();
            }
        }

        /// <summary>
        /// Lists the folder on the server. Returns null when that works, otherwise the reason it
        /// failed. A user with no password is asked for one; an empty answer cancels.
        /// </summary>
        public static String TestConnection(ServerType serverType, String host, Int32 port, String folder, String userName, String password, AskForPassword askForPassword)
        {
            Boolean lastWasWrong = false;
            while (true)
            {
                if (!String.IsNullOrEmpty(userName) && String.IsNullOrEmpty(password) && askForPassword != null)
                {
                    password = askForPassword(host, lastWasWrong);
                    if (String.IsNullOrEmpty(password))
                        return "Cancelled.";
                }
                try
                {
                    FtpWebRequest request = CreateRequest(serverType, host, port, folder, null, userName, password, WebRequestMethods.Ftp.ListDirectory);
                    using (WebResponse response = request.GetResponse())
                    {
                        return null;
                    }
                }
                catch (WebException ex)
                {
                    FtpWebResponse response = ex.Response as FtpWebResponse;
                    if (response != null && response.StatusCode == FtpStatusCode.NotLoggedIn && askForPassword != null && !String.IsNullOrEmpty(userName))
                    {
                        password = null;
                        lastWasWrong = true;
                        continue;
                    }
                    return ex.Message;
                }
                catch (Exception ex) when (ex is UriFormatException || ex is IOException || ex is InvalidOperationException)
                {
                    return ex.Message;
                }
            }
        }

        /// <summary>
        /// Downloads the file of that name from the target's folder to destPath; false when the
        /// server has no such file. A refused login throws a WebException (NotLoggedIn).
        /// </summary>
        internal Boolean Download(String fileName, String destPath, String password)
        {
            FtpWebRequest request = CreateRequest(this.ServerType, this.Host, this.Port, this.Folder, fileName, this.UserName, password, WebRequestMethods.Ftp.DownloadFile);
            try
            {
                using (WebResponse response = request.GetResponse())
                using (Stream source = response.GetResponseStream())
                using (FileStream dest = File.Create(destPath))
                {
                    source.CopyTo(dest);
                }
                return true;
            }
            catch (WebException ex)
            {
                FtpWebResponse response = ex.Response as FtpWebResponse;
                if (response != null && response.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                {
                    File.Delete(destPath);
                    return false;
                }
                throw;
            }
        }

        /// <summary>
        /// Uploads sourcePath to the target's folder under fileName, replacing the file there.
        /// </summary>
        internal void Upload(String sourcePath, String fileName, String password)
        {
            FtpWebRequest request = CreateRequest(this.ServerType, this.Host, this.Port, this.Folder, fileName, this.UserName, password, WebRequestMethods.Ftp.UploadFile);
            using (FileStream source = File.OpenRead(sourcePath))
            {
                request.ContentLength = source.Length;
                using (Stream dest = request.GetRequestStream())
                {
                    source.CopyTo(dest);
                }
            }
            using (WebResponse response = request.GetResponse())
            {
            }
        }

        /// <summary>
        /// A request for a file in the target's folder (or the folder itself when fileName is null).
        /// </summary>
        internal static FtpWebRequest CreateRequest(ServerType serverType, String host, Int32 port, String folder, String fileName, String userName, String password, String method)
        {
            UriBuilder builder = new UriBuilder("ftp", host, port > 0 ? port : 21);
            String path = (folder ?? String.Empty).Trim('/');
            if (fileName != null)
                path = path.Length == 0 ? fileName : path + "/" + fileName;
            else if (path.Length > 0)
                path += "/";
            builder.Path = path;
            FtpWebRequest request = (FtpWebRequest) WebRequest.Create(builder.Uri);
            request.Method = method;
            request.UseBinary = true;
            request.UsePassive = true;
            request.KeepAlive = false;
            request.EnableSsl = serverType == ServerType.Ftps;
            request.Credentials = String.IsNullOrEmpty(userName) ? new NetworkCredential("anonymous", "anonymous@") : new NetworkCredential(userName, password ?? String.Empty);
            return request;
        }

        internal static String BuildLocation(ServerType serverType, String host, Int32 port, String folder, String userName)
        {
            return String.Format(CultureInfo.InvariantCulture, "{0}://{1}{2}:{3}/{4}", serverType == ServerType.Ftp ? "ftp" : "ftps",
                String.IsNullOrEmpty(userName) ? String.Empty : userName + "@", host, port, (folder ?? String.Empty).Trim('/'));
        }

        internal override void WriteValues(RegistryKey targetKey)
        {
            base.WriteValues(targetKey);
            targetKey.SetValue("ServerType", (Int32) this.ServerType, RegistryValueKind.DWord);
            targetKey.SetValue("Host", this.Host ?? String.Empty);
            targetKey.SetValue("Port", this.Port, RegistryValueKind.DWord);
            targetKey.SetValue("Folder", this.Folder ?? String.Empty);
            targetKey.SetValue("UserName", this.UserName ?? String.Empty);
            if (String.IsNullOrEmpty(this.Password))
                targetKey.DeleteValue("RemoteData", false);
            else
                targetKey.SetValue("RemoteData", Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(this.Password), null, DataProtectionScope.CurrentUser)));
        }

        /// <summary>
        /// Rebuilds an FTP target from its registry key.
        /// </summary>
        internal static FtpTarget FromKey(RegistryKey targetKey)
        {
            String password = null;
            String protectedPassword = targetKey.GetValue("RemoteData") as String;
            if (!String.IsNullOrEmpty(protectedPassword))
            {
                try
                {
                    password = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(protectedPassword), null, DataProtectionScope.CurrentUser));
                }
                catch (Exception ex) when (ex is CryptographicException || ex is FormatException)
                {
                    password = null;
                }
            }
            return new FtpTarget(targetKey.GetValue("Name") as String, (ServerType) (Int32) targetKey.GetValue("ServerType", 0),
                targetKey.GetValue("Host") as String, (Int32) targetKey.GetValue("Port", 0), targetKey.GetValue("Folder") as String,
                targetKey.GetValue("UserName") as String, password);
        }
    }
}
