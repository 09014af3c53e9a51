/*
 * Reads the wallet path ("SyncWallet") that a registry key holds, or null.
 */
using Microsoft.Win32;

namespace TargetKeys
{
	internal static class KeyReader
	{
		internal static string GetKeyPath(RegistryKey key)
		{
			return key.GetValue("SyncWallet") as string;
		}
	}
}
