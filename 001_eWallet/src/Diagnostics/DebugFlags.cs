/*
 * Static properties that each read or write one value under a per-user registry key on every
 * access, with nothing cached between calls. Boolean switches go through ReadFlag and WriteFlag,
 * and integer settings through ReadInt and WriteInt. All four open the key through OpenOrCreate:
 * reads open it read-only and turn a missing key or value into false or 0, while writes create the
 * key when needed. Writing false or 0 deletes the value, so the default state leaves no entry
 * behind. SyncPassiveModeFtp works differently: it uses the parent settings key and always stores
 * 0 or 1.
 */
using Microsoft.Win32;

namespace Diagnostics {
    // Flags used for debugging eWallet. They are stored in the Windows
    // Registry under the current user so that they can be toggled without
    // altering code.
    internal static class DebugFlags {
        /// <summary>
        /// With create true, CreateSubKey opens the key for writing and creates it if it is absent.
        /// With false, OpenSubKey opens it read-only and returns null when the key does not exist.
        /// The callers own the returned key and dispose of it through using.
        /// </summary>
        private static RegistryKey OpenOrCreate(bool create) {
            if (create) {
                return Registry.CurrentUser.CreateSubKey(@"Software\Calterio Software\eWallet Debug Flags");
            }
            else {
                return Registry.CurrentUser.OpenSubKey(@"Software\Calterio Software\eWallet Debug Flags");
            }
        }
        
        /// <summary>
        /// Returns false when the whole debug key is missing, so reads never create the key as a
        /// side effect.
        /// </summary>
        private static bool ReadFlag(string flag) {
            using (
            RegistryKey key = OpenOrCreate(false)) {
                if ((key == null)) {
                    return false;
                }
                
                // GetValue returns the supplied default 0 when the name is absent, so a flag that
                // was never written reads as false.
                object value = key.GetValue(flag, 0);
                if ((value == null)) {
                    return false;
                }
                
                // Only a stored integer of exactly 1 counts as true, so values such as 0, 2 or -1
                // all read false. The value is unboxed as int, so it has to be stored as an
                // integer.
                return ((int)(value) == 1);
            }
        }
        
        private static void WriteFlag(string flag, bool v) {
            using (
            RegistryKey key = OpenOrCreate(true)) {
                if (v) {
                    key.SetValue(flag, 1);
                }
                else {
                    // False removes the value rather than storing 0. The false argument makes
                    // removing a value that is already absent a no-op, so clearing an unset flag
                    // is harmless.
                    key.DeleteValue(flag, false);
                }
            }
        }
        
        /// <summary>
        /// Follows the same path as ReadFlag but returns the raw integer, with 0 for a missing key
        /// or value.
        /// </summary>
        private static int ReadInt(string flag) {
            using (
            RegistryKey key = OpenOrCreate(false)) {
                if ((key == null)) {
                    return 0;
                }
                
                object value = key.GetValue(flag, 0);
                if ((value == null)) {
                    return 0;
                }
                
                // Any stored integer comes back unchanged, for example 3 for LogSync.
                return (int)(value);
            }
        }
        
        private static void WriteInt(string flag, int v) {
            using (
            RegistryKey key = OpenOrCreate(true)) {
                // Zero deletes the value, so 0 and never-set are the same state. For example,
                // setting LogSync to 5 stores 5, and a later set to 0 removes the name entirely.
                if ((v != 0)) {
                    key.SetValue(flag, v);
                }
                else {
                    key.DeleteValue(flag, false);
                }
            }
        }
        
        public static int LogSync {
            get {
                return ReadInt("LogSync");
            }
            set {
                WriteInt("LogSync", value);
            }
        }
        
        public static int OverrideAutoPass {
            get {
                return ReadInt("OverrideAutoPass");
            }
            set {
                WriteInt("OverrideAutoPass", value);
            }
        }
        
        public static bool SkipLongUnitTests {
            get {
                return ReadFlag("SkipLongUnitTests");
            }
            set {
                WriteFlag("SkipLongUnitTests", value);
            }
        }
        
