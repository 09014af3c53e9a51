/*
 * Stand-in for the errors of the Google Drive and OneDrive services: an unknown token or code, a missing
 * file, and an upload based on a stale revision.
 */
using System;

namespace CloudStore
{
    public class CloudStoreException : Exception
    {
        public CloudStoreException(string message) : base(message)
        {
        }
    }

    public class CloudStoreUnauthorizedException : CloudStoreException
    {
        public CloudStoreUnauthorizedException(string message) : base(message)
        {
        }
    }

    public class CloudStoreNotFoundException : CloudStoreException
    {
        public CloudStoreNotFoundException(string message) : base(message)
        {
        }
    }

    public class CloudStoreConflictException : CloudStoreException
    {
        public CloudStoreConflictException(string message) : base(message)
        {
        }
    }
}
