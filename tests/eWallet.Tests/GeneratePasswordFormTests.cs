/*
 * Tests of the password generator form (under Xvfb): a password from the options set on the
 * form, with each memory aid, and the input errors the form refuses with a message box.
 */
using System.Collections.Generic;
using System.Resources;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using PasswordGeneratorDotNet;
using Xunit;

namespace eWallet.Tests
{
    /// <summary>
    /// Puts this class in the "Registry" collection with RecentCardsStoreTests, so xUnit runs the
    /// two classes one after the other and never side by side.
    /// </summary>
    [Collection("Registry")]
    public class GeneratePasswordFormTests
    {
        /// <summary>
        /// Collects what one Generate call saw: the password and memory aid the form holds after
        /// the click, and the text of each message box in the order the boxes appeared.
        /// </summary>
        private sealed class Outcome
        {
            public string Password;
            public string MemoryAid;
            /// <summary>
            /// Starts as an empty list so that tests can assert Empty or Single even when no box
            /// was shown.
            /// </summary>
            public List<string> Messages = new List<string>();
        }

        /// <summary>
        /// Sets the options on a new form, presses Generate and closes any message box shown.
        /// A null punctuation or exclusions text leaves that option unchecked.
        /// </summary>
        private static Outcome Generate(int length, MemoryAid aid, bool lower, bool upper, bool numbers,
            string punctuation, string exclusions)
        {
            using (var form = new GeneratePasswordForm(false))
            {
                // The form is shown non-modally so its controls exist before the values are set;
                // DialogDriver only passes modal forms to its callback, so this form is never
                // handed to it.
                form.Show();
                form.Find<IntegerInput>("passwordLengthInput").Value = length;
                // Assumes the combo items are in the same order as the MemoryAid values, because
                // the enum's number is used as the index.
                form.Find<ComboBoxEx>("memoryAidComboBox").SelectedIndex = (int)aid;
                form.Find<CheckBoxX>("lowercaseCheckbox").Checked = lower;
                form.Find<CheckBoxX>("uppercaseCheckbox").Checked = upper;
                form.Find<CheckBoxX>("numbersCheckbox").Checked = numbers;
                // The checkbox follows whether a text was given, so a blank text such as " " still
                // checks the option and reaches the form's own validation.
                form.Find<CheckBoxX>("punctuationCheckbox").Checked = punctuation != null;
                form.Find<TextBoxX>("punctuationTextbox").Text = punctuation ?? string.Empty;
                form.Find<CheckBoxX>("exclusionsCheckbox").Checked = exclusions != null;
                form.Find<TextBoxX>("exclusionsTextbox").Text = exclusions ?? string.Empty;

                var outcome = new Outcome();
                // The click runs inside Drive, so any message box it opens modally is read and
                // closed by the timer; each box must have a LabelX named "message", or Find's
                // Single throws.
                DialogDriver.Drive(() => form.Find<ButtonX>("generatePasswordButton").PerformClick(), box =>
                {
                    outcome.Messages.Add(box.Find<LabelX>("message").Text);
                    box.Close();
                });
                // Read only after Drive returns, when the click and any message boxes it raised
                // have finished.
                outcome.Password = form.GeneratedPassword;
                outcome.MemoryAid = form.GeneratedMemoryAid;
                form.Close();
                return outcome;
            }
        }

        private static string Resource(string name)
        {
            // Reads the named string from the application's own resource table, so the expected
            // text always matches what the form shows.
            return new ResourceManager("eWallet.Properties.Resources", typeof(GeneratePasswordForm).Assembly).GetString(name);
        }

        /// <summary>
        /// Each aid gets a different length, with all letter and digit kinds, punctuation "!#" and
        /// no exclusions, and must produce a password of exactly that length with no message.
        /// </summary>
        [Theory]
        [InlineData(MemoryAid.None, 16)]
        [InlineData(MemoryAid.Mnemonic, 8)]
        [InlineData(MemoryAid.Pronounceable, 10)]
        [InlineData(MemoryAid.Dictionary, 12)]
        [InlineData(MemoryAid.DictionaryWarped, 14)]
        public void TheFormGeneratesAPasswordWithEachMemoryAid(MemoryAid aid, int length)
        {
            Outcome outcome = Generate(length, aid, true, true, true, "!#", null);

            Assert.Empty(outcome.Messages);
            Assert.Equal(length, outcome.Password.Length);
            // Compares two booleans: the memory aid text is empty exactly when no aid was chosen.
            Assert.Equal(aid == MemoryAid.None, outcome.MemoryAid.Length == 0);
        }

        /// <summary>
        /// Each row breaks one rule and names the resource of the message expected, e.g. Dictionary
        /// with only digits needs letters, and excluding all ten digits while digits are the other
        /// kind in use conflicts.
        /// </summary>
        [Theory]
        [InlineData(12, MemoryAid.Dictionary, false, false, true, null, null, "LowercaseOrUppercaseLettersRequired")]
        [InlineData(12, MemoryAid.None, false, false, false, null, null, "NoAllowedCharactersSelected")]
        [InlineData(12, MemoryAid.None, true, false, false, " ", null, "PunctuationNotSet")]
        [InlineData(12, MemoryAid.None, true, false, false, null, "", "ExclusionsNotSet")]
        [InlineData(12, MemoryAid.None, true, false, false, null, "a-b", "ExclusionsNotAlphanumeric")]
        [InlineData(12, MemoryAid.None, true, false, true, null, "0123456789", "ExclusionsConflict")]
        [InlineData(PasswordGenerator.MinimumMemoryAidPasswordLength - 1, MemoryAid.Mnemonic, true, false, false, null, null, "PasswordLengthForMemoryAidInvalid")]
        public void TheFormRefusesInvalidInput(int length, MemoryAid aid, bool lower, bool upper, bool numbers,
            string punctuation, string exclusions, string message)
        {
            Outcome outcome = Generate(length, aid, lower, upper, numbers, punctuation, exclusions);

            // The text up to its first placeholder identifies the message.
            Assert.StartsWith(Resource(message).Split('{')[0], Assert.Single(outcome.Messages));
            // A refused input leaves the form's password as an empty string, not null.
            Assert.Equal(string.Empty, outcome.Password);
        }
    }
}
