/*
 * HTTP tracing for the cloud services: once enabled, trace output is written to the given file.
 */
using System;
using System.Diagnostics;

namespace SyncDotNet
{
    public abstract partial class CloudService
    {
        private static TextWriterTraceListener httpTraceListener;

        /// <summary>
        /// Writes the trace of the cloud services' requests to path from now on.
        /// </summary>
        public static void enableHttpTrace(String path)
        {
            if (httpTraceListener != null)
                return;
            httpTraceListener = new TextWriterTraceListener(path, "httptrace");
            Trace.Listeners.Add(httpTraceListener);
            Trace.AutoFlush = true;
        }
    }
}
