/*
 * Returns the support ID stored in application settings, creating and saving one when none is
 * stored yet. A new ID is twelve random digits formatted as four groups of three. GetSupportId
 * only reads the stored value, which may be null or empty.
 */
using System;

namespace eWallet.Support
{
	internal class SupportIdGenerator
	{
		public static string GetOrCreateSupportId()
		{
			string result = ReadSupportId();
			if (string.IsNullOrEmpty(result))
			{
				Random random = new Random();
				string supportId = "";
				foreach (int item in System.Linq.Enumerable.Range(0, 12))
				{
					supportId += random.Next(0, 10).ToString();
				}
				// long.Parse drops leading zeros, but the pattern pads them back, so
				// "000123456789" becomes "000-123-456-789".
				supportId = $"{long.Parse(supportId):000-000-000-000}";
				SaveSupportId(supportId);
				return supportId;
			}
			return result;
		}

		public static string GetSupportId()
		{
			return ReadSupportId();
		}

		private static string ReadSupportId()
		{
			return Properties.Settings.Default.SupportID;
		}

		private static void SaveSupportId(string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				Properties.Settings.Default.SupportID = value;
				Persistence.PersistenceExtensions.SaveSettingsSafely(Properties.Settings.Default);
			}
		}
	}
}
