/*
 * Tests of the trial: the days counted from the stored launch data (HOME points at a temporary
 * folder, see eWallet.Tests.runsettings), the end of the trial with its dialog, and registration
 * refused, also through the registration dialog (under Xvfb).
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace eWallet.Tests
{
    /// <summary>
    /// Each test starts from an empty trial key, may store a launch date, a day count and an
    /// extended flag with StoreTrial, then calls TrialUtilities and checks the state, the days left
    /// or the stored registration. Tests in the Registry collection run one after another, because
    /// they share the same per-user key. The dialog tests pass DialogDriver.Drive an action plus a
    /// handler that is given each form shown, and check the forms it returns.
    /// </summary>
    [Collection("Registry")]
    public class TrialTests
    {
        // Where TrialExpireData keeps the last launch date and the count of days launched.
        private const string TrialKey = @"Software\Microsoft\Pegasus";
        private const string DateValue = "PegXBitsW";

        public TrialTests()
        {
            // With false, no exception is thrown when the key is absent. xUnit builds a new
            // instance for each test, so every test starts as a first run.
            Registry.CurrentUser.DeleteSubKeyTree(TrialKey, false);
        }

        /// <summary>
        /// Writes the date as the QWord from ToBinary, the extended flag as DWord 1 or 0 under the
        /// name plus "X", and the launched-day count under the name plus "Y".
        /// </summary>
        private static void StoreTrial(DateTime lastLaunch, int daysLaunched, bool extended)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(TrialKey))
            {
                key.SetValue(DateValue, lastLaunch.ToBinary(), RegistryValueKind.QWord);
                key.SetValue(DateValue + "X", extended ? 1 : 0, RegistryValueKind.DWord);
                key.SetValue(DateValue + "Y", daysLaunched, RegistryValueKind.DWord);
            }
        }

        [Fact]
        public void FirstRunStartsTheThirtyDaysAndCountsEachDayOnce()
        {
            Assert.Equal(TrialUtilities.TrialState.Evaluating, TrialUtilities.Verify30DayTrial());
            Assert.Equal(TrialExpireData.TrialPeriod, new TrialExpireData().DaysLeftInTrial);

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(TrialKey))
            {
                // Only the date part is compared, since the stored value also holds the time of
                // the launch.
                Assert.Equal(DateTime.Today, DateTime.FromBinary((long)key.GetValue(DateValue)).Date);
            }

            // A second check on the same day must leave the days left at the full TrialPeriod, so
            // a day is counted once.
            Assert.Equal(TrialUtilities.TrialState.Evaluating, TrialUtilities.Verify30DayTrial());
            Assert.Equal(TrialExpireData.TrialPeriod, new TrialExpireData().DaysLeftInTrial);
        }

        [Fact]
        public void ANewDayIsCountedFromTheStoredDate()
        {
            // The date is three days old and the stored count is 10, and the days left expected
            // below are TrialPeriod minus 10.
            StoreTrial(DateTime.Now.AddDays(-3), 10, false);

            Assert.Equal(TrialUtilities.TrialState.Evaluating, TrialUtilities.Verify30DayTrial());
            Assert.Equal(TrialExpireData.TrialPeriod - 10, new TrialExpireData().DaysLeftInTrial);
        }

        [Theory]
        [InlineData(30, TrialUtilities.TrialState.Expired)]
        [InlineData(25, TrialUtilities.TrialState.Evaluating)]
        public void TheTrialDialogShowsAtTheEndAndInTheLastDays(int daysLaunchedBefore, TrialUtilities.TrialState expected)
        {
            StoreTrial(DateTime.Now.AddDays(-1), daysLaunchedBefore, false);
            // Unlocked is not among the expected states, so the assertion proves that
            // Verify30DayTrial assigned the value.
            TrialUtilities.TrialState state = TrialUtilities.TrialState.Unlocked;

            var seen = DialogDriver.Drive(() => state = TrialUtilities.Verify30DayTrial(), dialog => dialog.Close());

            Assert.IsType<TrialDialog>(Assert.Single(seen));
            Assert.Equal(expected, state);
            // Once a day only: the same day shows no dialog again.
            if (expected == TrialUtilities.TrialState.Evaluating)
            {
                Assert.Empty(DialogDriver.Drive(() => TrialUtilities.Verify30DayTrial(), dialog => dialog.Close()));
            }
        }

        /// <summary>
        /// Without the extension, 30 days still evaluates and 31 expires. With it, 31 gives
        /// Extended and 61 expires.
        /// </summary>
        [Theory]
        [InlineData(30, false, TrialUtilities.TrialState.Evaluating)]
        [InlineData(31, false, TrialUtilities.TrialState.Expired)]
        [InlineData(31, true, TrialUtilities.TrialState.Extended)]
        [InlineData(61, true, TrialUtilities.TrialState.Expired)]
        public void TheTrialEndsAfterItsDays(int daysLaunched, bool extended, TrialUtilities.TrialState expected)
        {
            StoreTrial(DateTime.Now, daysLaunched, extended);

            Assert.Equal(expected, TrialUtilities.TrialStatus());
        }

        [Theory]
        [InlineData("Jane Doe", "ABCD-EFGH-1234-5678")]
        [InlineData("30More", "0000-0000-0000-0000")]
        public void RegistrationIsRefused(string name, string key)
        {
            // With 31 days the trial is expired, so a refused key must leave the status at
            // Expired.
            StoreTrial(DateTime.Now, 31, false);

            Assert.False(TrialUtilities.ValidateRegistrationNameAndKey(name, key));
            Assert.False(TrialUtilities.StoreRegistrationNameAndKey(name, key));
            Assert.Equal(string.Empty, TrialUtilities.RegistrationName);
            Assert.Equal(string.Empty, TrialUtilities.RegistrationKey);
            Assert.Equal(TrialUtilities.TrialState.Expired, TrialUtilities.TrialStatus());
        }
    

        [Fact]
        public void TheRegistrationDialogRefusesAKey()
        {
            StoreTrial(DateTime.Now, 3, false);
            TrialUtilities.TrialState state = TrialUtilities.TrialState.Unlocked;
            // Starting from true proves that RegisterTrial returned false rather than leaving the
            // value untouched.
            bool registered = true;

            var seen = DialogDriver.Drive(
                () => registered = TrialUtilities.RegisterTrial(new TrialExpireData(), out state, null),
                dialog =>
                {
                    // An empty name marks the dialog's first showing. When it shows again after
                    // the message box, the else branch closes it.
                    if (dialog is RegisterTrialDialog && dialog.Find<Control>("textBoxName").Text.Length == 0)
                    {
                        dialog.Find<Control>("textBoxName").Text = "Jane Doe";
                        dialog.Find<Control>("textBoxKey").Text = "ABCD-EFGH-1234-5678";
                        // BeginInvoke queues the click, so the handler returns before the click
                        // shows the message box the driver then sees.
                        dialog.BeginInvoke(new Action(dialog.Find<Button>("buttonOk").PerformClick));
                    }
                    else
                    {
                        // Closes the message box, then cancels the dialog if it stays open.
                        dialog.Close();
                    }
                });

            // The "invalid name and key" box follows the OK button.
            Assert.Equal(new[] { "RegisterTrialDialog", "MessageDialog" }, seen.Take(2).Select(f => f.GetType().Name));
            Assert.False(registered);
            Assert.False(TrialUtilities.JustRegistered);
            // With 3 days launched the refused registration leaves the trial in Evaluating.
            Assert.Equal(TrialUtilities.TrialState.Evaluating, state);
        }
    }
}
