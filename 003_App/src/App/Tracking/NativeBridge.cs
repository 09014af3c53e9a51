/*
 * Declares NativeBridge nested inside ResourceTracker, whose ToNative calls NativeBridge.yb.
 */
namespace App.Tracking {
	internal partial class ResourceTracker {
		public partial class NativeBridge {
			public NativeBridge() {
			}
		}
	}
}
