/*
 * Tests of the password generator: each kind of character, the exclusions, each memory aid and
 * how its text matches the password, and the input it refuses.
 */
using System;
using System.Linq;
using PasswordGeneratorDotNet;
using Xunit;

namespace eWallet.Tests
{
    public class PasswordGeneratorTests
    {
        private const string Lower = "abcdefghijklmnopqrstuvwxyz";
        private const string Upper = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string Digits = "0123456789";
        /// <summary>
        /// Leaves out the Exclusions flag, so any exclusions text passed along with All is ignored.
        /// </summary>
        private const AllowedCharacters All = AllowedCharacters.Lowercase | AllowedCharacters.Uppercase |
            AllowedCharacters.Numbers | AllowedCharacters.Punctuation;

        [Fact]
        public void NoMemoryAidUsesEveryAllowedKindAndNothingElse()
        {
            // Generation is random, so the checks repeat to catch a kind that is only sometimes
            // missed.
            for (int i = 0; i < 20; i++)
            {
                // Eight characters from four kinds; the asserts below require at least one of each
                // kind and nothing from outside them.
                PasswordAndMemoryAid result = PasswordGenerator.Generate(8, MemoryAid.None, All, "#%", string.Empty);

                Assert.Equal(8, result.Password.Length);
                Assert.Equal(string.Empty, result.MemoryAid);
                Assert.Contains(result.Password, c => Lower.IndexOf(c) >= 0);
                Assert.Contains(result.Password, c => Upper.IndexOf(c) >= 0);
                Assert.Contains(result.Password, c => Digits.IndexOf(c) >= 0);
                Assert.Contains(result.Password, c => c == '#' || c == '%');
                Assert.All(result.Password, c => Assert.True((Lower + Upper + Digits + "#%").IndexOf(c) >= 0));
            }
        }

        [Theory]
        [InlineData(AllowedCharacters.Lowercase, "", Lower)]
        [InlineData(AllowedCharacters.Uppercase, "", Upper)]
        [InlineData(AllowedCharacters.Numbers, "", Digits)]
        // Letters, digits and spaces in the punctuation text are not punctuation.
        [InlineData(AllowedCharacters.Punctuation, "a 1!", "!")]
        public void EachKindAloneGivesOnlyItsCharacters(AllowedCharacters kind, string punctuation, string expected)
        {
            // Sixty characters give many draws, so a character from the wrong set is likely to
            // show up.
            string password = PasswordGenerator.Generate(60, MemoryAid.None, kind, punctuation, string.Empty).Password;

            Assert.Equal(60, password.Length);
            Assert.All(password, c => Assert.True(expected.IndexOf(c) >= 0, "unexpected " + c));
        }

        [Fact]
        public void ExclusionsApplyOnlyWithTheirFlagAndMayLeaveNothing()
        {
            // Takes "a" to "y", so applying these exclusions to lower case leaves only 'z'.
            string allButZ = Lower.Substring(0, 25);

            // With the Exclusions flag only 'z' is left, so all forty characters are 'z'.
            Assert.Equal(new string('z', 40),
                PasswordGenerator.Generate(40, MemoryAid.None, AllowedCharacters.Lowercase | AllowedCharacters.Exclusions, "", allButZ).Password);
            // Without the flag the same text is ignored and other letters appear.
            Assert.NotEqual(new string('z', 40),
                PasswordGenerator.Generate(40, MemoryAid.None, AllowedCharacters.Lowercase, "", allButZ).Password);
            // Excluding every digit leaves the other kinds in use.
            Assert.All(PasswordGenerator.Generate(40, MemoryAid.None, AllowedCharacters.Uppercase | AllowedCharacters.Numbers | AllowedCharacters.Exclusions, "", Digits).Password,
                c => Assert.True(Upper.IndexOf(c) >= 0));
            // When exclusions remove every allowed character the result is an empty password
            // rather than an exception.
            Assert.Equal(string.Empty,
                PasswordGenerator.Generate(10, MemoryAid.None, AllowedCharacters.Numbers | AllowedCharacters.Exclusions, "", Digits).Password);
        }

