/*
 * Carries the memory aid string given to the constructor to event handlers, read through
 * MemoryAid.
 */
using System;
namespace eWallet {
    public class AppendMemoryAidToNoteEventArgs : EventArgs {
        private string myMemoryAid;
        public AppendMemoryAidToNoteEventArgs (string m) {
            myMemoryAid = m;
        }
        public String MemoryAid {
            get {
                return myMemoryAid;
            }
        }
    }
}
