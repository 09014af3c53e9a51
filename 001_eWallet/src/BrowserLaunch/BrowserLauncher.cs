/*
 * Opens a URL, with a title and source, in a browser. Open reads the effective http handler
 * ProgId, optionally replaces it from DebugFlags.OverrideAutoPass, and then chooses a route. The
 * IE token goes to AutoPassInternetExplorer, microsoft-edge goes to a protocol launch, and
 * anything else goes either to the shell's default handler or, under an override, to an executable
 * path resolved from the StartMenuInternet registry keys. Each server-backed route lazily creates
 * one shared AutoPassServer, stores the details in its SessionStore, and launches the server's
 * autopass page with the port as a and the hex session id as b.
 */
using AutoPassServing;
using DevComponents.DotNetBar;
using Diagnostics;
using eWallet;
using eWallet.Properties;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace BrowserLaunch
{
	internal class BrowserLauncher
	{
		private struct ProtocolNames
		{
			internal const string FirefoxProtocol = "FirefoxURL";

			internal const string ChromeProtocol = "ChromeHTML";

			internal const string SafariProtocol = "SafariURL";

			internal const string IeProtocol = "IE";

			internal const string EdgeProtocol = "microsoft-edge";

		}
		private struct ExecutableNames
		{
			internal const string FirefoxExe = "firefox.exe";

			internal const string ChromeExe = "chrome.exe";

			internal const string SafariExe = "safari.exe";

		}
		/// <summary>
		/// Created on first use by any launch method and then shared, so every session lands in the
		/// same store and on the same port.
		/// </summary>
		private static AutoPassServer server;

		public static void Open(string url, string title, string source)
		{
			string str = GetDefaultBrowser();
			bool flag = false;
			// Any nonzero override also sets the flag, forcing the executable-path route below
			// even when ApplyOverride leaves the ProgId unchanged.
			if (DebugFlags.OverrideAutoPass != 0)
			{
				str = ApplyOverride(str);
				flag = true;
			}
			if (str == "IE")
			{
				AutoPassInternetExplorer.OpenUrl(url, title, source);
				return;
			}
			if (str == "microsoft-edge")
			{
				LaunchProtocol("microsoft-edge", url, title, source);
				return;
			}
			if (!flag)
			{
				LaunchDefaultBrowser(url, title, source);
				return;
			}
			// A null or empty path means no registry command was found for that browser.
			string browserPath = GetBrowserPath(str);
			if (string.IsNullOrEmpty(browserPath))
			{
				MessageBoxEx.Show(string.Format(Resources.BrowserMissingPath, str), Resources.BrowserLaunchErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			LaunchBrowser(browserPath, url, title, source);
		}
		private static string GetBrowserPath(string browser)
		{
			// The Firefox key name varies between installs, so it is looked up among the
			// registered clients.
			if (browser.StartsWith("FirefoxURL") || browser.Contains("firefox.exe"))
			{
				string progId = GetFirefoxKeyName();
				return GetBrowserCommandPath(progId);
			}
			// Handles a value that is already a command line, e.g. "\"C:\\x\\chrome.exe\" --flag"
			// gives C:\x\chrome.exe, dropping the leading quote and everything after the
			// executable name.
			if (browser.Contains("chrome.exe"))
			{
				string browserpath = browser;
				browserpath = browserpath.Trim();
				if (browserpath.StartsWith("\""))
				{
					browserpath = browserpath.TrimStart('"');
				}
				int index = browserpath.IndexOf("chrome.exe") + "chrome.exe".Length;
				browserpath = browserpath.Substring(0, index);
				return browserpath;
			}
			// The exact match must come before the prefix check so that a suffixed ProgId such as
			// "ChromeHTML.ABC" maps to the client key "Google Chrome.ABC".
			if (browser.Equals("ChromeHTML"))
			{
				return GetBrowserCommandPath("Google Chrome");
			}
			if (browser.StartsWith("ChromeHTML"))
			{
				string extention = browser.Substring("ChromeHTML".Length);
				return GetBrowserCommandPath("Google Chrome" + extention);
			}
			if (browser.Equals("SafariURL") || browser.Contains("safari.exe"))
			{
				return GetBrowserCommandPath("Safari.exe");
			}
			return null;
		}
		private static string ApplyOverride(string browser)
		{
			// Values 1 to 4 select a fixed ProgId; any other value returns the detected one
			// unchanged.
			switch (DebugFlags.OverrideAutoPass)
			{
				case 1:
					browser = "IE";
					break;
				case 2:
					browser = "FirefoxURL";
					break;
				case 3:
					browser = "ChromeHTML";
					break;
				case 4:
					browser = "microsoft-edge";
					break;
			}
			return browser;
		}
		private static void LaunchBrowser(string browserPath, string url, string title, string source)
		{
			if (server == null)
			{
				server = new AutoPassServer();
			}
			string str = string.Format("\"{0}?a={1}&b={2:x}\"", server.GetAutoPassUrl(), server.GetPort(), server.Sessions.AddSession(url, title, source));
			try
			{
				Process.Start(browserPath, str);
			}
			catch (Win32Exception exception)
			{
				MessageBoxEx.Show(string.Format(Resources.BrowserLaunchError, exception.Message, browserPath), Resources.BrowserLaunchErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		private static void LaunchDefaultBrowser(string url, string title, string source)
		{
			if (server == null)
			{
				server = new AutoPassServer();
			}
			string str = string.Format("\"{0}?a={1}&b={2:x}\"", server.GetAutoPassUrl(), server.GetPort(), server.Sessions.AddSession(url, title, source));
			try
			{
				// Only the URL is given, so the shell opens it with whatever handles http.
				Process.Start(str);
			}
			catch (Win32Exception exception)
			{
				MessageBoxEx.Show(string.Format(Resources.BrowserDefaultLaunchError, exception.Message), Resources.BrowserLaunchErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		private static void LaunchProtocol(string protocol, string url, string title, string source)
		{
			if (server == null)
			{
				server = new AutoPassServer();
			}
			// Left unquoted because it is appended to the protocol scheme to form a single URI.
			string argument = string.Format("{0}?a={1}&b={2:x}", server.GetAutoPassUrl(), server.GetPort(), server.Sessions.AddSession(url, title, source));
			try
			{
				Process.Start(protocol + ":" + argument);
			}
			catch (Win32Exception exception)
			{
				MessageBoxEx.Show(string.Format(Resources.BrowserLaunchError, exception.Message, ""), Resources.BrowserLaunchErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		private static string GetFirefoxKeyName()
		{
			RegistryKey registryKey = null;
			try
			{
				// The first subkey starting with "Firefox" wins; FIREFOX.EXE is the fallback name.
				registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Clients\\StartMenuInternet\\");
				string[] subKeyNames = registryKey.GetSubKeyNames();
				for (int i = 0; i < subKeyNames.Length; i++)
				{
					string str = subKeyNames[i];
					if (str.StartsWith("Firefox"))
					{
						return str;
					}
				}
			}
			finally
			{
				if (registryKey != null)
				{
					registryKey.Close();
				}
			}
			return "FIREFOX.EXE";
		}
		private static string GetBrowserCommandPath(string clientName)
		{
			RegistryKey registryKey = null;
			string result;
			try
			{
				registryKey = Registry.LocalMachine.OpenSubKey(string.Format("SOFTWARE\\Clients\\StartMenuInternet\\{0}\\shell\\open\\command", clientName), false);
				if (registryKey == null)
				{
					return null;
				}
				// The default value is lowercased and unquoted, e.g. "\"C:\\P\\firefox.exe\" -url
				// \"%1\"" becomes "c:\\p\\firefox.exe -url %1", and then the next step cuts it
				// after ".exe".
				string command = registryKey.GetValue(null).ToString().ToLower().Replace("\"", "");
				if (!command.EndsWith("exe", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(command))
				{
					command = command.Substring(0, command.LastIndexOf(".exe", StringComparison.OrdinalIgnoreCase) + 4);
				}
				result = command;
			}
			finally
			{
				if (registryKey != null)
				{
					registryKey.Close();
				}
			}
			return result;
		}
		private static string GetDefaultBrowser()
		{
			// Queries the effective http URL protocol handler through the shell's COM association
			// interface.
			IApplicationAssociationRegistration applicationAssociationRegistration = (new ApplicationAssociationRegistration()) as IApplicationAssociationRegistration;
			string progId;
			applicationAssociationRegistration.QueryCurrentDefault("http", ASSOCIATIONTYPE.AT_URLPROTOCOL, ASSOCIATIONLEVEL.AL_EFFECTIVE, out progId);
			if (!string.IsNullOrEmpty(progId))
			{
				// Both the IE ProgId and any command naming iexplore.exe are reduced to the IE
				// token that Open checks for.
				if (progId == "IE.HTTP" || progId.Contains("iexplore.exe"))
				{
					progId = "IE";
				}
				else if (progId == "AppXq0fevzme2pys62n3e0fbqa7peapykr8v")
				{
					// This packaged-app ProgId is mapped to the microsoft-edge protocol token.
					progId = "microsoft-edge";
				}
			}
			// May be null or empty; Open then falls back to the shell default launch unless an
			// override applies.
			return progId;
		}
	}
}
