/*
 * Holds arbitrary objects in a linked list. When the list is disposed, it walks the entries once,
 * in insertion order, and disposes each one that implements IDisposable, skipping the rest.
 */
using System.Runtime.InteropServices;

namespace ResourceCollections
{
    internal class DisposableList : System.IDisposable
    {
        internal readonly System.Collections.Generic.LinkedList<object> Items = new System.Collections.Generic.LinkedList<object>();

        public DisposableList()
        {
        }

        private void DisposeItems()
        {
            System.IDisposable item;
            System.Collections.Generic.LinkedList<object>.Enumerator enumerator = this.Items.GetEnumerator();
            // An empty list fails the first MoveNext, so nothing is disposed.
            if (enumerator.MoveNext())
            {
                do
                {
                    // The as-cast gives null for entries that are not disposable, and for null
                    // entries, so those entries are skipped without throwing.
                    item = enumerator.Current as System.IDisposable;
                    if (item != null)
                    {
                        item.Dispose();
                    }
                } while (enumerator.MoveNext());
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeItems();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        public class EmptyMarker
        {
        }
    }
}
