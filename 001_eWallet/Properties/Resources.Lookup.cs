/*
 * Hand-written part of the resource class: the members that the code reaches in forms the
 * resource generator does not make (a second name for the ResourceManager, used to load
 * images by name, and the resources that the code calls as methods).
 */
using System.Drawing;
using System.Resources;

namespace eWallet.Properties
{
    internal partial class Resources
    {
        /// <summary>
        /// The resource manager, under the name the code uses to load images by name.
        /// </summary>
        internal static ResourceManager ResourceLookup
        {
            get { return ResourceManager; }
        }

        /// <summary>Windows Mobile device image.</summary>
        internal static Bitmap WindowsMobileImage() { return GetBitmap("WindowsMobileImage"); }

        /// <summary>BlackBerry device image.</summary>
        internal static Bitmap BlackBerryImage() { return GetBitmap("BlackBerryImage"); }

        /// <summary>iPhone device image.</summary>
        internal static Bitmap IPhoneImage() { return GetBitmap("IPhoneImage"); }

        /// <summary>Another computer image.</summary>
        internal static Bitmap AnotherComputerImage() { return GetBitmap("AnotherComputerImage"); }

        /// <summary>Remote location image.</summary>
        internal static Bitmap RemoteLocationImage() { return GetBitmap("RemoteLocationImage"); }

        /// <summary>Android device image.</summary>
        internal static Bitmap AndroidImage() { return GetBitmap("AndroidImage"); }

        /// <summary>Format of the warning for a URL field that holds no valid address; {0} is the field's label.</summary>
        internal static string UrlFieldWarningFormat() { return ResourceManager.GetString("UrlFieldWarningFormat", resourceCulture); }

        /// <summary>Caption of the warning for a URL field that holds no valid address.</summary>
        internal static string UrlFieldWarningCaption() { return ResourceManager.GetString("UrlFieldWarningCaption", resourceCulture); }

        static Bitmap GetBitmap(string name)
        {
            return (Bitmap)ResourceManager.GetObject(name, resourceCulture);
        }
    }
}
