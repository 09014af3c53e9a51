/*
 * Declares NativeBridge nested inside ResourceTracker, whose ToNative calls NativeBridge.yb.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace App.Tracking {
	internal partial class ResourceTracker {
		public partial class NativeBridge {
			public NativeBridge() {
			}

			/// <summary>
			/// Copies the string into a native ANSI string and records the allocation in the tracked
			/// list, so that disposing the tracker frees it.
			/// </summary>
			unsafe public static sbyte* yb(string* value, LinkedList<object> tracked) {
				NativeString native = new NativeString(Marshal.StringToHGlobalAnsi(*value));
				tracked.AddLast(native);
				return (sbyte*)native.Pointer;
			}

			/// <summary>A native string allocation that is freed on Dispose.</summary>
			internal sealed class NativeString : IDisposable {
				internal IntPtr Pointer;

				internal NativeString(IntPtr pointer) {
					Pointer = pointer;
				}

				public void Dispose() {
					if (Pointer != IntPtr.Zero) {
						Marshal.FreeHGlobal(Pointer);
						Pointer = IntPtr.Zero;
					}
				}
			}
		}
	}
}
