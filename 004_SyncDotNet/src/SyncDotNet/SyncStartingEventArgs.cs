/*
 * Event data through which OnSyncStarting handlers answer whether this instance is ready for
 * another sync.
 */
using System;
using System.Runtime.InteropServices;

namespace SyncDotNet
{
    public class SyncStartingEventArgs : EventArgs
    {
        public Boolean Ready {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return this.ready;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                // Ready can only be cleared: once any handler sets it to false, a later true is
                // ignored.
                if (value)
                    return;
                this.ready = false;
            }
        }


        internal Boolean ready = true;
    }
}
