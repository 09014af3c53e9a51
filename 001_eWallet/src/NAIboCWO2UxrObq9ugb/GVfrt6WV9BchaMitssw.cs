/*
 * Another name under which callers reach two of the helpers in Utilities: the DPI scaling of a
 * height and the Windows version text. Both calls go straight to Utilities.
 */
namespace NAIboCWO2UxrObq9ugb {
    internal static class GVfrt6WV9BchaMitssw {
        /// <summary>
        /// Same as Utilities.ScaleHeightByDpi.
        /// </summary>
        public static int ScaleHeightByDpi(int value) {
            return Utilities.ScaleHeightByDpi(value);
        }

        /// <summary>
        /// Same as Utilities.GetWindowsVersionName.
        /// </summary>
        public static string GetWindowsVersionName() {
            return Utilities.GetWindowsVersionName();
        }
    }
}
