/*
 * Stand-in for the exceptions of the Dropbox .NET SDK (Dropbox.Api): the errors the local-folder service
 * (see LocalStore.cs) reports, in the shapes the SDK gives them.
 */
using System;

namespace Dropbox.Api
{
    /// <summary>
    /// Base of the errors reported by the service.
    /// </summary>
    public class DropboxException : Exception
    {
        internal DropboxException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// An error the service reports only by its HTTP status.
    /// </summary>
    public class HttpException : DropboxException
    {
        internal HttpException(int statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        /// <summary>
        /// The HTTP status code.
        /// </summary>
        public int StatusCode { get; }
    }

    /// <summary>
    /// An error the service describes by a value of <typeparamref name="TError"/>.
    /// </summary>
    public class StructuredException<TError> : DropboxException
    {
        internal StructuredException(string errorSummary, TError errorResponse) : base(errorSummary)
        {
            ErrorResponse = errorResponse;
        }

        /// <summary>
        /// What went wrong.
        /// </summary>
        public TError ErrorResponse { get; }
    }

    /// <summary>
    /// An error of a route, described by a value of <typeparamref name="TError"/>.
    /// </summary>
    public class ApiException<TError> : StructuredException<TError>
    {
        internal ApiException(string errorSummary, TError errorResponse) : base(errorSummary, errorResponse)
        {
        }
    }
}

namespace Dropbox.Api.Auth
{
    /// <summary>
    /// Why a token or a code was refused.
    /// </summary>
    public class AuthError
    {
    }

    /// <summary>
    /// A token or an authorization code was refused.
    /// </summary>
    public class AuthException : ApiException<AuthError>
    {
        internal AuthException(string errorSummary) : base(errorSummary, new AuthError())
        {
        }
    }
}

namespace Dropbox.Api.Team
{
    /// <summary>
    /// Keeps the namespace of the SDK's team routes, which 002 names in a using directive and does not use.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
