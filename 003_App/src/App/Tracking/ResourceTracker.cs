/*
 * Keeps one shared list of objects; disposal releases each IDisposable in it, and ToNative passes
 * that same list with the value to NativeBridge.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace App.Tracking {
internal partial class ResourceTracker: IDisposable {
	internal readonly LinkedList<object> trackedObjects = new LinkedList<object>();

	public ResourceTracker() {
	}

	private void DisposeTrackedObjects() {
		IDisposable disposable;
		Object item = null;
		LinkedList<object>.Enumerator enumerator = trackedObjects.GetEnumerator();
		while (enumerator.MoveNext()) {
			item = enumerator.Current;
			// Null entries and objects that do not implement IDisposable come back null here and
			// are skipped.
			disposable = item as IDisposable;
			if (disposable != null) {
				disposable.Dispose();
			}
		}

	}

	protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
		// Tracked objects are released only when this is called with true, as Dispose() does.
		if (disposing) 	        
			DisposeTrackedObjects();
	}

		

	public void Dispose() {
		this.Dispose(true);
		System.GC.SuppressFinalize(this);
	}

	unsafe public sbyte* ToNative(string* value) {
		sbyte* result = NativeBridge.yb(value, trackedObjects);
		return result;
	}
}
}