        public static bool EnableClipboardUnitTests {
            get {
                return ReadFlag("EnableClipboardUnitTests");
            }
            set {
                WriteFlag("EnableClipboardUnitTests", value);
            }
        }
        
        public static bool ExceptionOutsideApplicationRun {
            get {
                return ReadFlag("ExceptionOutsideApplicationRun");
            }
            set {
                WriteFlag("ExceptionOutsideApplicationRun", value);
            }
        }
        
        public static bool ExceptionMainThread {
            get {
                return ReadFlag("ExceptionMainThread");
            }
            set {
                WriteFlag("ExceptionMainThread", value);
            }
        }
        
        public static bool ExceptionOtherThread {
            get {
                return ReadFlag("ExceptionOtherThread");
            }
            set {
                WriteFlag("ExceptionOtherThread", value);
            }
        }
        
        public static bool ExceptionBonjourThread {
            get {
                return ReadFlag("ExceptionBonjourThread");
            }
            set {
                WriteFlag("ExceptionBonjourThread", value);
            }
        }

        public static bool CRuntimeErrorPureVirtual {
            get {
                return ReadFlag("CRuntimeErrorPureVirtual");
            }
            set {
                WriteFlag("CRuntimeErrorPureVirtual", value);
            }
        }
        
        public static bool CRuntimeErrorInvalidParameter {
            get {
                return ReadFlag("CRuntimeErrorInvalidParameter");
            }
            set {
                WriteFlag("CRuntimeErrorInvalidParameter", value);
            }
        }
        
        public static bool FixCardErrors {
            get {
                return ReadFlag("FixCardErrors");
            }
            set {
                WriteFlag("FixCardErrors", value);
            }
        }
        
        public static bool VersionOnTitleBar {
            get {
                return ReadFlag("VersionOnTitleBar");
            }
            set {
                WriteFlag("VersionOnTitleBar", value);
            }
        }
        
        public static bool ExceptionInExceptionHandler {
            get {
                return ReadFlag("ExceptionInExceptionHandler");
            }
            set {
                WriteFlag("ExceptionInExceptionHandler", value);
            }
        }
        
        internal static int DebugFlagsActiveTab {
            get {
                return ReadInt("DebugFlagsActiveTab");
            }
            set {
                WriteInt("DebugFlagsActiveTab", value);
            }
        }
        
        /// <summary>
        /// There is no setter, so DevMode changes only when the registry value is edited from
        /// outside this class. It reads 0 when the value is absent.
        /// </summary>
        internal static int DevMode {
            get {
                return ReadInt("DevMode");
            }
        }
        
        internal static bool IgnoreBonjour {
            get {
                return ReadFlag("IgnoreBonjour");
            }
            set {
                WriteFlag("IgnoreBonjour", value);
            }
        }
        
        internal static bool TimeoutAutoPassInfo {
            get {
                return ReadFlag("TimeoutAutoPassInfo");
            }
            set {
                WriteFlag("TimeoutAutoPassInfo", value);
            }
        }
        
        public static bool ForceOrdinalComparisonForSorting {
            get {
                return ReadFlag("ForceOrdinalComparisonForSorting");
            }
            set {
                WriteFlag("ForceOrdinalComparisonForSorting", value);
            }
        }
        
        public static bool SyncPassiveModeFtp {
            get {
                // This does not warrant a debug flag, but this module is a convenient way to grab and store registry keys
                using (
                RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Calterio Software\eWallet")) {
                    if ((key == null)) {
                        return false;
                    }
                    
                    // This reads from the parent settings key, not the debug subkey, and passes no
                    // default, so a missing value comes back null and reads as false.
                    object value = key.GetValue("SyncPassiveModeFtp");
                    if ((value == null)) {
                        return false;
                    }
                    
                    return ((int)(value) == 1);
                }
            }
            set {
                using (
                RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Calterio Software\eWallet")) {
                    // Unlike WriteFlag, false is stored as 0 instead of deleting the value, and
                    // the parent key is created if it is missing.
                    key.SetValue("SyncPassiveModeFtp", (value ? 1 : 0));
                }
            }
        }
    }
}
