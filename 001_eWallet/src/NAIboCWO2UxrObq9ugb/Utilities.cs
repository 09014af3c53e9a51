/*
 * Static helpers for a Windows Forms wallet application. They cover registry probes for installed
 * components and the Windows version, numeric-text and '&' accelerator string handling, HSL/RGB
 * colour conversion, DPI-aware sizing of cards, and query-string parsing. The methods share no
 * state; the DPI helpers all read the main window from App.Licensing.Program, and
 * GetFittedCardSize uses them for sizes it does not fit itself.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace NAIboCWO2UxrObq9ugb {
    internal class Utilities {
        /// <summary>
        /// Private, so callers cannot create instances; every member is static.
        /// </summary>
        private Utilities() {
            Startup.Initializer.EnsureInitialized();
        }
        /// <summary>
        /// Returns true only when the protocol key under HKEY_CLASSES_ROOT exists and its
        /// shell\open\command default value is a non-empty string. Each subkey it opens is closed
        /// before returning.
        /// </summary>
        public static bool IsSkypeInstalled() {
            bool flag = false;
            Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("skype");
            if (registryKey != null) {
                Microsoft.Win32.RegistryKey registryKey2 = registryKey.OpenSubKey("shell\\open\\command");
                if (registryKey2 != null) {
                    if (!string.IsNullOrEmpty((string)registryKey2.GetValue(""))) {
                        flag = true;
                    }
                    registryKey2.Close();
                }
                registryKey.Close();
            }
            return flag;
        }
        /// <summary>
        /// Null or empty input returns false. Otherwise any character outside digits, '.', ',', '-'
        /// and space returns true, so "12,5" gives false and "1e3" gives true.
        /// </summary>
        public static bool ContainsNonNumericChars(string value) {
            if (string.IsNullOrEmpty(value)) {
                return false;
            }
            string text = "0123456789.,- ";
            CharEnumerator enumerator = value.GetEnumerator();
            while (enumerator.MoveNext()) {
                if (text.IndexOf(enumerator.Current) == -1) {
                    return true;
                }
            }
            return false;
        }
        public static bool IsSpecialFieldKind(DBWalletDotNet.FieldKind kind) {
            if (kind == DBWalletDotNet.FieldKind.LongText || kind == DBWalletDotNet.FieldKind.Note) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// In Windows Forms text a single '&amp;' marks the accelerator letter, so doubling it
        /// shows a literal ampersand.
        /// </summary>
        public static string EscapeAmpersands(string text) {
            return text.Replace("&", "&&");
        }
        public static string RemoveAmpersands(string text) {
            return text.Replace("&", "");
        }
        /// <summary>
        /// Example: 0x12345678 gives 0x5678 here and 0x1234 from GetHighWord; the mask after the
        /// shift keeps the high word positive for negative input, so -1 gives 65535.
        /// </summary>
        public static int GetLowWord(int value) {
            return value & 65535;
        }
        public static int GetHighWord(int value) {
            return (value >> 16) & 65535;
        }
        /// <summary>
        /// Hue is in degrees and saturation and lightness run from 0 to 1. Each channel is
        /// formatted to two invariant decimals, parsed back and passed to Convert.ToInt32, which
        /// rounds halves to even. For example, lightness 0.5 with no saturation gives 127.5 and
        /// then 128 on every channel.
        /// </summary>
        public static Color HslToColor(double hue, double saturation, double lightness) {
            if (saturation == 0.0) {
                double num = Convert.ToInt32(double.Parse(string.Format(CultureInfo.InvariantCulture, "{0:0.00}", lightness * 255.0), CultureInfo.InvariantCulture));
                double num2 = Convert.ToInt32(double.Parse(string.Format(CultureInfo.InvariantCulture, "{0:0.00}", lightness * 255.0), CultureInfo.InvariantCulture));
                double num3 = Convert.ToInt32(double.Parse(string.Format(CultureInfo.InvariantCulture, "{0:0.00}", lightness * 255.0), CultureInfo.InvariantCulture));
                return Color.FromArgb((int)num, (int)num2, (int)num3);
            }
            // These are the two interpolation bounds of the standard HSL conversion. Trace: hue 0,
            // saturation 1, lightness 0.5 gives 1 and 0, with channel positions 1/3, 0 and 2/3
            // after wrapping, so the result is (255, 0, 0).
            double num4 = ((lightness < 0.5) ? (lightness * (1.0 + saturation)) : (lightness + saturation - lightness * saturation));
            double num5 = 2.0 * lightness - num4;
            double num6 = hue / 360.0;
            // Red is offset a third of a turn ahead of the hue and blue a third behind it.
            double[] array = new double[]
            {
                num6 + 0.3333333333333333,
                num6,
                num6 - 0.3333333333333333
            };
            // Each channel position is first wrapped into 0..1. The piecewise ramp then rises over
            // the first sixth, holds the upper bound until one half, falls until two thirds and
            // stays at the lower bound after that.
            for (int i = 0; i < 3; i++) {
                if (array[i] < 0.0) {
                    array[i] += 1.0;
                }
                if (array[i] > 1.0) {
                    array[i] -= 1.0;
                }
                if (array[i] * 6.0 < 1.0) {
                    array[i] = num5 + (num4 - num5) * 6.0 * array[i];
                } else if (array[i] * 2.0 < 1.0) {
                    array[i] = num4;
                } else if (array[i] * 3.0 < 2.0) {
                    array[i] = num5 + (num4 - num5) * (0.6666666666666666 - array[i]) * 6.0;
                } else {
                    array[i] = num5;
                }
            }
            double red = Convert.ToInt32(double.Parse(string.Format(CultureInfo.InvariantCulture, "{0:0.00}", array[0] * 255.0), CultureInfo.InvariantCulture));
            double green = Convert.ToInt32(double.Parse(string.Format(CultureInfo.InvariantCulture, "{0:0.00}", array[1] * 255.0), CultureInfo.InvariantCulture));
            double blue = Convert.ToInt32(double.Parse(string.Format(CultureInfo.InvariantCulture, "{0:0.00}", array[2] * 255.0), CultureInfo.InvariantCulture));
            return Color.FromArgb((int)red, (int)green, (int)blue);
        }
        /// <summary>
        /// Inverse of HslToColor: hue comes out in 0..360 and the others in 0..1. Pure red (255, 0,
        /// 0) gives hue 0, lightness 0.5 and saturation 1. Any grey gets hue 0 and saturation 0.
        /// </summary>
        public static void ColorToHsl(Color color, out double hue, out double saturation, out double lightness) {
            hue = 0.0;
            saturation = 0.0;
            lightness = 0.0;
            double num = color.R / 255.0;
            double num2 = color.G / 255.0;
            double num3 = color.B / 255.0;
            double num4 = Math.Max(num, Math.Max(num2, num3));
            double num5 = Math.Min(num, Math.Min(num2, num3));
            if (num4 == num5) {
                hue = 0.0;
            } else if (num4 == num && num2 >= num3) {
                hue = 60.0 * (num2 - num3) / (num4 - num5);
            } else if (num4 == num && num2 < num3) {
                // When red is the maximum and blue exceeds green, the raw hue is negative, so 360
                // moves it into range.
                hue = 60.0 * (num2 - num3) / (num4 - num5) + 360.0;
            } else if (num4 == num2) {
                hue = 60.0 * (num3 - num) / (num4 - num5) + 120.0;
            } else if (num4 == num3) {
                hue = 60.0 * (num - num2) / (num4 - num5) + 240.0;
            }
            lightness = (num4 + num5) / 2.0;
            if (lightness == 0.0 || num4 == num5) {
                saturation = 0.0;
                return;
            }
            if (0.0 < lightness && lightness <= 0.5) {
                saturation = (num4 - num5) / (num4 + num5);
                return;
            }
            if (lightness > 0.5) {
                saturation = (num4 - num5) / (2.0 - (num4 + num5));
            }
        }
        /// <summary>
        /// The position of the first '&amp;' is taken before all ampersands are stripped and the
        /// text is lower-cased and title-cased. One '&amp;' is then put back at that position, so
        /// "sa&amp;ve as" becomes "Sa&amp;ve As".
        /// </summary>
        public static string ToTitleCaseWithAccelerator(string text) {
            if (text.Contains("&")) {
                int num = text.IndexOf('&');
                text = text.Replace("&", "");
                text = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(text.ToLower());
                if (num > 0) {
                    text = text.Substring(0, num) + "&" + text.Substring(num);
                } else {
                    text = "&" + text;
                }
                return text;
            }
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(text.ToLower());
        }
        /// <summary>
        /// With no main window this returns 0, while the Scale methods return the value unchanged.
        /// 96 DPI counts as a scale of 1.
        /// </summary>
        public static float GetDpiScale() {
            if (App.Licensing.Program.MainWindow == null) {
                return 0f;
            }
            return App.Licensing.Program.MainWindow.CreateGraphics().DpiX / 96f;
        }
        public static int ScaleWidthByDpi(int value) {
            if (App.Licensing.Program.MainWindow != null) {
                Graphics graphics = App.Licensing.Program.MainWindow.CreateGraphics();
                return Convert.ToInt32((float)value * (graphics.DpiX / 96f));
            }
            return value;
        }

        public static int ScaleHeightByDpi(int value) {
            if (App.Licensing.Program.MainWindow != null) {
                Graphics graphics = App.Licensing.Program.MainWindow.CreateGraphics();
                return Convert.ToInt32((float)value * (graphics.DpiX / 96f));
            }
            return value;
        }
        /// <summary>
        /// Sizes are changed only when the card exceeds the limit values. With None, a card over
        /// either maximum is fitted inside the maxima: 400x200 into 100x100 gives 100x50. With
        /// KeepProportions, both dimensions must exceed the maxima and the opposite bound is
        /// chosen, so the same card gives 200x100.
        /// </summary>
        public static Size GetFittedCardSize(int width, int height, int maxWidth, int maxHeight, int limitWidth, int limitHeight, DBWalletDotNet.CardDownScalingType scalingType) {
            bool flag = false;
            int num = 0;
            int num2 = 0;
            if (width > limitWidth || height > limitHeight) {
                DBWalletDotNet.CardDownScalingType cardDownScalingType = scalingType;
                if (cardDownScalingType != DBWalletDotNet.CardDownScalingType.None) {
                    if (cardDownScalingType != DBWalletDotNet.CardDownScalingType.Proportional) {
                        if (cardDownScalingType == DBWalletDotNet.CardDownScalingType.KeepProportions) {
                            if (height > maxHeight && width > maxWidth) {
                                if (maxHeight * width > maxWidth * height) {
                                    num = width * maxHeight / height;
                                    num2 = maxHeight;
                                } else {
                                    num2 = height * maxWidth / width;
                                    num = maxWidth;
                                }
                                flag = true;
                            }
                        }
                    }
                } else if (height > maxHeight || width > maxWidth) {
                    if (maxHeight * width < maxWidth * height) {
                        num = width * maxHeight / height;
                        num2 = maxHeight;
                    } else {
                        num2 = height * maxWidth / width;
                        num = maxWidth;
                    }
                    flag = true;
                }
            }
            // A fitted size is returned as computed, while an unchanged size is scaled by DPI.
            Size result = default(Size);
            if (flag) {
                result = new Size(num, num2);
            } else {
                result.Width = ScaleWidthByDpi(width);
                result.Height = ScaleHeightByDpi(height);
            }
            return result;
        }
        /// <summary>
        /// Text up to and including the first '?' is dropped, then pairs are split on '&amp;' and
        /// at the first '=' only. Names and values are not URL-decoded. A part without '=' gets an
        /// empty value, so an empty query yields one entry with an empty name. NameValueCollection
        /// merges duplicate names into one comma-joined value.
        /// </summary>
        public static NameValueCollection ParseQueryString(string query) {
            NameValueCollection nameValueCollection = new NameValueCollection();
            if (query.Contains("?")) {
                query = query.Substring(query.IndexOf('?') + 1);
            }
            string[] array = Regex.Split(query, "&");
            for (int i = 0; i < array.Length; i++) {
                string[] array2 = new Regex("=").Split(array[i], 2);
                if (array2.Length == 2) {
                    nameValueCollection.Add(array2[0], array2[1]);
                } else {
                    nameValueCollection.Add(array2[0], string.Empty);
                }
            }
            return nameValueCollection;
        }
        public static string GetWindowsVersionName() {
            int major = Environment.OSVersion.Version.Major;
            int minor = Environment.OSVersion.Version.Minor;
            int build = Environment.OSVersion.Version.Build;
            string text = null;
            try {
                // If the key or value is missing, the null result throws on ToString; the catch
                // leaves text null so the suffix is skipped.
                text = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "DisplayVersion", "").ToString();
            } catch {
            }
            // A minor version of 0 is dropped, so 10.0 becomes "10"; 6.1 through 6.3 map to their
            // marketing names below.
            string text2 = ((minor == 0) ? major.ToString() : (major.ToString() + "." + minor.ToString()));
            string text3;
            switch (text2) {
            case "6.1":
                text3 = "7";
                break;
            case "6.2":
                text3 = "8";
                break;
            case "6.3":
                text3 = "8.1";
                break;
            default:
                text3 = text2;
                break;
            }
            // Both 10 and 11 report a major version of 10, so build 22000 separates them. Example:
            // build 19000 with DisplayVersion X gives "10, X, OS Build: 19000".
            if (text3 == "10" && build < 22000) {
                if (!string.IsNullOrEmpty(text)) {
                    text3 = text3 + ", " + text;
                }
                text3 = text3 + ", OS Build: " + build.ToString();
            } else if (text3 == "10" && build >= 22000) {
                text3 = "11";
                if (!string.IsNullOrEmpty(text)) {
                    text3 = text3 + ", " + text;
                }
                text3 = text3 + ", OS Build: " + build.ToString();
            }
            return text3;
        }
        public static bool IsWebView2RuntimeInstalled() {
            string value = null;
            string text = null;
            try {
                value = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\EdgeUpdate\\Clients\\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}", "pv", string.Empty).ToString();
            } catch {
            }
            try {
                text = Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\EdgeUpdate\\Clients\\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}", "pv", string.Empty).ToString();
            } catch {
            }
            return (!string.IsNullOrEmpty(value) && value != "0.0.0.0") || (!string.IsNullOrEmpty(text) && text != "0.0.0.0");
        }
        public static void OpenContactPage() {
            // Opens the address with the shell's default handler.
            System.Diagnostics.Process.Start("https://www.alnonex.com/contactus/");
        }
        public static string GetHelpFolderPath() {
            // Only builds the path under the common application data folder; it does not check
            // that the folder exists.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Fabrikam Labs\\eWallet\\Help");
        }
    }
}
