/*
 * Lets running copies of the program tell each other that a sync is starting or has ended, over
 * one named pipe per process. Each instance starts a background thread that serves a pipe named
 * from its own process id and turns each received line into an OnSyncStarting or OnSyncEnded
 * event. On the sending side, NotifyInstances takes a machine-wide named mutex, connects to every
 * process pipe it can reach and sends the message. For a starting sync the sender waits for each
 * listener's answer, which the OnSyncStarting handlers decide through SyncStartingEventArgs.
 * Handlers run on the listener thread, not on the thread that subscribed.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Diagnostics;
using System.Globalization;

namespace SyncDotNet
{
    public partial class Notifier : IDisposable
    {
        #region IDisposable implementation


        private void ReleaseOnDispose()
        {
            this.Shutdown();
        }

        private void ReleaseOnFinalize()
        {
            this.Shutdown();
        }

        /// <summary>
        /// Both the explicit path and the finalizer path end in Shutdown, so the same teardown
        /// happens whichever way the object is released.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                this.ReleaseOnDispose();
            else
                this.ReleaseOnFinalize();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize((object)this);
        }
        #endregion
        public event EventHandler<SyncStartingEventArgs> OnSyncStarting
        {
            add
            {
                // Handlers live in a plain multicast delegate field: Combine with a null field
                // yields value itself, and removing the last handler leaves null, which the
                // raising code checks for.
                this.syncStartingHandlers = (EventHandler<SyncStartingEventArgs>) Delegate.Combine(this.syncStartingHandlers, value);
            }
            remove
            {
                this.syncStartingHandlers = (EventHandler<SyncStartingEventArgs>) Delegate.Remove(this.syncStartingHandlers, value);
            }
        }
        public event EventHandler OnSyncEnded
        {
            add
            {
                this.syncEndedHandlers = (EventHandler) Delegate.Combine(this.syncEndedHandlers, value);
            }
            remove
            {
                this.syncEndedHandlers = (EventHandler) Delegate.Remove(this.syncEndedHandlers, value);
            }
        }
        public Notifier()
        {
            this.stopListening = false;
            // The per-process mutex name embeds the process id, so each instance owns a distinct
            // one; the notify mutex uses the shared name that NotifyInstances waits on.
            this.instanceMutex = new Mutex(false, GetMutexName(Process.GetCurrentProcess().Id));
            this.notifyMutex = new Mutex(false, "eWalletSyncNotify");
            Thread thread = new Thread(new ThreadStart(this.ListenForNotifications));
            // The listener must not keep the process alive once the program's window is gone.
            thread.IsBackground = true;
            this.listenerThread = thread;
            thread.Start();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static Boolean NotifyInstances(String processName, Notification notification)
        {
            NamedPipeClientStream s = null;
            // The shared named mutex makes senders that use this name take turns.
            Mutex mutex = new Mutex(false, "eWalletSyncNotify");
            try
            {
                mutex.WaitOne();
                Process[] processes = Process.GetProcesses();
                for (int index = 0; index < processes.Length; ++index)
                {
                    Process process = processes[index];
                    // A running instance is found by its listening pipe: under Mono neither named
                    // mutexes nor the names of other processes are seen across processes.
                    {
                        s = new NamedPipeClientStream(GetPipeName(process.Id));
                        try
                        {
                            // A zero timeout passes over a process without a listening pipe at
                            // once, instead of blocking the scan.
                            s.Connect(0);
                        }
                        catch (TimeoutException)
                        {
                            s.Close();
                            continue;
                        }
                        if (notification == Notification.SyncStarting)
                        {
                            StreamWriter streamWriter = new StreamWriter((Stream) s);
                            streamWriter.WriteLine("STARTING");
                            streamWriter.Flush();
                            // A listener that answers BUSY, or closes without a line so that
                            // ReadLine gives null, makes the whole call return false at once, and
                            // the remaining processes are not notified.
                            if (new StreamReader((Stream) s).ReadLine() != "READY")
                                return false;
                        }
                        else
                        {
                            StreamWriter streamWriter = new StreamWriter((Stream) s);
                            streamWriter.WriteLine("ENDED");
                            streamWriter.Flush();
                        }
                        s.Close();
                    }
                }
                // True means each reachable listener either got ENDED or answered READY; processes
                // without a pipe do not count against the result.
                return true;
            }
            finally
            {
                // The finally block also runs on the early false return, so the pipe is closed and
                // the mutex released on that path too.
                if (s != null)
                    s.Close();
                if (mutex != null)
                {
                    mutex.ReleaseMutex();
                    mutex.Close();
                }
            }
        }

        private void ListenForNotifications()
        {
            while (true)
            {
                // Pipe access rules exist only on Windows; elsewhere the pipe keeps the default access.
                PipeSecurity pipeSecurity = Environment.OSVersion.Platform == PlatformID.Win32NT ? new PipeSecurity() : null;
                if (pipeSecurity != null)
                {
                SecurityIdentifier securityIdentifier;
                using (WindowsIdentity currentIdentity = WindowsIdentity.GetCurrent())
                {
                    securityIdentifier = currentIdentity.User;
                }
                // Only the current user is granted access, and any caller that is logged on over
                // the network is denied.
                pipeSecurity.AddAccessRule(new PipeAccessRule((IdentityReference) securityIdentifier, PipeAccessRights.FullControl, AccessControlType.Allow));
                pipeSecurity.AddAccessRule(new PipeAccessRule((IdentityReference) new SecurityIdentifier(WellKnownSidType.NetworkSid, null), PipeAccessRights.FullControl, AccessControlType.Deny));
                }
                // A fresh server stream is made for each message, with at most two instances of
                // this pipe name and 256-byte buffers.
                using (NamedPipeServerStream serverStream = new NamedPipeServerStream(GetPipeName(Process.GetCurrentProcess().Id), PipeDirection.InOut, 2, PipeTransmissionMode.Byte, PipeOptions.None, 256, 256, pipeSecurity, HandleInheritability.None))
                {
                    try
                    {
                        serverStream.WaitForConnection();
                    }
                    catch (IOException)
                    {
                        // A failed wait ends the loop for good; a stopListening flag set from
                        // another thread is seen only after the wait returns, through a connection
                        // or this exception.
                        this.stopListening = true;
                    }
                    if (this.stopListening)
                    {
                        serverStream.Close();
                        break;
                    }
                    // The arguments start with ready set to true, so the reply is READY when there
                    // are no handlers or when none of them vetoes.
                    SyncStartingEventArgs e = new SyncStartingEventArgs();
                    if (new StreamReader((Stream) serverStream).ReadLine() == "STARTING")
                    {
                        EventHandler<SyncStartingEventArgs> evento = this.syncStartingHandlers;
                        if (evento != null)
                            evento((object) this, e);
                        StreamWriter streamWriter = new StreamWriter((Stream) serverStream);
                        String s;
                        if (e.ready)
                            s = "READY";
                        else
                            s = "BUSY";
                        streamWriter.WriteLine(s);
                        streamWriter.Flush();
                    }
                    else
                    {
                        // Any line other than STARTING, including ENDED or a null from a closed
                        // stream, is treated as the end of a sync.
                        EventHandler evento = this.syncEndedHandlers;
                        if (evento != null)
                            evento((object) this, (EventArgs) null);
                    }
                    serverStream.Close();
                }
            }
        }

        /// <summary>
        /// For process id 1234 this gives eWalletSyncNotifier-1234; the invariant culture keeps the
        /// number free of locale formatting, so the sender and the listener build the same name.
        /// </summary>
        private static String GetPipeName(Int32 processId)
        {
            Object[] objArray = new Object[1];
            objArray[0] = processId;
            return String.Format(CultureInfo.InvariantCulture, "eWalletSyncNotifier-{0}", objArray);
        }

        /// <summary>
        /// Same pattern for the per-process mutex: process id 1234 gives
        /// eWalletSyncNotifierMutx-1234.
        /// </summary>
        private static String GetMutexName(Int32 processId)
        {
            Object[] objArray = new Object[1];
            objArray[0] = processId;
            return String.Format(CultureInfo.InvariantCulture, "eWalletSyncNotifierMutx-{0}", objArray);
        }

        /// <summary>
        /// Opens or creates the same named mutex that the constructor and NotifyInstances use.
        /// </summary>
        private static Mutex CreateNotifyMutex()
        {
            return new Mutex(false, "eWalletSyncNotify");
        }

        /// <summary>
        /// Volatile, so that the listener thread sees a write made on another thread rather than a
        /// cached value.
        /// </summary>
        private volatile Boolean stopListening;
        private Thread listenerThread;
        private Mutex notifyMutex;
        private Mutex instanceMutex;
        private EventHandler<SyncStartingEventArgs> syncStartingHandlers;
        private EventHandler syncEndedHandlers;

        [SpecialName]
        public void raise_OnSyncStarting(Object obj, SyncStartingEventArgs ssea)
        {
            // Copying the field first means that a handler removed on another thread between the
            // null check and the call cannot leave a null delegate to invoke.
            EventHandler<SyncStartingEventArgs> local = this.syncStartingHandlers;
            if (local == null)
                return;
            local(obj, ssea);
        }
        [SpecialName]
        public void raise_OnSyncEnded(Object obj, EventArgs ssea)
        {
            EventHandler local = this.syncEndedHandlers;
            if (local == null)
                return;
            local(obj, ssea);
        }
    }
}
