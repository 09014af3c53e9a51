using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using eWallet.Properties;
using App.Storage;

namespace eWallet
{
    public sealed class CardIcons
    {
        #region Object Properties
        private CardIcons() { }

        // COLLECTIONS
        private static ImageList smallCardIconImageList = null;
        private static ImageList largeCardIconImageList = null;
        private static System.Collections.ArrayList customCardIcons = null;
        private static Dictionary<string, int> customCardIconsLookupTable = new Dictionary<string, int>();

        // PROPERTIES
        private static int customIconFileCount = 0;

        /// <summary>
        /// Detailed list view images (16x16)
        /// </summary>
        public static ImageList SmallCardIconImageList
        {
            get
            {
                if (smallCardIconImageList == null)
                {
                    LoadIconImages();
                }
                return smallCardIconImageList;
            }
        }
        /// <summary>
        /// Large icon view images (32x32)
        /// </summary>
        public static ImageList LargeCardIconImageList
        {
            get
            {
                if (largeCardIconImageList == null)
                {
                    LoadIconImages();
                }
                return largeCardIconImageList;
            }
        }
        /// <summary>
        /// Readonly list of the names of custom icon files
        /// </summary>
        public static ArrayList CustomCardIcons
        {
            get { return customCardIcons; }
        }
        /// <summary>
        /// Readonly count of the the custom card icon files
        /// </summary>
        public static int CustomIconFileCount
        {
            get { return customIconFileCount; }
        }
        /// <summary>
        /// Readonly lookup of custom card icon names
        /// Key = icon file name
        /// Value = SmallCardIconImageList icon index image
        /// </summary>
        public static Dictionary<string, int> customCardIconsLookup
        {
            get { return customCardIconsLookupTable; }
            private set { customCardIconsLookupTable = value; }
        }

        // INSTANCE VARIABLES
        private static string[] cardIconNames = { "Wallet", "Category", "Card", "CreditCards", "Money", "FreeForm",
                    "Contact", "Passwords", "Passport", "Car", "Health", "SocialSecurity", "DriversLicense", "Library",
                    "Membership", "CallingCard", "Voting", "Insurance", "Phone", "Clothes", "GeneralPurpose", "Notes", "SerialNumber",
                    "Pictures", "Visa", "MasterCard", "Finances", "Travel", "Government", "Important", "Buildings", "Web", "CombinationLock",
                    "Software", "Personal", "Work", "LensPrescription", "Info", "Prescription", "Identification", "Computer", "MobilePhone",
                    "AmericanExpress", "Euro", "Pound", "Star", "iPhone", "iPod" };

        public static string EmojiIconPrefix = "unicode:";
        private static string emojiIndexKeyPrefix = "unicode-index:";
        private static string smileyFaceEmojiString = "unicode:🙂";

        public static string SmileyFaceEmojiString
        {
            get { return smileyFaceEmojiString; }
        }

        public class CustomCardIconData
        {
            public CustomCardIconData(int index, string iconName)
            {
                // set values passed in via the constructor
                _index = index;
                _customIconName = iconName;
            }
            // PROPERTIES
            private int _index;
            private string _customIconName = string.Empty;

            /// <summary>
            /// Returns zero-based index of the image in the associated imageList.
            /// </summary>
            public int Index
            {
                get { return _index; }
            }

            /// <summary>
            /// Returns name of the custom card icon file
            /// </summary>
            public string IconName
            {
                get { return _customIconName; }
            }
        }
        #endregion Object Properties

        public static string GetCardIconResourceName(int index)
        {
            return cardIconNames[index];
        }

        static CardIcons()
        {

        }

