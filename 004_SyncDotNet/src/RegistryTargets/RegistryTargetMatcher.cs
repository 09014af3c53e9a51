/*
 * Compares a sync target's registry key with a value, ignoring case, by its key path, its
 * RemoteSyncPath value or its display name.
 */
using System;
using Microsoft.Win32;
using SyncDotNet;
using TargetKeys;

namespace RegistryTargets
{
	internal class RegistryTargetMatcher
	{
		public bool MatchesKeyPath(RegistryKey key, string value)
		{
			string keyPath = KeyReader.GetKeyPath(key);
			return keyPath != null && keyPath.Equals(value, StringComparison.OrdinalIgnoreCase);
		}

		public bool MatchesRemotePath(RegistryKey key, string value)
		{
			// A missing or non-string value becomes null through the as cast, so it never matches.
			string remotePath = key.GetValue("RemoteSyncPath") as string;
			return remotePath != null && remotePath.Equals(value, StringComparison.OrdinalIgnoreCase);
		}

		public bool MatchesTargetName(RegistryKey key, string value)
		{
			string name = key.GetValue("Name") as string;
			if (name != null)
			{
				return name.Equals(value, StringComparison.OrdinalIgnoreCase);
			}
			// Without a Name value, fall back to the key path, turned into a friendly name for
			// BlackBerry subkeys.
			string targetName = KeyReader.GetKeyPath(key);
			if (TargetQuickList.GetSubKeyName(key.Name).StartsWith("BlackBerry", StringComparison.OrdinalIgnoreCase))
			{
				targetName = new BlackBerryTarget(targetName).UserFriendlyName;
			}
			return targetName != null && targetName.Equals(value, StringComparison.OrdinalIgnoreCase);
		}
	}
}
