/*
 * Discovery of devices to sync with: iPhones and Android devices on the network (over Bonjour),
 * Android devices on USB, BlackBerry devices and Windows Mobile partnerships. This build has none
 * of the services or drivers these need, so every lookup finds no device and the events are never
 * raised; the setup dialogs then take their "no device found" paths.
 */
using System;
using System.Net;

#pragma warning disable 0067

namespace SyncDotNet
{
    public static class AvailableTargets
    {
        /// <summary>
        /// Raised on a background thread when an iPhone starts broadcasting.
        /// </summary>
        public static event EventHandler BroadcastingIPhoneAdd;

        /// <summary>
        /// Raised on a background thread when an Android device starts broadcasting.
        /// </summary>
        public static event EventHandler BroadcastingAndroidAdd;

        /// <summary>
        /// iPhones broadcasting on the network; throws BonjourNotRunningException when Bonjour is missing.
        /// </summary>
        public static IPhoneTarget[] GetBroadcastingIPhone()
        {
            if (!Main.IsBonjourInstalled)
                throw new BonjourNotRunningException();
            return new IPhoneTarget[0];
        }

        /// <summary>
        /// Android devices broadcasting on the network; throws BonjourNotRunningException when Bonjour is missing.
        /// </summary>
        public static AndroidWirelessTarget[] GetBroadcastingAndroid()
        {
            if (!Main.IsBonjourInstalled)
                throw new BonjourNotRunningException();
            return new AndroidWirelessTarget[0];
        }

        /// <summary>
        /// The iPhone at the given address, or null when none answers.
        /// </summary>
        public static IPhoneTarget GetBroadcastingIPhoneFromIPAddress(IPAddress address)
        {
            return null;
        }

        /// <summary>
        /// The Android device at the given address, or null when none answers.
        /// </summary>
        public static AndroidWirelessTarget GetBroadcastingAndroidFromIPAddress(IPAddress address)
        {
            return null;
        }

        public static WindowsMobileTarget[] GetWindowsMobile()
        {
            return new WindowsMobileTarget[0];
        }

        public static BlackBerryTarget[] GetBlackBerry()
        {
            return new BlackBerryTarget[0];
        }

        /// <summary>
        /// Android devices on USB; never null.
        /// </summary>
        public static AndroidTarget[] GetConnectedAndroid()
        {
            return new AndroidTarget[0];
        }
    }
}
