/*
 * Static entry points that read and set native settings through Module1 and start a sync; the
 * shorter PerformSync overload forwards to the full one with no extra dictionary.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace SyncDotNet
{
    public static partial class Main
    {
        public static Boolean IsBonjourInstalled {
            // U1 marks the result as a one-byte boolean where it crosses the interop boundary.
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return (Boolean) Module1.chd();
            }
        }

        public static Int32 DefaultDbVersion {
            set {
                Module1.cgy(value);
            }
        }

        public static void PerformSync(WalletTargetLink[] walletTargetLinks, PerformSyncDelegates performSyncDelegates)
        {
            Main.PerformSync(walletTargetLinks, performSyncDelegates, (Dictionary<String, String>) null);
        }

        private static Boolean initialized;
        private static GCHandle callbackHandle1;
        private static GCHandle callbackHandle2;
        private static GCHandle callbackHandle3;
        private static GCHandle callbackHandle4;
        private static GCHandle callbackHandle5;
        private static GCHandle callbackHandle6;
        /// <summary>
        /// Each static field keeps its delegate reachable for as long as the class is loaded, so
        /// the garbage collector cannot collect a delegate while it is stored here.
        /// </summary>
        private static Delegate callback1;
        private static Delegate callback2;
        private static Delegate callback3;
        private static Delegate callback4;
        private static Delegate callback5;
        private static Delegate callback6;
        private static Delegate callback7;
        private static Delegate callback8;
    }
}
