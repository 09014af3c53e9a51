namespace App.UpdateChecks {
    internal class FeatureFlagChecks {
        public static bool IsAulFlagSet () {
            if (RegistryData.RegistryStore.GetIntSetting ("AUL") == 1) {
                return true;
            }
            return false;
        }
        public static bool IsCrlFlagSet () {
            if (RegistryData.RegistryStore.GetIntSetting ("CRL") == 1) {
                return true;
            }
            return false;
        }
    }
}
