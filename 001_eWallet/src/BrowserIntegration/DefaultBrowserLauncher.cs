/*
 * Opens a stored web address in the user's default browser with one login field to fill.
 * OpenInDefaultBrowser asks GetUserDefaultBrowser for the ProgID of the default http handler. For
 * Firefox, it finds the executable through GetProgIDCommandPath and opens a local autopass.html
 * page, passing key and field parameters from a single shared UrlParameterBuilder. Any other
 * browser, or a Firefox whose path cannot be found, is handled by
 * AutoPassInternetExplorer.OpenUrl.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Microsoft.Win32;

using eWallet;
using CalterioDotNetLibrary;

namespace BrowserIntegration
{
	internal class DefaultBrowserLauncher
	{
	    /// <summary>
	    /// Builds the encoded parameters passed to the autofill page
	    /// </summary>
		private static UrlParameterBuilder urlParameterBuilder;

	    /// <summary>
	    /// Open a URL in the user's default browser.  If it's Firefox, use our custom
	    /// HTML popunder that fills the field in the new browser window;
	    /// otherwise use Internet Explorer.
	    /// </summary>
	    /// <param name="url">The URL to open</param>
	    /// <param name="fieldName">The name of the field to fill in</param>
	    /// <param name="fieldValue">The value stored in the wallet</param>
	    [MethodImpl(MethodImplOptions.NoInlining)]
		public static void OpenInDefaultBrowser(string url, string fieldName, string fieldValue)
		{
			// Compared exactly and case-sensitively with "FirefoxURL", which is also the value the
			// registry fallback returns for FIREFOX.EXE.
			string browserProgId = GetUserDefaultBrowser();
			if(browserProgId == "FirefoxURL")
			{
				string browserPath = browserProgId == "FirefoxURL" ? GetUserDefaultFirefox() : GetUserDefaultChrome();
				// A null or empty path means the registry key was missing, so control drops
				// through to the Internet Explorer call.
				if(!string.IsNullOrEmpty(browserPath))
				{
					OpenUsingAutofillHtml(browserPath, url, fieldName, fieldValue);
					return;
				}
				// else, fall back to using IE
			}
			AutoPassInternetExplorer.OpenUrl(url, fieldName, fieldValue);
		}

	    /// <summary>
	    /// Open a URL using the local autofill HTML page in the given browser.
	    /// </summary>
	    /// <param name="browserPath">Actual path to browser EXE</param>
	    /// <param name="url">The URL to open</param>
	    /// <param name="fieldName">The name of the field to fill in</param>
	    /// <param name="fieldValue">The value stored in the wallet</param>
	    [MethodImpl(MethodImplOptions.NoInlining)]
		private static void OpenUsingAutofillHtml(string browserPath, string url, string fieldName, string fieldValue)
		{
			string htmlPopunderName = "file:///" + Path.Combine(
				Path.GetDirectoryName(
					Process.GetCurrentProcess().MainModule.FileName), "autopass.html")
				.Replace( '\\', '/' );
			// Only create the builder once
			if (urlParameterBuilder == null)
				urlParameterBuilder = new UrlParameterBuilder();

			// The whole URL is wrapped in double quotes so that it stays one argument even when
			// the path contains spaces. Parameter a carries CreateKeyParameter, and b carries the
			// EncryptFields result for the address, field name and value.
			string parameters = string.Format( "\"{0}?a={1}&b={2}\"", htmlPopunderName, 
				urlParameterBuilder.CreateKeyParameter(), urlParameterBuilder.EncryptFields(url, fieldName, fieldValue) );
			Process.Start(browserPath, parameters);
		}
		
	    /// <summary>
	    /// Try to get the user's default firefox (if there is one)
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetUserDefaultFirefox()
		{
			// Returns null when Firefox has no StartMenuInternet entry.
			return GetProgIDCommandPath("FIREFOX.EXE");
		}

	    /// <summary>
	    /// Try to get the user's default Chrome (if there is one)
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetUserDefaultChrome()
		{
			return GetProgIDCommandPath("Google Chrome");
		}

	    /// <summary>
	    /// Tries to get the actual path, that can be used in Process.Start to launch a 
	    /// browser directly
	    /// </summary>
	    /// <param name="browserProgId">Browser ProgID</param>
	    /// <returns>The path</returns>
	    [MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetProgIDCommandPath( string browserProgId )
		{
			// Declared outside the try so that the finally block can close the key on every exit
			// path, including the early null return.
			RegistryKey userBrowserKey = null;
			string commandPath;

			try
			{
				// Try Common Key for this browser
				userBrowserKey = Registry.LocalMachine.OpenSubKey( 
					$"SOFTWARE\\Clients\\StartMenuInternet\\{browserProgId}\\shell\\open\\command" );
				// With no open command registered, this returns null, and the caller falls back to
				// Internet Explorer.
				if( userBrowserKey == null )
					return null;

				// The default value is lower-cased and stripped of quotes. If it does not end in
				// exe, it is cut just after the last ".exe" to drop the arguments:
				// "C:\Apps\firefox.exe" -osint becomes c:\apps\firefox.exe -osint, then
				// c:\apps\firefox.exe.
				commandPath = userBrowserKey.GetValue( null ).ToString().ToLower().Replace( "\"", "" );
				if( !commandPath.EndsWith( "exe", StringComparison.OrdinalIgnoreCase ) )
					commandPath = commandPath.Substring( 0, commandPath.LastIndexOf( ".exe", StringComparison.OrdinalIgnoreCase ) + 4 );
			}
			finally
			{
				if( userBrowserKey != null )
					userBrowserKey.Close();
			}

			return commandPath;
		}

	    /// <summary>
	    /// Get the User's default browser ProgID, or a special string if it's not a currently-supported browser
	    /// </summary>
	    /// <returns>ProgID</returns>
	    [MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetUserDefaultBrowser()
		{
			// First try the modern Win7/8 way of doing things...
			try
			{
				// Asks Windows through COM for the effective http default and returns its ID
				// unchanged. Only a COMException leads to the registry lookup below; other
				// exceptions propagate to the caller.
				IApplicationAssociationRegistration applicationAssociationRegistration = ( IApplicationAssociationRegistration )new ApplicationAssociationRegistration();

				applicationAssociationRegistration.QueryCurrentDefault( "http",
					ASSOCIATIONTYPE.AT_URLPROTOCOL,
					ASSOCIATIONLEVEL.AL_EFFECTIVE, out string associationId );
				return associationId;
			}
			catch( COMException )
			{
				RegistryKey userBrowserKey = null;

				try
				{
					// The current user's key is tried first, and the machine-wide key is used when
					// the user's key is missing or has no default value.
					userBrowserKey = Registry.CurrentUser.OpenSubKey( @"Software\Clients\StartMenuInternet", false );
					if( userBrowserKey == null || userBrowserKey.GetValue( null ) == null )
					{
						if( userBrowserKey != null )
							userBrowserKey.Close();
						userBrowserKey = Registry.LocalMachine.OpenSubKey( @"Software\Clients\StartMenuInternet", false );
					}
					if( userBrowserKey == null || userBrowserKey.GetValue( null ) == null )
						return "other";

					// Executable names are mapped to the same IDs the COM path returns, so the
					// caller needs only one comparison. Anything unrecognised becomes "other",
					// which the caller sends to Internet Explorer.
					if( string.Equals( userBrowserKey.GetValue( null ).ToString(), "FIREFOX.EXE", StringComparison.OrdinalIgnoreCase ) )
						return "FirefoxURL";
					else if( string.Equals( userBrowserKey.GetValue( null ).ToString(), "IEXPLORE.EXE", StringComparison.OrdinalIgnoreCase ) )
						return "IE.HTTP";
					else if( string.Equals( userBrowserKey.GetValue( null ).ToString(), "Google Chrome", StringComparison.OrdinalIgnoreCase ) )
						return "ChromeHTML";
					return "other";
				}
				finally
				{
					if( userBrowserKey != null )
						userBrowserKey.Close();
				}
			}
		}
	}
}
