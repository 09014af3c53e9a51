namespace App.UpdateChecks {
    internal class FeatureFlagChecks {
        public static bool IsAulFlagSet () {
            if (RegistryData.RegistryStore.GetIntSetting ("AUL") == 1) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// True when the AUL flag turns the automatic update check off.
        /// </summary>
        public static bool IsUpdateCheckDisabled () {
            return IsAulFlagSet ();
        }
        public static bool IsCrlFlagSet () {
            if (RegistryData.RegistryStore.GetIntSetting ("CRL") == 1) {
                return true;
            }
            return false;
        }
    }
}
