/*
 * Managed side of a cloud-service cache whose live state sits behind the nativeCache pointer.
 * Wallet creation wraps this object in a CloudServiceCloudWallet, cancellation and device-id calls
 * go through Module1, and cleanup runs only on the explicit Dispose path.
 */
using System;
using System.Runtime.InteropServices;

namespace SyncDotNet
{
    public partial class GDriveCacheWrapper : CloudServiceCache, IDisposable
    {
        public override CloudWalletInterface createCloudWalletWithName(String cloudWalletName)
        {
            return (CloudWalletInterface)new CloudServiceCloudWallet((CloudServiceCache)this, cloudWalletName);
        }

        public override void cancelRequests()
        {
            // The native cancel call is skipped while no native cache pointer is held.
            unsafe
            {
                if (this.nativeCache != null)
                    Module1.cgb(this.nativeCache);
            }
        }
        public override ulong GetDeviceId()
        {
            return Module1.cga();
        }

        public override void SetDeviceId(ulong deviceId)
        {
            Module1.cfz(deviceId);
        }
        #region IDisposable implementation
        /// <summary>
        /// A finalizer call, with disposing false, does no cleanup here.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                this.BBNPI7P0Vm5e3tTWYn1Jm6X();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize((object)this);
        }
        #endregion

        private GDriveTarget target;
        private unsafe Gdo1MPTgf.aZEhnl* nativeCache;
    }
}
