/*
 * An Android device connected over USB. No such device can be detected in this build, so a saved
 * one always reports that it is not connected.
 */
using System;

namespace SyncDotNet
{
    public class AndroidTarget : UpdateableNameTarget
    {
        internal AndroidTarget(String name, String location)
            : base(name, location)
        {
        }

        /// <summary>
        /// Whether the device is connected now.
        /// </summary>
        public Boolean IsConnected
        {
            get { return false; }
        }
    }
}
