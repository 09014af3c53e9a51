/*
 * Reads the program's own values from the registry key Software\Calterio Software\eWallet: the
 * current user's key first, then the machine-wide key that an installer writes. A value that is
 * missing, unreadable or of the wrong kind reads as 0 or as an empty string.
 */
using System;
using System.Globalization;
using System.Security;
using Microsoft.Win32;

namespace RegistryData
{
	internal static class RegistryStore
	{
		/// <summary>
		/// The program's key, below HKEY_CURRENT_USER and HKEY_LOCAL_MACHINE.
		/// </summary>
		internal const string ProgramKeyPath = @"Software\Calterio Software\eWallet";

		/// <summary>
		/// The string values read through GetSetting; each is stored under its own name.
		/// </summary>
		public enum RegistryValueName
		{
			InstallPath
		}

		/// <summary>
		/// A DWORD value, or a string holding a whole number; 0 when missing.
		/// </summary>
		public static int GetIntSetting(string valueName)
		{
			object value = ReadValue(valueName);

			if (value is int)
			{
				return (int)value;
			}

			int result;
			if (value is string && int.TryParse((string)value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
			{
				return result;
			}

			return 0;
		}

		/// <summary>
		/// A string value; empty when missing.
		/// </summary>
		public static string GetSetting(RegistryValueName valueName)
		{
			return ReadValue(valueName.ToString()) as string ?? string.Empty;
		}

		private static object ReadValue(string valueName)
		{
			foreach (RegistryKey root in new RegistryKey[] { Registry.CurrentUser, Registry.LocalMachine })
			{
				try
				{
					using (RegistryKey key = root.OpenSubKey(ProgramKeyPath))
					{
						object value = key == null ? null : key.GetValue(valueName);
						if (value != null)
						{
							return value;
						}
					}
				}
				catch (Exception x) when (x is SecurityException || x is UnauthorizedAccessException || x is System.IO.IOException)
				{
					// An unreadable key counts as missing.
				}
			}

			return null;
		}
	}
}
