/*
 * Checks what the user typed into a web-address field before it is saved. An address without a
 * scheme gets "http://" in front, as when it is opened; what is left must be an absolute web or
 * FTP address with a host and no spaces. An empty field is allowed.
 */
using System;

namespace eWallet
{
    internal static class BrowserLaunchService
    {
        /// <summary>
        /// True when url is not empty and cannot be opened as a web address.
        /// </summary>
        public static bool IsInvalidUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return false;
            }

            string text = url.Trim();
            if (text.IndexOfAny(new[] { ' ', '\t', '\r', '\n' }) >= 0)
            {
                return true;
            }

            if (!text.Contains("://"))
            {
                text = "http://" + text;
            }

            Uri uri;
            if (!Uri.TryCreate(text, UriKind.Absolute, out uri))
            {
                return true;
            }

            bool webScheme = uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeFtp;
            return !webScheme || string.IsNullOrEmpty(uri.Host);
        }
    }
}
