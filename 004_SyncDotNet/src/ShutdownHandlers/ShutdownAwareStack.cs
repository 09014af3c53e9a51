/*
 * Keeps a single process-wide stack of EventHandler callbacks that run when the AppDomain unloads
 * or the process exits. The private constructor subscribes OnShutdown to both events. SafePush
 * adds a handler under a shared lock after preparing it for constrained execution, and OnShutdown
 * invokes every handler under the same lock. Stack enumeration runs from the newest entry to the
 * oldest, so the last handler pushed runs first. Handlers are never popped, so each raised event
 * runs all of them again.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace ShutdownHandlers
{
    internal class ShutdownAwareStack : Stack
    {
        /// <summary>
        /// Shared by SafePush and OnShutdown, so a push cannot change the stack while it is being
        /// enumerated, which would make the enumerator throw.
        /// </summary>
        private static object lockObject;

        internal static ShutdownAwareStack Instance;

        [SecuritySafeCritical]
        internal void SafePush(EventHandler handler)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                // The ref flag lets the finally block exit the monitor only when the lock was
                // actually taken.
                Monitor.Enter(lockObject, ref lockTaken);
                // Prepares the delegate ahead of time so it can run inside the constrained region
                // during shutdown.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(lockObject);
                }
            }
        }

        [SecurityCritical]
        static ShutdownAwareStack()
        {
            // Assigned before Instance, so the lock exists before any handler can be pushed.
            lockObject = new object();
            Instance = new ShutdownAwareStack();
        }

        [SecuritySafeCritical]
        private ShutdownAwareStack()
        {
            EventHandler handler = new EventHandler(OnShutdown);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [SecurityCritical]
        [PrePrepareMethod]
        private void OnShutdown(object sender, EventArgs e)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(lockObject, ref lockTaken);
                // Enumerates from top to bottom of the stack, in reverse push order.
                var enumerator = GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        ((EventHandler)enumerator.Current)(sender, e);
                    }
                }
                finally
                {
                    var disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(lockObject);
                }
            }
        }
    }
}
