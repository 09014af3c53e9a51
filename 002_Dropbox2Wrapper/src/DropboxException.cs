using System;
using System.Linq;
using System.Net;

namespace Dropbox2Wrapper
{
    public class DropboxException: Exception
    {
        public HttpStatusCode StatusCode { get; set; }

        public DropboxException(): base() { }
        public DropboxException(string message): base(message) { }

        public DropboxException(HttpStatusCode statusCode) =>  StatusCode = statusCode;        
    }

    public class DropboxUnauthorizedException : DropboxException
    {
        /// <summary>
        /// Exception resulting from Unauthorized Response from Dropbox (meaning invalid token)
        /// </summary>
        public DropboxUnauthorizedException():base(HttpStatusCode.Unauthorized)
        {
        }
    }

    public class DropboxFileNotFoundException : DropboxException
    {
        /// <summary>
        /// Exception resulting from NotFound Response from Dropbox
        /// </summary>
        public DropboxFileNotFoundException():base(HttpStatusCode.NotFound)            
        {
        }
    }

    public class DropboxCloudFileNewerException : DropboxException
    {
        /// <summary>
        /// Exception resulting from attempt to upload file
        /// when the cloud file has a newer revision value
        /// </summary>
        public DropboxCloudFileNewerException() : base("The cloud file is newer than the uploaded file")
        {
        }
    }
}
