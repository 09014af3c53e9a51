/*
 * Shows a login page in an embedded browser. On load it navigates to the first constructor
 * argument. Every navigation, whether real or handed in through TakeRedirect, is tested against
 * the second argument as a prefix. The first address that matches stores itself in RedirectUrl,
 * sets LoginResult from the not_approved query value and closes the dialog with OK.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace eWallet
{
    public partial class DropboxLoginForm: Office2007Form
    {
        private String autorizeUrl;
        private String redirectUrl;
        private DropboxLoginResult loginResult = DropboxLoginResult.Cancel;
        private String redirectUrlPattern;
		
        public DropboxLoginForm(String e, String p)
        {
            autorizeUrl = String.Empty;
            redirectUrlPattern = String.Empty;
            InitializeComponent();
            autorizeUrl = e;
            redirectUrlPattern = p;
        }
        /// <summary>
        /// Stays Cancel if the window is closed before any redirect, since nothing else
        /// assigns it.
        /// </summary>
        public DropboxLoginResult LoginResult => loginResult;

        public String RedirectUrl {
            get {
                return redirectUrl;
            }
            private set {
                redirectUrl = value;
            }
        }

        private void Form1Load(object sender, EventArgs e)
        {
            // If the address is null or empty, nothing is loaded and the browser stays blank until
            // the window is closed.
            if(!String.IsNullOrEmpty(autorizeUrl))
                this.webBrowser.Navigate(autorizeUrl);
        }
        /// <summary>
        /// Takes the address the system browser was sent to, handed over by a later start of the
        /// program, as if this browser had gone there.
        /// </summary>
        public void TakeRedirect(String url)
        {
            // new Uri throws UriFormatException for a malformed address, and an address that does
            // not start with the pattern leaves the form open and unchanged.
            WebBrowserNavigated(this, new WebBrowserNavigatedEventArgs(new Uri(url)));
        }

        private void WebBrowserNavigated(object sender, WebBrowserNavigatedEventArgs e)
        {

            if(e.Url.AbsoluteUri.StartsWith(redirectUrlPattern))
            {
                NameValueCollection queryString = adckI24txUmtqKAYl4h.Fv9FV245wGEhUww0VC6.iX9NJiJmap(e.Url.Query);
                    
                String notApprovedFlag = queryString.Get("not_approved");
                // The check is ordinal and case-sensitive: not_approved=true gives Deny, while
                // not_approved=True, not_approved=1 or no such key all give Success.
                if(!String.IsNullOrEmpty(notApprovedFlag) && notApprovedFlag.Equals("true"))
                    loginResult = DropboxLoginResult.Deny;
                else
                    loginResult = DropboxLoginResult.Success;
                
                RedirectUrl = e.Url.ToString();
                
                // Setting DialogResult lets a ShowDialog caller receive OK, rather than the Cancel
                // a plain close reports.
                this.DialogResult = DialogResult.OK;
                    
                this.Close();
            }

         }

    }
    public enum DropboxLoginResult: int {
        Success = 0, 
        Cancel = 1, 
        Deny = 2, 
        UnknownError = 3
    }
}
