/*
 * Builds, on first access, one shared image list of 16×16, 32-bit icons with one entry per device
 * name, loaded from resources under the name plus "16" and keyed by the name.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace eWallet {
  public sealed class DeviceIcons {
    static ImageList smallDeviceIconImageList;

    public enum DeviceImageName {
      PocketPC,
      Smartphone,
      Folder,
      Ftp,
      iPhone,
      BlackBerry,
      Android,
      Dropbox,
      GoogleDrive,
      OneDrive,
    }

    #region Constructors/Destructors
    /// <summary>
    /// Private, so the class is used only through its static members.
    /// </summary>
    DeviceIcons() {
    }
    #endregion Constructors/Destructors

    public static ImageList SmallDeviceIconImageList {
      get {
        if(smallDeviceIconImageList == null)
          AddImageSmall();
        return smallDeviceIconImageList;
      }
    }

    static bool AddImageSmall() {
      // The list must exist before the loop reads the property below, or the getter would call
      // back into this method.
      if(smallDeviceIconImageList == null) {
        smallDeviceIconImageList = new ImageList();
        smallDeviceIconImageList.ImageSize = new Size(16, 16);
        smallDeviceIconImageList.ColorDepth = ColorDepth.Depth32Bit;
        smallDeviceIconImageList.Images.Clear();
      }

      foreach(string name in Enum.GetNames(typeof(DeviceImageName))) {
        Object obj;
        // iPhone is the one name whose resource key differs from the pattern.
        if(name.Equals("iphone", StringComparison.OrdinalIgnoreCase))
          obj = Properties.Resources.ResourceLookup.GetObject("iPhoneAndIPad16");
        else
          obj = Properties.Resources.ResourceLookup.GetObject(name + "16");
        SmallDeviceIconImageList.Images.Add(name, (Image)obj);
      }
      return true;
    }
  }
}
