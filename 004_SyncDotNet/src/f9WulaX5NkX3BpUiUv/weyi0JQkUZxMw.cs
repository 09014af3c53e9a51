/*
 * Exceptions for link rules: a numbered sync error, and a wallet file name that a device or FTP
 * target cannot store.
 */
using System;
using System.Globalization;
using SyncDotNet;

namespace f9WulaX5NkX3BpUiUv
{
    internal static class weyi0JQkUZxMw
    {
        /// <summary>
        /// Error 140: the target already has a link for a wallet of this name at another path.
        /// </summary>
        internal static Exception BBNPI7P0Vm5e3tTWYn1Jm6X(UInt32 code)
        {
            String message = code == 140u
                ? "The target is already linked to another wallet with this name."
                : "Sync error.";
            return new SyncException(String.Format(CultureInfo.InvariantCulture, "{0} ({1})", message, code));
        }

        /// <summary>
        /// The wallet's file name holds a character above U+00FF.
        /// </summary>
        internal static Exception BaGWZQ1vmwbr5v6lxFDbOP()
        {
            return new SyncException("The wallet's file name holds characters that this target cannot store.");
        }
    }
}
