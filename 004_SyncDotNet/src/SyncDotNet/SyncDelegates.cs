/*
 * Callbacks that PerformSync makes to the program while it runs.
 * ReportProgress: progress in percent; returns true once the user has cancelled.
 * CreateNonexistentWallet: the local wallet is missing; returns true to create it from the target's copy.
 * IPhoneNotReady / AndroidWirelessNotReady: the device was not found; returns null to cancel, "" to
 * look again, or an IP address to try.
 * AskForPassword: a server needs a password; returns it, or "" to cancel.
 * AndroidNotReady: a USB device is not connected; returns true to retry.
 * DropboxLoginPrompt: asks for a Dropbox login; returns true once the user has logged in.
 */
using System;
using System.Runtime.InteropServices;

namespace SyncDotNet
{
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool ReportProgress(int progress);

    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool CreateNonexistentWallet(string walletName, string location);

    public delegate string IPhoneNotReady(string iPhoneName, int retryCount, [MarshalAs(UnmanagedType.U1)] bool showNotDetectedMessage);

    public delegate string AndroidWirelessNotReady(string deviceName, int retryCount, [MarshalAs(UnmanagedType.U1)] bool showNotDetectedMessage);

    public delegate string AskForPassword(string locationName, [MarshalAs(UnmanagedType.U1)] bool lastPasswordReturnedWasWrong);

    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool AndroidNotReady(string androidName, [MarshalAs(UnmanagedType.U1)] bool isConnectedAndroidWithSameDeviceName);

    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool DropboxLoginPrompt();
}
