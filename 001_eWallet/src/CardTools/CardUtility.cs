/*
 * Static wallet tools run from the UI. They bulk-change the HiddenFields setting of cards, find
 * duplicate cards within each category, check every card for errors, collect card ids under a
 * category subtree and rank password values by how often they occur. FindDuplicateCards and
 * ValidateWalletCards first store the caller's list in a static field, then call private walkers
 * that append their results to it. Two runs at once would write into the same field. The bulk
 * update asks the user to confirm a backup first, and it rolls the wallet back if any step throws.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DBWalletDotNet;
using DevComponents.DotNetBar;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Linq;
namespace CardTools
{
	internal class CardUtility
	{
		/// <summary>
		/// Shortcut cards are never changed. With applyToAll, every other card gets toValue
		/// whatever its current value; otherwise only cards whose value equals fromValue are
		/// changed.
		/// </summary>
		public static void BulkUpdateHiddenFields(Wallet wallet, ShowHide fromValue, ShowHide toValue, bool applyToAll = false)
		{
			if (!ConfirmBackupWarning())
			{
				return;
			}
			int num = 0;
			try
			{
				foreach (long num2 in wallet.Cards.AllCards)
				{
					Card card = new Card(wallet, num2);
					if (!card.IsShortcut && (applyToAll || card.HiddenFields == fromValue))
					{
						card.HiddenFields = toValue;
						wallet.Cards.Update(card);
						num++;
					}
				}
				// Commit runs only when at least one card was updated, so a run that matches
				// nothing writes nothing.
				if (num > 0)
				{
					wallet.Commit();
				}
				// The total includes shortcuts, so a message such as "Updated 3 of 10" can count
				// cards that were never eligible.
				MessageBoxEx.Show(string.Format("Updated {0} of {1} cards in wallet.", num, wallet.Cards.AllCards.Count), "Card Properties", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			catch (Exception ex)
			{
				MessageBoxEx.Show(ex.Message, "Unable to update cards", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				// Rollback runs after the error message, so updates staged before the failing card
				// are discarded too.
				wallet.Rollback();
			}
		}

		/// <summary>
		/// Each match is appended as a one-entry dictionary that maps the duplicate's id to the
		/// card it matched. The list is not cleared, so results add to whatever it already holds.
		/// </summary>
		public static void FindDuplicateCards(Wallet wallet, List<Dictionary<long, long>> duplicates)
		{
			CardUtility.duplicateCards = duplicates;
			// Scanning starts with the children of category 0, so cards filed directly under
			// category 0 are not compared.
			CardUtility.FindDuplicatesInCategoryTree(wallet, 0L);
		}

		public static void ValidateWalletCards(Wallet wallet, List<Dictionary<long, string>> errors)
		{
			CardUtility.invalidCards = errors;
			CardUtility.ValidateAllCards(wallet);
		}

		/// <summary>
		/// Depth-first: a category's own cards are added before its children's. The list is neither
		/// cleared nor deduplicated.
		/// </summary>
		public static void CollectCardIdsRecursive(Wallet wallet, long categoryId, List<long> cardIds)
		{
			ReadOnlyCollection<long> allCardsInCategory = wallet.Cards.GetAllCardsInCategory(categoryId);
			if (allCardsInCategory.Count > 0)
			{
				cardIds.AddRange(allCardsInCategory.ToList<long>());
			}
			foreach (long childId in wallet.Categories.GetChildCategoryIds(categoryId))
			{
				CardUtility.CollectCardIdsRecursive(wallet, childId, cardIds);
			}
		}

		/// <summary>
		/// Each non-shortcut card's first Password-kind field value is counted. Values are returned
		/// most frequent first: all of them when count is 0, otherwise the top count. Cards whose
		/// read throws are skipped silently.
		/// </summary>
		public static void GetTopFieldValues(Wallet wallet, ref List<string> values, int count = 0)
		{
			Dictionary<string, int> dictionary = new Dictionary<string, int>();
			foreach (long cardId in wallet.Cards.AllCards)
			{
				Card card = new Card(wallet, cardId);
				int fieldId = 0;
				try
				{
					if (!card.IsShortcut)
					{
						fieldId = card.FindFirstFieldWithKind(FieldKind.Password);
						if (fieldId != 0)
						{
							string fieldValue = card.GetFieldValue(fieldId);
							if (!string.IsNullOrEmpty(fieldValue))
							{
								bool flag = false;
								// This linear scan does the job of a key lookup, using ordinal
								// string equality.
								foreach (KeyValuePair<string, int> keyValuePair in dictionary)
								{
									if (keyValuePair.Key == fieldValue)
									{
										flag = true;
										break;
									}
								}
								if (flag)
								{
									Dictionary<string, int> dictionary2 = dictionary;
									string key = fieldValue;
									dictionary2[key] += 1;
								}
								else
								{
									dictionary.Add(fieldValue, 1);
								}
							}
						}
					}
				}
				catch (Exception)
				{
				}
			}
			if (count == 0)
			{
				values = (from pair in from pair in dictionary
				orderby pair.Value descending
				select pair
				select pair.Key).ToList<string>();
				return;
			}
			// Take(count) returns fewer items when there are fewer distinct values than count.
			values = (from pair in (from pair in dictionary
			orderby pair.Value descending
			select pair).Take(count)
			select pair.Key).ToList<string>();
		}

		/// <summary>
		/// Returns true only when the user answers Yes.
		/// </summary>
		public static bool ConfirmBackupWarning()
		{
			return MessageBoxEx.Show("<p>Before running this utility, please first <strong>backup your wallet.</strong></p><p>Continue with utility?</p>", "Caution", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes;
		}

		private static string StripTrailingNumbers(string name)
		{
			string text = name;
			for (;;)
			{
				// Each pass removes one trailing run of whitespace and digits, repeating until
				// none is left. For example, "Bank 2 3" becomes "Bank 2" and then "Bank". "Bank2"
				// stays as it is, because whitespace must come before the digits.
				Match match = Regex.Match(text, "(\\s+\\d+\\s*)$");
				if (!match.Success)
				{
					break;
				}
				text = text.Remove(match.Index);
			}
			return text;
		}

		private static void FindDuplicatesInCategoryTree(Wallet wallet, long parentId = 0L)
		{
			foreach (long childId in wallet.Categories.GetChildCategoryIds(parentId))
			{
				new Category(wallet, childId);
				CardUtility.FindDuplicatesInCategory(wallet, childId);
				CardUtility.FindDuplicatesInCategoryTree(wallet, childId);
			}
		}

		/// <summary>
		/// Within one category, each card not already marked as a duplicate becomes a base and is
		/// compared against the cards that remain. Matches go into list2 so they never become bases
		/// themselves. If A, B and C all match, B and C are recorded against A and later skipped.
		/// </summary>
		private static void FindDuplicatesInCategory(Wallet wallet, long categoryId)
		{
			Category category = new Category(wallet, categoryId);
			ReadOnlyCollection<long> allCardsInCategory = wallet.Cards.GetAllCardsInCategory(categoryId);
			List<long> list = new List<long>(allCardsInCategory.ToList<long>());
			List<long> list2 = new List<long>();
			foreach (long num in allCardsInCategory)
			{
				if (!list2.Contains(num))
				{
					Card card = new Card(wallet, num);
					string text = CardUtility.StripTrailingNumbers(card.Name);
					list.Remove(num);
					foreach (long num2 in list)
					{
						if (num2 != num)
						{
							Card card2 = new Card(wallet, num2);
							if (CardUtility.StripTrailingNumbers(card2.Name) == text && CardUtility.CardsMatch(category, card, card2))
							{
								list2.Add(num2);
								CardUtility.duplicateCards.Add(new Dictionary<long, long>
								{
									{
										num2,
										num
									}
								});
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Compares public properties through reflection. Properties starting with "Raw" and the
		/// listed names are ignored. EncryptedDataHash is compared element by element. All others
		/// use object.Equals.
		/// </summary>
		private static bool CardsMatch(Category category, Card first, Card second)
		{
			foreach (PropertyInfo propertyInfo in first.GetType().GetProperties())
			{
				if (propertyInfo.Name.StartsWith("Raw"))
				{
					continue;
				}
				PropertyInfo property = typeof(Card).GetProperty(propertyInfo.Name);
				switch (propertyInfo.Name)
				{
				case "Id":
				case "Name":
				case "EncryptedData":
				case "ValuedFields":
				case "AllFaceFields":
				case "ValuedFaceFields":
				case "ValuedDetailsFields":
				case "AllDetailsFields":
				case "AncestorCategories":
				case "Notes":
					continue;
				case "EncryptedDataHash":
				{
					short[] firstHash = (short[])propertyInfo.GetValue(first, null);
					short[] secondHash = (short[])property.GetValue(second, null);
					if (!firstHash.SequenceEqual(secondHash))
					{
						return false;
					}
					continue;
				}
				}
				if (!object.Equals(propertyInfo.GetValue(first, null), property.GetValue(second, null)))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// A card counts as invalid if it has no name, or if reading its field values or notes, or
		/// ValidateCard, throws. The values read are thrown away; the reads serve only to raise any
		/// exception.
		/// </summary>
		private static void ValidateAllCards(Wallet wallet)
		{
			foreach (long cardId in wallet.Cards.AllCards)
			{
				Card card = new Card(wallet, cardId);
				string name = card.Name;
				if (string.IsNullOrEmpty(name))
				{
					CardUtility.invalidCards.Add(new Dictionary<long, string>
					{
						{
							cardId,
							"Card has no name"
						}
					});
					continue;
				}
				try
				{
					if (!card.IsShortcut)
					{
						foreach (int num in card.AllFaceFields)
						{
							card.GetFieldValue(num);
						}
						foreach (int num2 in card.AllDetailsFields)
						{
							card.GetFieldValue(num2);
						}
						name = card.Notes;
					}
					wallet.Cards.ValidateCard(card);
				}
				catch (Exception ex)
				{
					CardUtility.invalidCards.Add(new Dictionary<long, string>
					{
						{
							cardId,
							ex.Message
						}
					});
				}
			}
		}

		/// <summary>
		/// Set on each call to FindDuplicateCards and kept afterward.
		/// </summary>
		private static List<Dictionary<long, long>> duplicateCards;

		private static List<Dictionary<long, string>> invalidCards;
	}
}
