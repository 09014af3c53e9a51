/*
 * Ways the program lets the user log in to Dropbox. Dropbox2AuthorizePrompt: the user opens the
 * authorize address in a browser and pastes the code Dropbox shows. Dropbox2LoginPrompt: the
 * program shows the authorize address and hands back the address Dropbox redirected to. A prompt
 * returns null when the user cancels.
 */
using System;

namespace SyncDotNet
{
    public class Dropbox2AuthorizePrompt
    {
        public Dropbox2AuthorizePrompt(Func<String, String> getAuthorizationCode)
        {
            this.GetAuthorizationCode = getAuthorizationCode;
        }

        /// <summary>
        /// Takes the authorize address; returns the code the user pasted, or null.
        /// </summary>
        internal Func<String, String> GetAuthorizationCode { get; private set; }
    }

    public class Dropbox2LoginPrompt
    {
        public Dropbox2LoginPrompt(Func<String, String, String> getRedirectUri)
        {
            this.GetRedirectUri = getRedirectUri;
        }

        /// <summary>
        /// Takes the authorize address and the redirect address it leads to; returns the full
        /// address Dropbox redirected to, or null.
        /// </summary>
        internal Func<String, String, String> GetRedirectUri { get; private set; }
    }
}
