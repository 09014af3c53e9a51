/*
 * Wraps one native sync session in a disposable managed object that holds raw pointers to native
 * state alongside strings naming the client, wallet and server. End closes the native session and
 * reads the handle's error and warning flags into an ErrorOrWarning value. It then calls
 * ReleaseResources. Dispose(true) first calls ServerCancel if the session was started (clientId
 * set) and then releases resources, while Dispose(false) only calls FinalizeNative. IsStarted and
 * the read-only properties report the stored fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace SyncDotNet
{
    public sealed partial class ServerSideSync : IDisposable
    {
        /// <summary>
        /// End reads the error and warning flags from this handle, and it reads them only when both
        /// this and session are non-null.
        /// </summary>
        private unsafe SyncHandle* handle;

        private unsafe bool* nativeFlag;

        private unsafe SyncHandle.SyncHandleState* handleState;

        private unsafe SyncSession* session;

        private unsafe SyncConfig* config;

        private unsafe NativeStore* store;

        private unsafe CopyBackState* copyBackState;

        private string clientId;

        private string serverName;

        private string walletName;

        private string walletPath;

        private string aspSessionId;

        private int serverIndex;

        private int syncSessionId;

        /// <summary>
        /// End returns this value, and it returns Success both when nothing went wrong and when
        /// there is no session or no handle to inspect.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public enum ErrorOrWarning : int
        {
            Success,
            IsErrors,
            IsWarnings,
            IsErrorsAndWarnings
        }

        /// <summary>
        /// Static, so a single counter is shared by every instance.
        /// </summary>
        private static int sessionCounter;

        /// <summary>
        /// Starts with every pointer and string null, so IsStarted is false until clientId is
        /// assigned, and serverIndex starts at -1 rather than 0.
        /// </summary>
        public unsafe ServerSideSync()
        {
            handle = null;
            nativeFlag = null;
            handleState = null;
            session = null;
            config = null;
            store = null;
            copyBackState = null;
            clientId = null;
            serverName = null;
            walletName = null;
            walletPath = null;
            aspSessionId = null;
            serverIndex = -1;
        }

        public unsafe ErrorOrWarning End()
        {
            ErrorOrWarning result = ErrorOrWarning.Success;
            SyncSession* currentSession = session;
            if (currentSession != null)
            {
                // The session is ended before the flags are read, so the flags are read only after
                // the session has finished.
                UnsafeNativeMethods.EndSession(currentSession);
                SyncHandle* currentHandle;
                if ((currentHandle = handle) != null)
                {
                    if (UnsafeNativeMethods.HasErrors((NativeObject*)currentHandle))
                    {
                        // Both flags set gives IsErrorsAndWarnings, and only the error flag set
                        // gives IsErrors.
                        result = ((!UnsafeNativeMethods.HasWarnings((NativeObject*)handle)) ? ErrorOrWarning.IsErrors : ErrorOrWarning.IsErrorsAndWarnings);
                    }
                    else if (UnsafeNativeMethods.HasWarnings((NativeObject*)handle))
                    {
                        result = ErrorOrWarning.IsWarnings;
                    }
                }
            }
            // Runs whether or not a session existed, so End also releases an instance that was
            // never started.
            ReleaseResources();
            return result;
        }

        private void Shutdown()
        {
            DisposeManaged();
        }

        public unsafe void SetCopyBackStatus([MarshalAs(UnmanagedType.U1)] bool copiedBackToDevice)
        {
            // The bool is marshalled as a single byte.
            UnsafeNativeMethods.SetCopiedBack((CopyBackState*)copyBackState, copiedBackToDevice);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsStarted()
        {
            // Being started means only that clientId is non-null.
            return clientId != null;
        }

        public string ClientId
        {
            get
            {
                return clientId;
            }
        }

        public string WalletName
        {
            get
            {
                return walletName;
            }
        }

        public int SyncSessionId
        {
            get
            {
                return syncSessionId;
            }
        }

        public string AspSessionId
        {
            get
            {
                return aspSessionId;
            }
        }

        private void DisposeManaged()
        {
            if (clientId != null)
            {
                // Only a started session is cancelled, and the call passes an empty string.
                ServerCancel("");
            }
            ReleaseResources();
        }

        [HandleProcessCorruptedStateExceptions]
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The managed path returns early, so FinalizeNative never runs during an explicit
            // Dispose.
            if (disposing)
            {
                DisposeManaged();
                return;
            }
            FinalizeNative();
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Stops the finalizer from running Dispose(false) after managed cleanup has already
            // run.
            GC.SuppressFinalize(this);
        }
    }
}
