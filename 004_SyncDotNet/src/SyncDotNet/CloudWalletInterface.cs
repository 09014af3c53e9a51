/*
 * Abstract operations on one wallet stored in the cloud: password and hint checks, a password
 * change, extracting the wallet to a local file, and setting or removing this device's name and
 * ID. Boolean results and flags are marshalled as single-byte values.
 */
using System.Runtime.InteropServices;

namespace SyncDotNet
{
    public abstract class CloudWalletInterface
    {
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool DoesCloudWalletHavePassword();
        public abstract string GetHint();
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool IsPasswordValid(string passwordToValidate);
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool ChangeCloudWalletPassword([MarshalAs(UnmanagedType.U1)] bool setNoPassword, string newPassword, string newHint, string currentLocalPassword);
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool ExtractWalletToFile(string extractedWalletFileSpec, string cloudWalletPassword);
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool SetDeviceName(string deviceName, [MarshalAs(UnmanagedType.U1)] bool upload);
        public abstract void RemoveDeviceId([MarshalAs(UnmanagedType.U1)] bool upload);

        public CloudWalletInterface()
        {
        }
    }
}
