/*
 * Same signature as RegistryKeyMatcher's methods, with the result marshalled as a one-byte bool.
 */
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace RegistryCallbacks
{
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool RegistryKeyPredicate(RegistryKey key, string value);
}
