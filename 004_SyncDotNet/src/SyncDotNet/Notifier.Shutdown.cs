/*
 * Stops the notifier: the listening thread is woken by a connection of its own and ends, and the
 * mutexes that mark this process as listening are released.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;

namespace SyncDotNet
{
    public partial class Notifier
    {
        /// <summary>
        /// Stops listening for sync notifications; further calls do nothing.
        /// </summary>
        public void Shutdown()
        {
            if (this.listenerThread == null)
                return;
            this.stopListening = true;
            try
            {
                using (NamedPipeClientStream client = new NamedPipeClientStream(GetPipeName(Process.GetCurrentProcess().Id)))
                {
                    client.Connect(1000);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is TimeoutException || ex is UnauthorizedAccessException)
            {
            }
            this.listenerThread.Join(2000);
            this.listenerThread = null;
            this.instanceMutex.Close();
            this.notifyMutex.Close();
        }
    }
}
