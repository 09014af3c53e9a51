/*
 * Generates passwords of the asked length from the allowed kinds of characters, drawing every
 * choice from the system's cryptographic random number generator.
 *
 * Without a memory aid the password is random characters: each allowed kind that has characters
 * left after the exclusions is used at least once (when the length allows), the rest is drawn
 * from all of them. The memory aids need letters and a length between
 * MinimumMemoryAidPasswordLength and MaximumMemoryAidPasswordLength, and ignore exclusions:
 * - Mnemonic: a sentence of words, one number and one punctuation mark (when allowed); the
 *   password is the first letter of each word and the number and mark themselves.
 * - Pronounceable: syllables of a consonant and a vowel (some with a closing consonant), with one
 *   number and one punctuation mark (when allowed) between them; the aid is the syllables
 *   separated by hyphens.
 * - Dictionary: words from the word list joined by numbers and punctuation (when allowed); the aid
 *   is the words and joining characters separated by spaces.
 * - DictionaryWarped: as Dictionary, then some letters are swapped for allowed look-alike
 *   characters (o to 0, s to $, ...); the aid shows the words unwarped.
 * Upper-case letters appear only when allowed; with both cases allowed, some words or syllables
 * are capitalised and some are not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace PasswordGeneratorDotNet
{
	public static class PasswordGenerator
	{
		#region Constants

		public const int MinimumMemoryAidPasswordLength = 6;
		public const int MaximumMemoryAidPasswordLength = 30;

		/// <summary>
		/// The punctuation used with DictionaryWarped; it holds every look-alike the warping uses.
		/// </summary>
		public const string WarpedDictionaryPunctuation = "!@#$%&*+=?";

		private const string LowercaseLetters = "abcdefghijklmnopqrstuvwxyz";
		private const string UppercaseLetters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		private const string Digits = "0123456789";
		private const string Consonants = "bdfghjklmnprstvwz";
		private const string Vowels = "aeiou";

		/// <summary>
		/// Letters and the characters that look like them, in order of preference.
		/// </summary>
		private static readonly Dictionary<char, string> LookAlikes = new Dictionary<char, string>
		{
			{ 'a', "@4" }, { 'b', "8" }, { 'e', "3" }, { 'g', "9" }, { 'h', "#" }, { 'i', "!1" },
			{ 'l', "1!" }, { 'o', "0" }, { 's', "$5" }, { 't', "+7" }, { 'z', "2" }
		};

		private static readonly RandomNumberGenerator Rng = RandomNumberGenerator.Create();

		#endregion

		#region Public Methods

		/// <summary>
		/// Generates a password of <paramref name="length"/> characters. <paramref name="punctuation"/>
		/// holds the punctuation marks to use when Punctuation is allowed (letters, digits and white
		/// space in it are skipped); <paramref name="exclusions"/> holds the characters to leave out
		/// when Exclusions is set and no memory aid is asked for. Returns an empty password when
		/// the exclusions leave no character to use.
		/// </summary>
		public static PasswordAndMemoryAid Generate(int length, MemoryAid memoryAid, AllowedCharacters characters,
			string punctuation, string exclusions = null)
		{
			if (length < 1)
			{
				throw new ArgumentOutOfRangeException("length");
			}

			bool lower = (characters & AllowedCharacters.Lowercase) != 0;
			bool upper = (characters & AllowedCharacters.Uppercase) != 0;
			string digits = (characters & AllowedCharacters.Numbers) != 0 ? Digits : string.Empty;
			string marks = (characters & AllowedCharacters.Punctuation) != 0 ? PunctuationMarks(punctuation) : string.Empty;

			if (memoryAid == MemoryAid.None)
			{
				string excluded = (characters & AllowedCharacters.Exclusions) != 0 ? exclusions ?? string.Empty : string.Empty;
				return new PasswordAndMemoryAid(RandomCharacters(length, lower, upper, digits, marks, excluded), string.Empty);
			}

			if (!lower && !upper)
			{
				throw new ArgumentException("A memory aid needs lower-case or upper-case letters.", "characters");
			}

			if (length < MinimumMemoryAidPasswordLength || length > MaximumMemoryAidPasswordLength)
			{
				throw new ArgumentOutOfRangeException("length");
			}

			switch (memoryAid)
			{
				case MemoryAid.Mnemonic:
					return Mnemonic(length, lower, upper, digits, marks);
				case MemoryAid.Pronounceable:
					return Pronounceable(length, lower, upper, digits, marks);
				case MemoryAid.Dictionary:
					return Dictionary(length, lower, upper, digits, marks, false);
				case MemoryAid.DictionaryWarped:
					return Dictionary(length, lower, upper, digits, marks, true);
				default:
					throw new ArgumentOutOfRangeException("memoryAid");
			}
		}

		#endregion

		#region No memory aid

		private static string RandomCharacters(int length, bool lower, bool upper, string digits, string marks, string excluded)
		{
			List<string> kinds = new List<string>();

			foreach (string kind in new string[] { lower ? LowercaseLetters : string.Empty, upper ? UppercaseLetters : string.Empty, digits, marks })
			{
				string left = new string(kind.Where(c => excluded.IndexOf(c) < 0).ToArray());
				if (left.Length > 0)
				{
					kinds.Add(left);
				}
			}

			if (kinds.Count == 0)
			{
				return string.Empty;
			}

			Shuffle(kinds);
			string all = string.Concat(kinds);
			char[] password = new char[length];

			for (int i = 0; i < length; i++)
			{
				string from = i < kinds.Count ? kinds[i] : all;
				password[i] = from[Next(from.Length)];
			}

			Shuffle(password);
			return new string(password);
		}

		#endregion

		#region Memory aids

		private static PasswordAndMemoryAid Mnemonic(int length, bool lower, bool upper, string digits, string marks)
		{
			string[] tokens = new string[length];
			int digitAt = digits.Length > 0 ? 1 + Next(length - 1) : -1;
			int markAt = -1;

			if (marks.Length > 0)
			{
				do
				{
					markAt = 1 + Next(length - 1);
				}
				while (markAt == digitAt);
			}

			List<int> wordPositions = new List<int>();

			for (int i = 0; i < length; i++)
			{
				if (i == digitAt)
				{
					tokens[i] = digits[Next(digits.Length)].ToString();
				}
				else if (i == markAt)
				{
					tokens[i] = marks[Next(marks.Length)].ToString();
				}
				else
				{
					tokens[i] = RandomWord();
					wordPositions.Add(i);
				}
			}

			ApplyCase(tokens, wordPositions, lower, upper, false);

			StringBuilder password = new StringBuilder(length);
			foreach (string token in tokens)
			{
				password.Append(token[0]);
			}

			return new PasswordAndMemoryAid(password.ToString(), string.Join(" ", tokens));
		}

		private static PasswordAndMemoryAid Pronounceable(int length, bool lower, bool upper, string digits, string marks)
		{
			List<string> others = new List<string>();

			if (digits.Length > 0)
			{
				others.Add(digits[Next(digits.Length)].ToString());
			}

			if (marks.Length > 0)
			{
				others.Add(marks[Next(marks.Length)].ToString());
			}

			// The letters are split into syllables of two or three; four or more letters are left,
			// because a memory aid password is at least six long.
			List<string> segments = new List<string>();
			int letters = length - others.Count;

			while (letters > 0)
			{
				int size = letters == 2 || letters == 4 ? 2 : letters == 3 ? 3 : 2 + Next(2);
				StringBuilder syllable = new StringBuilder();
				syllable.Append(Consonants[Next(Consonants.Length)]);
				syllable.Append(Vowels[Next(Vowels.Length)]);

				if (size == 3)
				{
					syllable.Append(Consonants[Next(Consonants.Length)]);
				}

				segments.Add(syllable.ToString());
				letters -= size;
			}

			List<int> syllables = Enumerable.Range(0, segments.Count).ToList();
			string[] cased = segments.ToArray();
			ApplyCase(cased, syllables, lower, upper, true);
			segments = cased.ToList();

			foreach (string other in others)
			{
				segments.Insert(1 + Next(segments.Count), other);
			}

			return new PasswordAndMemoryAid(string.Concat(segments), string.Join("-", segments));
		}

		private static PasswordAndMemoryAid Dictionary(int length, bool lower, bool upper, string digits, string marks, bool warped)
		{
			string joiners = digits + marks;
			List<string> segments = new List<string>();
			List<int> wordPositions = new List<int>();
			int remaining = length;

			// Alternate words and joining characters; each word length is picked so that what is
			// left can still be filled exactly.
			while (remaining > 0)
			{
				if (segments.Count > 0 && joiners.Length > 0)
				{
					segments.Add(Joiner(segments, digits, marks));
					remaining--;
					if (remaining == 0)
					{
						break;
					}
				}

				string word = RandomWord(size => Fits(remaining - size, joiners.Length > 0));
				wordPositions.Add(segments.Count);
				segments.Add(word);
				remaining -= word.Length;
			}

			string[] cased = segments.ToArray();
			ApplyCase(cased, wordPositions, lower, upper, false);
			string aid = string.Join(" ", cased);

			if (warped)
			{
				Warp(cased, wordPositions, digits, marks);
			}

			return new PasswordAndMemoryAid(string.Concat(cased), aid);
		}

		/// <summary>
		/// Whether a rest of <paramref name="rest"/> characters can be filled after a word: with
		/// joiners, by one joiner alone or by a joiner and a word of three or more; without, by a word.
		/// </summary>
		private static bool Fits(int rest, bool withJoiners)
		{
			if (rest == 0)
			{
				return true;
			}

			return withJoiners ? rest == 1 || rest >= 4 : rest >= 3;
		}

		/// <summary>
		/// A number or a punctuation mark; the first joiners cover both kinds when both are allowed.
		/// </summary>
		private static string Joiner(List<string> segments, string digits, string marks)
		{
			bool hasDigit = segments.Any(s => s.Length == 1 && digits.IndexOf(s[0]) >= 0);
			bool hasMark = segments.Any(s => s.Length == 1 && marks.IndexOf(s[0]) >= 0);
			string from;

			if (digits.Length > 0 && marks.Length > 0 && hasDigit != hasMark)
			{
				from = hasDigit ? marks : digits;
			}
			else
			{
				from = digits + marks;
			}

			return from[Next(from.Length)].ToString();
		}

		/// <summary>
		/// Swaps letters of the words for look-alikes that are allowed, about one letter in three,
		/// and at least one when any letter has an allowed look-alike.
		/// </summary>
		private static void Warp(string[] segments, List<int> wordPositions, string digits, string marks)
		{
			string allowed = digits + marks;
			List<KeyValuePair<int, int>> candidates = new List<KeyValuePair<int, int>>();

			foreach (int w in wordPositions)
			{
				for (int i = 0; i < segments[w].Length; i++)
				{
					if (LookAlike(segments[w][i], allowed) != '\0')
					{
						candidates.Add(new KeyValuePair<int, int>(w, i));
					}
				}
			}

			if (candidates.Count == 0)
			{
				return;
			}

			Shuffle(candidates);
			int count = Math.Max(1, candidates.Count / 3);

			foreach (KeyValuePair<int, int> at in candidates.Take(count))
			{
				char[] word = segments[at.Key].ToCharArray();
				word[at.Value] = LookAlike(word[at.Value], allowed);
				segments[at.Key] = new string(word);
			}
		}

		private static char LookAlike(char letter, string allowed)
		{
			string options;

			if (LookAlikes.TryGetValue(char.ToLowerInvariant(letter), out options))
			{
				foreach (char option in options)
				{
					if (allowed.IndexOf(option) >= 0)
					{
						return option;
					}
				}
			}

			return '\0';
		}

		/// <summary>
		/// Sets the case of the segments at <paramref name="positions"/>: all upper when only upper
		/// case is allowed, else with both cases allowed each one is capitalised (the whole segment
		/// when <paramref name="whole"/>, the first letter otherwise) or not, with at least one of each
		/// when there are two or more.
		/// </summary>
		private static void ApplyCase(string[] segments, List<int> positions, bool lower, bool upper, bool whole)
		{
			if (!lower)
			{
				foreach (int p in positions)
				{
					segments[p] = segments[p].ToUpperInvariant();
				}

				return;
			}

			if (!upper)
			{
				return;
			}

			bool[] capital = new bool[positions.Count];
			for (int i = 0; i < capital.Length; i++)
			{
				capital[i] = Next(2) == 0;
			}

			if (capital.Length == 1)
			{
				capital[0] = true;
			}
			else if (capital.All(c => c) || capital.All(c => !c))
			{
				int flip = Next(capital.Length);
				capital[flip] = !capital[flip];
			}

			for (int i = 0; i < capital.Length; i++)
			{
				string segment = segments[positions[i]];
				if (capital[i])
				{
					segments[positions[i]] = whole ? segment.ToUpperInvariant() : char.ToUpperInvariant(segment[0]) + segment.Substring(1);
				}
			}
		}

		#endregion

		#region Random helpers

		/// <summary>
		/// Keeps the marks of <paramref name="punctuation"/> once each, skipping letters, digits and white space.
		/// </summary>
		private static string PunctuationMarks(string punctuation)
		{
			if (string.IsNullOrEmpty(punctuation))
			{
				return string.Empty;
			}

			return new string(punctuation.Where(c => !char.IsLetterOrDigit(c) && !char.IsWhiteSpace(c) && !char.IsControl(c)).Distinct().ToArray());
		}

		private static string RandomWord()
		{
			return RandomWord(size => true);
		}

		private static string RandomWord(Func<int, bool> sizeFits)
		{
			string[] fitting = WordList.Words.Where(w => sizeFits(w.Length)).ToArray();
			return fitting[Next(fitting.Length)];
		}

		/// <summary>
		/// A uniform random number from 0 to <paramref name="max"/> - 1.
		/// </summary>
		private static int Next(int max)
		{
			if (max <= 1)
			{
				return 0;
			}

			byte[] buffer = new byte[4];
			uint limit = uint.MaxValue - uint.MaxValue % (uint)max;
			uint value;

			do
			{
				lock (Rng)
				{
					Rng.GetBytes(buffer);
				}
				value = BitConverter.ToUInt32(buffer, 0);
			}
			while (value >= limit);

			return (int)(value % (uint)max);
		}

		private static void Shuffle<T>(IList<T> items)
		{
			for (int i = items.Count - 1; i > 0; i--)
			{
				int j = Next(i + 1);
				T item = items[i];
				items[i] = items[j];
				items[j] = item;
			}
		}

		#endregion
	}
}
