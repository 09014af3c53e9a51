/*
 * Module-level functions of the sync library: whether Bonjour is installed, the wallet format
 * version for wallets the sync writes, the sync progress on its 0-50 scale, the device id kept per
 * cloud service, and the flags of a cloud wallet and of the cloud caches.
 */
using System;
using Microsoft.Win32;

public static unsafe class Module1
{
    /// <summary>
    /// A cloud wallet container as it is held in memory while it is worked on.
    /// </summary>
    public struct CloudWallet
    {
        internal int hasPassword;
        internal int locked;
        internal ulong deviceId;
    }

    /// <summary>
    /// Whether Bonjour (needed to find devices on the network) is installed: never in this build.
    /// </summary>
    public static bool chd()
    {
        return false;
    }

    /// <summary>
    /// Sets the format version of the wallets that the sync writes.
    /// </summary>
    public static void cgy(int version)
    {
        DBWalletDotNet.WalletBase.DefaultDbVersion = version;
    }

    /// <summary>
    /// The sync progress on a 0-50 scale.
    /// </summary>
    public static int bib(rHRXvhKbVYcqsS6g2MwSWilhWe* calculator)
    {
        if (calculator == null || calculator->total <= 0)
            return 0;
        int done = Math.Min(calculator->done, calculator->total);
        return done * 50 / calculator->total;
    }

    public static bool getHasPassword(CloudWallet* wallet)
    {
        return wallet->hasPassword != 0;
    }

    /// <summary>
    /// Removes the device id from the cloud wallet; 0 when it held it.
    /// </summary>
    public static int removeDeviceID(CloudWallet* wallet, ulong deviceId)
    {
        if (wallet->deviceId != deviceId)
            return 1;
        wallet->deviceId = 0;
        return 0;
    }

    public static int unlockCloudWallet(CloudWallet* wallet)
    {
        wallet->locked = 0;
        return 0;
    }

    public static ulong getDeviceIDKey()
    {
        return ReadDeviceId("DropboxDeviceId");
    }

    public static void setDeviceIDKey(ulong deviceId)
    {
        WriteDeviceId("DropboxDeviceId", deviceId);
    }

    public static ulong cga()
    {
        return ReadDeviceId("GDriveDeviceId");
    }

    public static void cfz(ulong deviceId)
    {
        WriteDeviceId("GDriveDeviceId", deviceId);
    }

    public static ulong ciq()
    {
        return ReadDeviceId("OneDriveDeviceId");
    }

    public static void cip(ulong deviceId)
    {
        WriteDeviceId("OneDriveDeviceId", deviceId);
    }

    /// <summary>
    /// Cancels the requests of a Google Drive cache.
    /// </summary>
    public static void cgb(Gdo1MPTgf.aZEhnl* cache)
    {
        cache->cancelled = 1;
    }

    /// <summary>
    /// Cancels the requests of a OneDrive cache.
    /// </summary>
    public static void cit(pp* cache)
    {
        cache->cancelled = 1;
    }

    /// <summary>
    /// Whether a OneDrive cache got a new refresh token.
    /// </summary>
    public static bool cis(pp* cache)
    {
        return cache->refreshTokenUpdated != 0;
    }

    private static ulong ReadDeviceId(string valueName)
    {
        using (RegistryKey key = ka6g7JAJlU9XWPxvYacJa1Ic.wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BVd1IThWfFfMiJcwpB89JUi())
        {
            object value = key.GetValue(valueName);
            return value is long ? unchecked((ulong) (long) value) : 0UL;
        }
    }

    private static void WriteDeviceId(string valueName, ulong deviceId)
    {
        using (RegistryKey key = ka6g7JAJlU9XWPxvYacJa1Ic.wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BVd1IThWfFfMiJcwpB89JUi())
        {
            key.SetValue(valueName, unchecked((long) deviceId), RegistryValueKind.QWord);
        }
    }
}
