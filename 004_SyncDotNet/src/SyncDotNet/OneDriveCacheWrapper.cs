/*
 * Managed side of a cloud-service cache that holds a native cache pointer. It builds
 * CloudServiceCloudWallet objects over itself and forwards cancellation, refresh-token checks and
 * device-id calls to Module1. Cleanup happens only when the object is disposed explicitly.
 */
using System;
using System.Runtime.InteropServices;

namespace SyncDotNet
{
    public partial class OneDriveCacheWrapper : CloudServiceCache, IDisposable
    {
        public override CloudWalletInterface createCloudWalletWithName(String cloudWalletName)
        {
            return (CloudWalletInterface)new CloudServiceCloudWallet((CloudServiceCache)this, cloudWalletName);
        }

        public override void cancelRequests()
        {
            unsafe
            {
                if (this.nativeCache != null)
                    Module1.cit(this.nativeCache);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean wasRefreshTokenUpdated()
        {
            // With no native cache there is nothing to ask, so the answer is false.
            unsafe
            {
                if ((pp*) this.nativeCache != null)
                {
                    return (Boolean) Module1.cis((pp*)this.nativeCache);
                }
            }
            return false;
        }
 
        /// <summary>
        /// Device ids go straight through Module1 and use neither target nor nativeCache.
        /// </summary>
        public override ulong GetDeviceId()
        {
            return Module1.ciq();
        }

        public override void SetDeviceId(ulong deviceId)
        {
            Module1.cip(deviceId);
        }
        #region IDisposable implementation

        /// <summary>
        /// The finalizer path, with disposing false, does no cleanup.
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

        private OneDriveTarget target;
        private unsafe pp* nativeCache;
    }
}
