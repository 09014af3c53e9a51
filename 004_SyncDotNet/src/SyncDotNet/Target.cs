/*
 * Base of every sync target: the name the user gave it, the location its wallets go to, and the
 * name of its key under the targets' registry key once it has been saved there. Subclasses add
 * what their kind of target needs and write it to that key.
 */
using System;
using Microsoft.Win32;

namespace SyncDotNet
{
    public abstract class Target
    {
        protected Target()
        {
        }

        protected Target(String name, String location)
        {
            this.Name = name;
            this.Location = location;
        }

        private String name;

        /// <summary>
        /// The name the user gave the target; null when it has none. Once the target is saved, a
        /// new name is written to its registry key too.
        /// </summary>
        public String Name
        {
            get { return this.name; }
            set
            {
                this.name = value;
                this.SaveValues();
            }
        }

        /// <summary>
        /// Where the target keeps its wallets: a folder, a server location, an account id or a device id.
        /// </summary>
        public String Location { get; internal set; }

        /// <summary>
        /// The name shown to the user: Name, or Location when the target has no name.
        /// </summary>
        public virtual String UserFriendlyName
        {
            get { return String.IsNullOrEmpty(this.Name) ? this.Location : this.Name; }
        }

        /// <summary>
        /// Name of the target's subkey under the targets' registry key, or null before it is saved.
        /// </summary>
        public String RegistryKeyName { get; set; }

        internal String BSVFETqnL2TlIuuBHqYd59y
        {
            get { return this.Location; }
        }

        /// <summary>
        /// Writes the target's values to its registry key, once it has been saved there.
        /// </summary>
        internal void SaveValues()
        {
            if (this.RegistryKeyName == null)
                return;
            using (RegistryKey targetKey = TargetQuickList.BBNPI7P0Vm5e3tTWYn1Jm6X(this, true))
            {
                if (targetKey == null)
                    return;
                if (this.name == null)
                    targetKey.DeleteValue("Name", false);
                this.WriteValues(targetKey);
            }
        }

        /// <summary>
        /// Writes the target's values to its registry key.
        /// </summary>
        internal virtual void WriteValues(RegistryKey targetKey)
        {
            if (this.Name != null)
                targetKey.SetValue("Name", this.Name);
            if (this.Location != null)
                targetKey.SetValue("RemoteSyncPath", this.Location);
        }
    }
}