        #region Icon Extraction
        private static bool LoadIconImages()
        {
            bool initSmallList = false;
            bool initLargeList = false;
            string iconPrefix = Settings.Default.UseClassicIcons ? "" : "icon2015_";
            if (smallCardIconImageList == null)
            {
                smallCardIconImageList = new ImageList();
                smallCardIconImageList.ImageSize = new Size(16, 16);
                smallCardIconImageList.ColorDepth = ColorDepth.Depth32Bit;
                smallCardIconImageList.Images.Clear();
                initSmallList = true;
            }
            if (largeCardIconImageList == null)
            {
                largeCardIconImageList = new ImageList();
                largeCardIconImageList.ImageSize = new Size(32, 32);
                largeCardIconImageList.ColorDepth = ColorDepth.Depth32Bit;
                largeCardIconImageList.Images.Clear();
                initLargeList = true;
            }
            foreach (string name in cardIconNames)
            {
                object imgObj;
                if (initSmallList)
                {
                    imgObj = Resources.ResourceLookup.GetObject(iconPrefix + name + "16");
                    SmallCardIconImageList.Images.Add(name, (Image)imgObj);
                }
                if (initLargeList)
                {
                    imgObj = Resources.ResourceLookup.GetObject(iconPrefix + name + "32");
                    LargeCardIconImageList.Images.Add(name, (Image)imgObj);
                }
            }

            // load custom card icons at runtime
            LoadCustomCardIconFilesList();

            return true;
        }

        // loads any custom icon files (*.ico) from the custom icons directory
        // Call this method after the compiled card icons have been loaded.
        private static void LoadCustomCardIconFilesList()
        {
            string[] files = null;
            try
            {
                files = System.IO.Directory.GetFiles(
                    AppFolders.GetCustomIconsPath(true), "*.ico");
            }
            catch (System.IO.IOException)
            {
                // Unable to get a list of files from the custom card icons directory
                return;
            }
            foreach (string filePath in files)
            {
                string fileName = System.IO.Path.GetFileName(filePath);
                if (SmallCardIconImageList != null)
                {
                    Icon ico = null;
                    try
                    {
                        ico = new Icon(filePath, 16, 16);
                    }
                    catch (ArgumentException) { }
                    catch (Win32Exception) { }

                    if (ico != null)
                    {
                        SmallCardIconImageList.Images.Add(fileName, ico);
                        ico.Dispose();
                    }
                    else
                    {
                        // failed load of icon (possibly an invalid file and it wasn't an icon)
                        // so load a placeholder icon
                        SmallCardIconImageList.Images.Add(fileName, (Image)Resources.ResourceLookup.GetObject("MissingCardImage16"));
                    }
                    int index = SmallCardIconImageList.Images.IndexOfKey(fileName);
                    if (customCardIcons == null) { customCardIcons = new ArrayList(); }
                    customCardIcons.Add(new CustomCardIconData(index, fileName));

                    customCardIconsLookup.Add(fileName, index);
                }
                if (LargeCardIconImageList != null)
                {
                    Icon ico = null;
                    try
                    {
                        ico = new Icon(filePath, 32, 32);
                    }
                    catch (ArgumentException) { }
                    catch (Win32Exception) { }

                    if (ico != null)
                    {
                        LargeCardIconImageList.Images.Add(fileName, ico);
                        ico.Dispose();
                    }
                    else
                    {
                        // failed load of icon (possibly an invalid file and it wasn't an icon)
                        // so load a placeholder icon
                        LargeCardIconImageList.Images.Add((Image)Resources.ResourceLookup.GetObject("MissingCardImage32"));
                    }
                }
            }

            // store the total count of the custom icon files added to the imageList
            // because not every icon file is a valid icon, we can't rely on the images
            // count (SmallCardIconImageList.Images.Count)
            customIconFileCount = customCardIcons == null ? 0 : customCardIcons.Count;

            // Check the SmileyFaceEmojiString and bind the custom card icon lookup table indexer, if possible
            GetEmojiIconIndex(SmileyFaceEmojiString);
        }
        #endregion Icon Extraction

        #region Custom (User Defined) Icon Data
        /// <summary>
        /// Add the missing ".ico" extension to an icon
        /// </summary>
        /// <param name="iconName">Name of the icon to normalize; Emoji icon names are left unchanged</param>
        public static void NormalizeCustomIconName(ref string iconName)
        {
            if (IsEmojiIconName(iconName))
            {
                return;
            }

            if (!iconName.EndsWith(".ico", StringComparison.OrdinalIgnoreCase))
            {
                iconName += ".ico";
            }
        }

