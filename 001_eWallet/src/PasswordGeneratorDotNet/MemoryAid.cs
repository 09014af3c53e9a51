/*
 * The memory aids the password generator offers. The values are the positions of the items in
 * the generator form's memory aid list and are stored as such in the settings, so their order
 * must not change.
 */
namespace PasswordGeneratorDotNet
{
	public enum MemoryAid
	{
		/// <summary>Random characters, no aid.</summary>
		None = 0,
		/// <summary>A sentence whose words begin with the password's letters.</summary>
		Mnemonic = 1,
		/// <summary>Syllables that can be spoken.</summary>
		Pronounceable = 2,
		/// <summary>Dictionary words joined by numbers and punctuation.</summary>
		Dictionary = 3,
		/// <summary>Dictionary words with some letters swapped for look-alike characters.</summary>
		DictionaryWarped = 4
	}
}