        [Theory]
        [InlineData(MemoryAid.Mnemonic)]
        [InlineData(MemoryAid.Pronounceable)]
        [InlineData(MemoryAid.Dictionary)]
        [InlineData(MemoryAid.DictionaryWarped)]
        public void MemoryAidMatchesThePasswordAtEveryLength(MemoryAid aid)
        {
            // The warped case uses the generator's own punctuation set, so replaced characters can
            // be checked against the same set.
            string punctuation = aid == MemoryAid.DictionaryWarped ? PasswordGenerator.WarpedDictionaryPunctuation : "!?";

            // Covers every length from the minimum to the maximum inclusive for each aid.
            for (int length = PasswordGenerator.MinimumMemoryAidPasswordLength; length <= PasswordGenerator.MaximumMemoryAidPasswordLength; length++)
            {
                // Uses the four-argument overload, which takes no exclusions.
                PasswordAndMemoryAid result = PasswordGenerator.Generate(length, aid, All, punctuation);
                string password = result.Password;

                Assert.Equal(length, password.Length);
                // Every memory aid password holds at least one letter.
                Assert.Contains(password, char.IsLetter);

                switch (aid)
                {
                    case MemoryAid.Mnemonic:
                        // One token per character: words give their first letter.
                        Assert.Equal(password, string.Concat(result.MemoryAid.Split(' ').Select(t => t[0])));
                        // Mnemonic passwords also hold at least one digit and one of the given
                        // punctuation marks.
                        Assert.Contains(password, char.IsDigit);
                        Assert.Contains(password, c => punctuation.IndexOf(c) >= 0);
                        break;
                    case MemoryAid.Pronounceable:
                        // The pronounceable aid is the password with hyphens inserted between its
                        // parts.
                        Assert.Equal(password, result.MemoryAid.Replace("-", ""));
                        Assert.Contains(password, char.IsDigit);
                        Assert.Contains(password, c => punctuation.IndexOf(c) >= 0);
                        break;
                    case MemoryAid.Dictionary:
                        // The dictionary aid is the password split into space-separated words.
                        Assert.Equal(password, result.MemoryAid.Replace(" ", ""));
                        break;
                    case MemoryAid.DictionaryWarped:
                        // The aid shows the words before warping: only letters may differ, each
                        // replaced by a number or punctuation mark.
                        string plain = result.MemoryAid.Replace(" ", "");
                        // Warping replaces one character with one character, so the joined words
                        // have the password's length.
                        Assert.Equal(plain.Length, length);
                        for (int i = 0; i < length; i++)
                        {
                            Assert.True(plain[i] == password[i] ||
                                (char.IsLetter(plain[i]) && (Digits + punctuation).IndexOf(password[i]) >= 0));
                        }
                        break;
                }
            }
        }

        [Fact]
        public void WarpingChangesLettersAndOneCaseStaysOne()
        {
            // Counts the runs in which warping changed at least one character.
            int warped = 0;

            for (int i = 0; i < 20; i++)
            {
                PasswordAndMemoryAid result = PasswordGenerator.Generate(16, MemoryAid.DictionaryWarped, All, PasswordGenerator.WarpedDictionaryPunctuation);
                if (result.Password != result.MemoryAid.Replace(" ", ""))
                {
                    warped++;
                }
            }

            // Warping need not change every password, so 15 of 20 runs are accepted.
            Assert.True(warped >= 15, "warped " + warped + " of 20");

            foreach (MemoryAid aid in new[] { MemoryAid.Mnemonic, MemoryAid.Pronounceable, MemoryAid.Dictionary })
            {
                // With upper case as the only kind, the aid passwords contain no lower-case
                // letters.
                Assert.DoesNotContain(PasswordGenerator.Generate(20, aid, AllowedCharacters.Uppercase, "").Password, char.IsLower);
                // The form's warm-up call: four arguments, lower case only.
                string lower = PasswordGenerator.Generate(20, aid, AllowedCharacters.Lowercase, "regasm.wlt").Password;
                // The Punctuation flag is not set, so the fourth argument adds nothing and only
                // lower-case letters appear.
                Assert.True(lower.All(c => Lower.IndexOf(c) >= 0), lower);
            }
        }

        /// <summary>
        /// Zero is refused even without an aid; the aid lengths are refused one below the minimum
        /// and one above the maximum.
        /// </summary>
        [Theory]
        [InlineData(0, MemoryAid.None, AllowedCharacters.Lowercase)]
        [InlineData(PasswordGenerator.MinimumMemoryAidPasswordLength - 1, MemoryAid.Dictionary, AllowedCharacters.Lowercase)]
        [InlineData(PasswordGenerator.MaximumMemoryAidPasswordLength + 1, MemoryAid.Mnemonic, AllowedCharacters.Uppercase)]
        public void LengthOutOfRangeIsRefused(int length, MemoryAid aid, AllowedCharacters characters)
        {
            // An empty exclusions text without its flag plays no part in the refusal.
            Assert.Throws<ArgumentOutOfRangeException>(() => PasswordGenerator.Generate(length, aid, characters, "", ""));
        }

        [Fact]
        public void MemoryAidWithoutLettersIsRefused()
        {
            // Digits and punctuation without letters are refused with ArgumentException, not a
            // length error.
            Assert.Throws<ArgumentException>(() =>
                PasswordGenerator.Generate(10, MemoryAid.Pronounceable, AllowedCharacters.Numbers | AllowedCharacters.Punctuation, "!", ""));
        }
    }
}
