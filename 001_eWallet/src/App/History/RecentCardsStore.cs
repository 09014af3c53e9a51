/*
 * The list of recently viewed cards, newest first, across all wallets. Each entry is
 * "<wallet path>:<card id>"; readers split it at the last colon, so paths with a drive letter are
 * fine. The list is kept as a multi-string value beside the program's other registry values and
 * holds at most MaxRecentCards entries.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using Microsoft.Win32;
using RegistryData;

namespace App.History
{
	public static class RecentCardsStore
	{
		#region Fields

		/// <summary>
		/// The oldest entries drop off beyond this count.
		/// </summary>
		private const int MaxRecentCards = 20;

		private const string ValueName = "RecentCards";

		private static readonly object sync = new object();

		#endregion

		#region Public Methods

		/// <summary>
		/// A copy of the list, newest first; empty when nothing was viewed yet.
		/// </summary>
		public static StringCollection GetRecentCards()
		{
			lock (sync)
			{
				return Read();
			}
		}

		/// <summary>
		/// Puts the card at the front, moving it there if it was listed already.
		/// </summary>
		public static void AddRecentCard(string walletPath, long cardId)
		{
			if (string.IsNullOrEmpty(walletPath))
			{
				return;
			}

			lock (sync)
			{
				StringCollection cards = Read();
				RemoveEntry(cards, walletPath, cardId);
				cards.Insert(0, Entry(walletPath, cardId));

				while (cards.Count > MaxRecentCards)
				{
					cards.RemoveAt(cards.Count - 1);
				}

				Write(cards);
			}
		}

		/// <summary>
		/// Drops the card from the list; an unlisted card changes nothing.
		/// </summary>
		public static void RemoveRecentCard(string walletPath, long cardId)
		{
			if (string.IsNullOrEmpty(walletPath))
			{
				return;
			}

			lock (sync)
			{
				StringCollection cards = Read();
				if (RemoveEntry(cards, walletPath, cardId))
				{
					Write(cards);
				}
			}
		}

		#endregion

		#region Private Methods

		private static string Entry(string walletPath, long cardId)
		{
			return walletPath + ":" + cardId.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Paths compare without regard to case, as the readers of the list do.
		/// </summary>
		private static bool RemoveEntry(StringCollection cards, string walletPath, long cardId)
		{
			string entry = Entry(walletPath, cardId);
			bool removed = false;

			for (int i = cards.Count - 1; i >= 0; i--)
			{
				if (string.Equals(cards[i], entry, StringComparison.OrdinalIgnoreCase))
				{
					cards.RemoveAt(i);
					removed = true;
				}
			}

			return removed;
		}

		private static StringCollection Read()
		{
			StringCollection cards = new StringCollection();

			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryStore.ProgramKeyPath))
			{
				string[] values = key == null ? null : key.GetValue(ValueName) as string[];
				if (values != null)
				{
					foreach (string value in values)
					{
						if (!string.IsNullOrEmpty(value))
						{
							cards.Add(value);
						}
					}
				}
			}

			return cards;
		}

		private static void Write(StringCollection cards)
		{
			string[] values = new string[cards.Count];
			cards.CopyTo(values, 0);

			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryStore.ProgramKeyPath))
			{
				key.SetValue(ValueName, values, RegistryValueKind.MultiString);
			}
		}

		#endregion
	}
}