        /// <summary>
        /// Returns the ImageList icon index of the custom icon which has iconName
        /// </summary>
        /// <param name="iconName">Name (or Emoji) of the custom icon to find</param>
        /// <returns>Index, positive integer is a valid index; -1 if invalid index</returns>
        public static int GetCustomIconIndex(string iconName)
        {
            int retVal = -1;    // no index found
            if (!string.IsNullOrEmpty(iconName) && CustomCardIcons != null)
            {
                NormalizeCustomIconName(ref iconName);

                if (customCardIconsLookup.ContainsKey(iconName))
                {
                    retVal = customCardIconsLookup[iconName];
                }
            }

            if (retVal < 0)
            {
                // try Emojis
                if (IsEmojiIconName(iconName))
                {
                    retVal = GetEmojiIconIndex(iconName);
                }
            }

            return retVal;
        }

        #endregion Custom (User Defined) Icon Data

        #region Emoji Support
        /// <summary>
        /// Empty emoji will always fail
        /// </summary>
        /// <param name="iconName">Candidate emoji icon to test</param>
        /// <returns>True if iconName starts with the eWallet unicode emoji prefix</returns>
        public static bool IsEmojiIconName(string iconName)
        {
            if (string.IsNullOrEmpty(iconName))
            {
                return false;
            }

            return iconName.StartsWith(EmojiIconPrefix);
        }

        /// <summary>
        /// Returns ImageList icon index for the specified iconName
        /// </summary>
        /// <param name="iconName">eWallet icon name (or emoji string) to lookup and/or render</param>
        /// <returns>Returns the icons index in the small (and large) image lists.</returns>
        public static int GetEmojiIconIndex(string iconName)
        {
            // Emoji support is only possible on Windows 10 or higher
            var os = Environment.OSVersion.Version;
            int retVal = -1;
            if (os.Major < 10)
            {
                return retVal;
            }

            if (!IsEmojiIconName(iconName))
            {
                return -1;
            }

            if (CustomCardIcons != null && customCardIconsLookup.ContainsKey(iconName))
            {
                retVal = customCardIconsLookup[iconName];
                return retVal;
            }

            String emojiString = iconName.Substring(EmojiIconPrefix.Length);

            Bitmap smallIkona = renderEmojiIcon(emojiString, 16);
            Bitmap largeIkona = renderEmojiIcon(emojiString, 32);
            
            if (SmallCardIconImageList != null)
            {
                int emojiIndex = Emojis.FindEmojiIndexByString(emojiString);

                string emojiIndexKey = emojiIndexKeyPrefix + emojiIndex.ToString();
                SmallCardIconImageList.Images.Add(emojiIndexKey, smallIkona);
                retVal = SmallCardIconImageList.Images.IndexOfKey(emojiIndexKey);

                if (customCardIcons == null) { customCardIcons = new ArrayList(); }
                customCardIcons.Add(new CustomCardIconData(retVal, iconName));

                customCardIconsLookup.Add(iconName, retVal);
            }
            if (LargeCardIconImageList != null)
            {
                LargeCardIconImageList.Images.Add(iconName, largeIkona);
            }
            return retVal;
        }

        public static Bitmap renderEmojiIcon(string emojiString, int textSize)
        {
            Bitmap icon = CardIconsCpp.RenderEmojiIcon(emojiString, textSize);
            if (icon != null)
            {
                return icon;
            }

            // if the native renderer returns nothing, draw the string with GDI+
            Bitmap window = new Bitmap(textSize, textSize);
            using (Font font = new Font("Segoe UI Emoji", textSize - 4, GraphicsUnit.Pixel))
            using (Graphics graphic = Graphics.FromImage(window))
            using (StringFormat strFormat = new StringFormat())
            {
                RectangleF iconRect = new RectangleF(0, 0, (float)textSize, (float)textSize);
                graphic.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                strFormat.Alignment = StringAlignment.Center;
                strFormat.LineAlignment = StringAlignment.Center;
                graphic.DrawString(emojiString, font, Brushes.Black, iconRect, strFormat);
            }
            return window;
        }
        #endregion Emoji Support
    }
}
