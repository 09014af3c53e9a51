/*
 * Tracks a trial by counting the distinct calendar days the program is launched. It keeps the last
 * launch date, an extended flag and the day count under one current-user registry key. The
 * constructor loads these values, UpdateLaunched counts at most once per new day, and Save writes
 * them back only after a change; the finalizer also calls Save.
 */
using System;
using Microsoft.Win32;

namespace eWallet
{
	public class TrialExpireData
	{
		private const string RegisteredDateKey = "PegXBitsW";

		// Registry location
		private const string PathRoot = @"Software\Microsoft\Pegasus";

		private const string RegisteredExtendedKey = "PegXBitsV";

		private const string RegisteredDateKeyExtension1 = "PegXBitsW";

		// Trial period in days
		public const int TrialPeriod = 30;

		// Extended trial period in days
		private const int ExtendedTrialPeriod = 30;
		public const int WarnPeriod = 5;
		// Class members

		private DateTime _registeredDate;

		private bool _registeredExtended;

		private int _numberOfDaysLaunched;

		private bool _updated;

		public TrialExpireData()
		{
			Restore();
		}

		// Destructor

		~TrialExpireData()
		{
			Save(false);
		}

		public bool IsExtended
		{
			get { return _registeredExtended; }
		}

		public int DaysLeftInTrial
		{
			get
			{
				if (_registeredExtended)
				{
					// With the trial extended, ExtendTrial's count of 31 gives 30 + 30 - 31 + 1 =
					// 30 days left.
					return ExtendedTrialPeriod + TrialPeriod - _numberOfDaysLaunched + 1;
				}
				// With no days counted this gives 31, and after 30 counted days it gives 1.
				return TrialPeriod - _numberOfDaysLaunched + 1;
			}
		}

		public bool UpdateLaunched() // returns true if same as last saved date
		{
			DateTime thisDate = DateTime.Now;
			if (_registeredDate.Day == thisDate.Day && _registeredDate.Month == thisDate.Month &&
				_registeredDate.Year == thisDate.Year)
			{
				return true;
			}
			// Counting stops once days left falls to -1, so an unextended count tops out at 32.
			if (DaysLeftInTrial > -1)
			{
				_numberOfDaysLaunched++;
			}
			_registeredDate = DateTime.Now;
			_updated = true;
			return false;
		}

		// Save values to registry

		public bool Save(bool expired)
		{
			if (_updated == false)
			{
				return true;
			} // no save required
			RegistryKey hKey = Registry.CurrentUser.CreateSubKey(PathRoot);
			if (hKey == null)
			{
				return false;
			}
			// get value to save
			long longDate = expired ? 0 : _registeredDate.ToBinary();
			hKey.SetValue(RegisteredDateKey, longDate, RegistryValueKind.QWord);
			// store data at key XW
			string RegisteredExtendedString = RegisteredDateKey + "X";
			hKey.SetValue(RegisteredExtendedString, Convert.ToUInt32(_registeredExtended), RegistryValueKind.DWord);
			// store data at key XY
			string NumberOfDaysLaunchedString = RegisteredDateKey + "Y";
			hKey.SetValue(NumberOfDaysLaunchedString, _numberOfDaysLaunched, RegistryValueKind.DWord);

			_updated = false;
			hKey.Close();
			return true;
		}

		public void IncrementNumberOfDaysLaunched(int value)
		{
			if (value < 0 || value > 100)
			{
				return;
			}
			// Adds one less than asked because the zeroed date saved below makes the next restored
			// launch add the last day.
			_numberOfDaysLaunched += value - 1;
			_updated = true;
			Save(true);
		}

		// Restore values from registry

		private bool Restore()
		{
			RegistryKey hKey = Registry.CurrentUser.CreateSubKey(PathRoot);
			if (hKey == null)
			{
				return false;
			}
			long longDate = Convert.ToInt64(hKey.GetValue(RegisteredDateKey, 0));
			_registeredDate = DateTime.FromBinary(longDate);
			// get data at key XW
			string RegisteredExtendedString = RegisteredDateKey + "X";
			// A missing value reads as 0, and any stored value other than 1 means not extended.
			int temp = Convert.ToInt32(hKey.GetValue(RegisteredExtendedString, 0));
			_registeredExtended = (temp == 1);
			// get data at key XY
			string NumberOfDaysLaunchedString = RegisteredDateKey + "Y";
			_numberOfDaysLaunched = Convert.ToInt32(hKey.GetValue(NumberOfDaysLaunchedString, 0));
			hKey.Close();

			return true;
		}

		public void ExtendTrial()
		{
			if (_registeredExtended == false)
			{
				_registeredExtended = true;
				// This only changes memory and marks it dirty, so Save must still run for the
				// change to persist.
				_numberOfDaysLaunched = TrialPeriod + 1;
				_updated = true;
			}
		}
	}
}
