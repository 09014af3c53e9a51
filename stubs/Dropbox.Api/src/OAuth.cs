/*
 * Stand-in for the OAuth 2 part of the Dropbox .NET SDK (Dropbox.Api): the PKCE code flow against the
 * local-folder service (see LocalStore.cs). There is no web page to sign in on: the user is "given" a code by
 * a file placed in <root>/<account>/codes/, and exchanging the code uses it up and gives a new token of that account.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Dropbox.Api.Auth;

namespace Dropbox.Api
{
    /// <summary>
    /// What the authorize page answers with.
    /// </summary>
    public enum OAuthResponseType
    {
        Code
    }

    /// <summary>
    /// The outcome of a sign-in: the tokens and the user id.
    /// </summary>
    public sealed class OAuth2Response
    {
        public string AccessToken { get; internal set; }
        public string RefreshToken { get; internal set; }
        public string Uid { get; internal set; }
        public string State { get; internal set; }
    }

    /// <summary>
    /// Reads the outcome of the token flow.
    /// </summary>
    public static class DropboxOAuth2Helper
    {
        /// <summary>
        /// Reads the access token, user id and state from the fragment of the URI the token flow redirected to.
        /// </summary>
        /// <exception cref="ArgumentException">The fragment holds no access token.</exception>
        public static OAuth2Response ParseTokenFragment(Uri redirectedUri)
        {
            Dictionary<string, string> values = OAuthQuery.Parse(redirectedUri.Fragment);
            if (!values.ContainsKey("access_token"))
                throw new ArgumentException("The redirected URI holds no access token", "redirectedUri");

            return new OAuth2Response
            {
                AccessToken = values["access_token"],
                Uid = OAuthQuery.Get(values, "uid"),
                State = OAuthQuery.Get(values, "state")
            };
        }
    }

    /// <summary>
    /// The PKCE code flow: the authorize URI, then the exchange of the code for a token.
    /// </summary>
    public class PKCEOAuthFlow
    {
        /// <summary>
        /// The URI of the stand-in's authorize page: its root folder, with the request in the query.
        /// </summary>
        public Uri GetAuthorizeUri(OAuthResponseType oauthResponseType, string clientId, string redirectUri = null, string state = null)
        {
            string query = "response_type=code&token_access_type=offline&client_id=" + Uri.EscapeDataString(clientId);
            if (redirectUri != null)
                query += "&redirect_uri=" + Uri.EscapeDataString(redirectUri);
            if (state != null)
                query += "&state=" + Uri.EscapeDataString(state);
            return new UriBuilder(new Uri(Path.GetFullPath(LocalStore.Root))) { Query = query }.Uri;
        }

        /// <summary>
        /// Exchanges a code the user pasted for a token.
        /// </summary>
        public Task<OAuth2Response> ProcessCodeFlowAsync(string code, string appKey, string redirectUri = null)
        {
            return LocalStore.Call(() => LocalStore.RedeemCode(code, appKey));
        }

        /// <summary>
        /// Exchanges the code in the URI the authorize page redirected to for a token, after checking
        /// that the URI is the expected redirect and carries the state of the request.
        /// </summary>
        public Task<OAuth2Response> ProcessCodeFlowAsync(Uri responseUri, string appKey, string redirectUri = null, string state = null)
        {
            return LocalStore.Call(() =>
            {
                if (redirectUri != null && !responseUri.ToString().StartsWith(redirectUri, StringComparison.OrdinalIgnoreCase))
                    throw new ArgumentException("The response URI is not the redirect URI", "responseUri");

                Dictionary<string, string> values = OAuthQuery.Parse(responseUri.Query);
                if (values.ContainsKey("error"))
                    throw new AuthException(values["error"]);
                if (state != null && OAuthQuery.Get(values, "state") != state)
                    throw new ArgumentException("The state in the response URI does not match the request", "responseUri");
                if (!values.ContainsKey("code"))
                    throw new ArgumentException("The response URI holds no code", "responseUri");

                return LocalStore.RedeemCode(values["code"], appKey);
            });
        }
    }

    /// <summary>
    /// Reads the name=value pairs of a URI's query or fragment.
    /// </summary>
    internal static class OAuthQuery
    {
        internal static Dictionary<string, string> Parse(string part)
        {
            var values = new Dictionary<string, string>();
            foreach (string pair in part.TrimStart('?', '#').Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    values[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            return values;
        }

        internal static string Get(Dictionary<string, string> values, string name) => values.TryGetValue(name, out string value) ? value : null;
    }
}
