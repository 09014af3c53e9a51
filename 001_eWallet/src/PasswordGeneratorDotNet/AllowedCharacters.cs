/*
 * The kinds of characters a generated password may hold, combined as flags. Exclusions is not a
 * kind of character: it tells the generator to leave out the characters given as exclusions.
 */
using System;

namespace PasswordGeneratorDotNet
{
	[Flags]
	public enum AllowedCharacters
	{
		Lowercase = 1,
		Uppercase = 2,
		Numbers = 4,
		Punctuation = 8,
		Exclusions = 16
	}
}
