/*
 * The sync run. PerformSync syncs each wallet/target link in turn (see WalletSync), reports
 * progress on the program's ReportProgress callback (which also says when the user cancels),
 * tells the other running instances that a sync starts and ends, writes the HTML log at LogPath
 * and leaves the run's result in LastResult and LastDateTime, which are kept in the registry for
 * the next start of the program.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;

namespace SyncDotNet
{
    public static partial class Main
    {
        private static readonly Object syncLock = new Object();
        private static LastResult lastResult = LastResult.NeverSynced;
        private static DateTime? lastDateTime;
        private static String logPath;
        private static DateTime softwareUpdateTime;
        private static Int32 startupOptions;

        /// <summary>
        /// The result of the last sync run; Busy while one runs.
        /// </summary>
        public static LastResult LastResult
        {
            get { return lastResult; }
        }

        /// <summary>
        /// When the last sync run ended (UTC), or null when there has been none.
        /// </summary>
        public static DateTime? LastDateTime
        {
            get { return lastDateTime; }
        }

        /// <summary>
        /// The HTML log of the last sync run.
        /// </summary>
        public static String LogPath
        {
            get
            {
                if (logPath == null)
                    logPath = Path.Combine(SyncDataFolder, "SyncLog.html");
                return logPath;
            }
        }

        /// <summary>
        /// When the program was last updated; noted in the log.
        /// </summary>
        public static DateTime SoftwareUpdateTime
        {
            set { softwareUpdateTime = value; }
        }

        /// <summary>
        /// The folder that holds the log and the sync's own files.
        /// </summary>
        internal static String SyncDataFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SyncDotNet"); }
        }

        /// <summary>
        /// Starts the library: called once when the program starts, with its options.
        /// </summary>
        public static void H71636T79ft25kST21Pgs67P6(Int32 options)
        {
            startupOptions = options;
            try
            {
                using (RegistryKey key = ka6g7JAJlU9XWPxvYacJa1Ic.wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BVd1IThWfFfMiJcwpB89JUi())
                {
                    Object result = key.GetValue("LastSyncResult");
                    Object time = key.GetValue("LastSyncTime");
                    if (result is Int32 && time is Int64)
                    {
                        lastResult = (LastResult) (Int32) result;
                        lastDateTime = DateTime.FromBinary((Int64) time);
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
            {
            }
            initialized = true;
        }

        /// <summary>
        /// Stops the library when the program closes.
        /// </summary>
        public static void Shutdown()
        {
            lock (syncLock)
            {
                initialized = false;
            }
        }

        public static unsafe void PerformSync(WalletTargetLink[] walletTargetLinks, PerformSyncDelegates performSyncDelegates, Dictionary<String, String> cachedPasswords)
        {
            if (walletTargetLinks == null)
                throw new ArgumentNullException("walletTargetLinks");
            lock (syncLock)
            {
                DateTime started = DateTime.UtcNow;
                lastResult = LastResult.Busy;
                SyncLog log = new SyncLog();
                if (softwareUpdateTime != default(DateTime))
                    log.Info(String.Format("Program updated {0:G}.", softwareUpdateTime));
                rHRXvhKbVYcqsS6g2MwSWilhWe* progress = (rHRXvhKbVYcqsS6g2MwSWilhWe*) Marshal.AllocHGlobal(sizeof(rHRXvhKbVYcqsS6g2MwSWilhWe));
                Boolean* cancel = (Boolean*) Marshal.AllocHGlobal(sizeof(Boolean));
                progress->done = 0;
                progress->total = Math.Max(1, walletTargetLinks.Length) * 1000;
                *cancel = false;
                ReportProgressTimerHandler handler = performSyncDelegates.reportProgress == null ? null : new ReportProgressTimerHandler(progress, performSyncDelegates.reportProgress, cancel);
                Timer timer = handler == null ? null : new Timer(handler.Delegate, null, 250, 250);
                Int32 synced = 0, failed = 0, cancelled = 0;
                Boolean localChanged = false;
                Boolean notified = NotifyInstances(Notification.SyncStarting, log);
                try
                {
                    if (!notified)
                    {
                        log.Error("Another running copy of the program could not close its wallet; nothing was synced.");
                        ++failed;
                    }
                    for (Int32 index = 0; notified && index < walletTargetLinks.Length; ++index)
                    {
                        progress->done = index * 1000;
                        if (handler != null)
                            handler.Delegate(null);
                        if (*cancel)
                        {
                            log.Warning("The sync was cancelled.");
                            ++cancelled;
                            break;
                        }
                        if (index > 0)
                            log.Separator();
                        Int32 linkIndex = index;
                        WalletSync walletSync = new WalletSync(walletTargetLinks[index], performSyncDelegates, cachedPasswords, log, share =>
                        {
                            Int32 done = linkIndex * 1000 + (Int32) (share * 1000);
                            if (done / 20 != progress->done / 20 && handler != null)
                            {
                                progress->done = done;
                                handler.Delegate(null);
                            }
                            progress->done = done;
                            return *cancel;
                        });
                        switch (walletSync.Run())
                        {
                            case WalletSync.Outcome.Synced:
                                ++synced;
                                break;
                            case WalletSync.Outcome.Failed:
                                ++failed;
                                break;
                            case WalletSync.Outcome.Cancelled:
                                ++cancelled;
                                break;
                        }
                        localChanged |= walletSync.LocalChanged;
                        if (cancelled > 0)
                            break;
                    }
                    progress->done = progress->total;
                    if (handler != null && cancelled == 0)
                        handler.Delegate(null);
                }
                finally
                {
                    if (timer != null)
                    {
                        using (ManualResetEvent stopped = new ManualResetEvent(false))
                        {
                            timer.Dispose(stopped);
                            stopped.WaitOne();
                        }
                    }
                    Marshal.FreeHGlobal((IntPtr) progress);
                    Marshal.FreeHGlobal((IntPtr) cancel);
                    if (notified)
                        NotifyInstances(Notification.Ended, log);
                }
                if (cancelled > 0 || (failed > 0 && synced == 0))
                    lastResult = LastResult.Error;
                else if (failed > 0)
                    lastResult = LastResult.CompleteWithErrors;
                else if (log.Warnings > 0)
                    lastResult = LastResult.Complete;
                else
                    lastResult = synced > 0 && !localChanged ? LastResult.Pushed : LastResult.Success;
                lastDateTime = DateTime.UtcNow;
                log.Save(LogPath, started);
                SaveLastResult();
            }
        }

        /// <summary>
        /// Tells the other instances (by process name) that a sync starts or has ended; false when one
        /// is busy. A process that ends while the list of processes is read can make the attempt fail:
        /// it is tried again, and after the third failure the sync goes on with a note in the log.
        /// </summary>
        private static Boolean NotifyInstances(Notification notification, SyncLog log)
        {
            for (Int32 attempt = 1; ; ++attempt)
            {
                try
                {
                    return Notifier.NotifyInstances(Process.GetCurrentProcess().ProcessName, notification);
                }
                catch (Exception ex)
                {
                    if (attempt < 3)
                        continue;
                    log.Info("Other running copies of the program could not be told about the sync: " + ex.Message);
                    return true;
                }
            }
        }

        private static void SaveLastResult()
        {
            try
            {
                using (RegistryKey key = ka6g7JAJlU9XWPxvYacJa1Ic.wiLVkFR7x8s4v46Y4yNMKpooGltFnQaK.BVd1IThWfFfMiJcwpB89JUi())
                {
                    key.SetValue("LastSyncResult", (Int32) lastResult, RegistryValueKind.DWord);
                    key.SetValue("LastSyncTime", lastDateTime.Value.ToBinary(), RegistryValueKind.QWord);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
            {
            }
        }
    }
}
