/*
 * Keeps the 30-day trial in force over TrialExpireData, the registry record of the last day the
 * program was started and of how many days it has been started on. Verify30DayTrial counts
 * today's start and returns the state; on a newly counted day within the warning period, and
 * whenever the trial is over, it shows TrialDialog. RegisterTrial opens RegisterTrialDialog.
 *
 * This build holds no registration key scheme: no name and key is valid, none is stored, and the
 * state is never Registration or Unlocked. An extension is granted only together with a valid
 * key, so the trial ends after its days.
 */
using System;
using System.Windows.Forms;
using RegistrationCards;

using Wallet = DBWalletDotNet.Wallet;

namespace eWallet
{
	public static class TrialUtilities
	{
		#region Types

		public enum TrialState
		{
			Evaluating,
			Expired,
			Extended,
			Registration,
			Unlocked
		}

		#endregion

		#region Properties

		/// <summary>
		/// Set when RegisterTrial has just registered the program, so that the main window offers
		/// to store the registration in a card; the main window clears it.
		/// </summary>
		public static bool JustRegistered { get; set; }

		/// <summary>
		/// Whether a wallet holding a registration card may still prompt for registration during
		/// this run; the main window clears it after the first prompt.
		/// </summary>
		public static bool PromptRegWithCard { get; set; } = true;

		/// <summary>
		/// The registered name; empty, because no registration is ever accepted.
		/// </summary>
		public static string RegistrationName { get; private set; } = string.Empty;

		/// <summary>
		/// The registered key; empty, because no registration is ever accepted.
		/// </summary>
		public static string RegistrationKey { get; private set; } = string.Empty;

		#endregion

		#region Public Methods

		/// <summary>
		/// The state from the stored trial data, without counting a start.
		/// </summary>
		public static TrialState TrialStatus()
		{
			return StateOf(new TrialExpireData());
		}

		/// <summary>
		/// Counts today as a day of use (once a day) and returns the state. On a newly counted day
		/// within the last WarnPeriod days, and whenever the trial is over, TrialDialog shows how
		/// many days are left and offers registration.
		/// </summary>
		public static TrialState Verify30DayTrial()
		{
			TrialExpireData trialData = new TrialExpireData();
			bool countedBefore = trialData.UpdateLaunched();
			trialData.Save(false);

			TrialState state = StateOf(trialData);

			if (state == TrialState.Expired || (!countedBefore && trialData.DaysLeftInTrial <= TrialExpireData.WarnPeriod))
			{
				using (TrialDialog dialog = new TrialDialog(trialData))
				{
					dialog.ShowDialog();
				}

				// Registering from the dialog stores the new state.
				state = TrialStatus();
			}

			return state;
		}

		/// <summary>
		/// Opens RegisterTrialDialog, filled in from the wallet's registration card when it has
		/// one, and returns true when the program was registered or the trial extended.
		/// <paramref name="state"/> receives the state afterwards.
		/// </summary>
		public static bool RegisterTrial(TrialExpireData trialData, out TrialState state, Wallet wallet)
		{
			if (trialData == null)
			{
				trialData = new TrialExpireData();
			}

			string name;
			string key;
			RegistrationCardFactory.TryGetRegistrationValues(wallet, out name, out key);

			while (true)
			{
				using (RegisterTrialDialog dialog = new RegisterTrialDialog(trialData.DaysLeftInTrial, name, key))
				{
					if (dialog.ShowDialog() != DialogResult.OK)
					{
						break;
					}

					// The link asks for the name and key kept in the wallet's registration card.
					if (dialog.RetrieveRegInfo)
					{
						if (RegistrationCardFactory.TryGetRegistrationValues(wallet, out name, out key))
						{
							continue;
						}

						break;
					}

					if (dialog.TrialState == TrialState.Registration || dialog.TrialState == TrialState.Extended)
					{
						state = dialog.TrialState;
						JustRegistered = state == TrialState.Registration;
						return true;
					}
				}

				break;
			}

			state = TrialStatus();
			return false;
		}

		/// <summary>
		/// Always false: this build has no registration keys, so no name and key is valid.
		/// </summary>
		public static bool ValidateRegistrationNameAndKey(string name, string key)
		{
			return false;
		}

		/// <summary>
		/// Stores a registration only when it is valid, which none is; returns whether it was stored.
		/// </summary>
		public static bool StoreRegistrationNameAndKey(string name, string key)
		{
			if (!ValidateRegistrationNameAndKey(name, key))
			{
				return false;
			}

			RegistrationName = name;
			RegistrationKey = key;
			return true;
		}

		/// <summary>
		/// Grants the one extension of the trial; RegisterTrialDialog calls it only after the name
		/// and key were found valid. Returns false when the trial was extended before.
		/// </summary>
		public static bool ExtendTrial()
		{
			TrialExpireData trialData = new TrialExpireData();

			if (trialData.IsExtended)
			{
				return false;
			}

			trialData.ExtendTrial();
			return trialData.Save(false);
		}

		#endregion

		#region Private Methods

		private static TrialState StateOf(TrialExpireData trialData)
		{
			if (trialData.DaysLeftInTrial <= 0)
			{
				return TrialState.Expired;
			}

			return trialData.IsExtended ? TrialState.Extended : TrialState.Evaluating;
		}

		#endregion
	}
}
