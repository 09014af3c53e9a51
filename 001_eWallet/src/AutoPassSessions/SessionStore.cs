/*
 * Keeps pending launch entries in memory, keyed by an id, until the local server collects them or
 * they age out. Every public method takes a lock on the dictionary, because the launcher adds
 * entries while the server's socket callbacks look them up and remove them.
 */
namespace AutoPassSessions
{
	using System;
	using System.Collections.Generic;

	using DBWalletDotNet;

	using AutoPassModels;
	using Diagnostics;

	internal class SessionStore
	{
		/// <summary>
		/// Entries older than this are pruned whenever AddSession or FindSession runs.
		/// </summary>
		private const double SessionTimeoutSeconds = 45.0;

		private Dictionary<long, SessionEntry> sessions;

		public SessionStore()
		{
			sessions = new Dictionary<long, SessionEntry>();
		}

		private void RemoveExpired()
		{
			List<long> expiredAuthTokens = new List<long>();
			// When this debug flag is set, every entry counts as expired, so FindSession always
			// returns null.
			bool timeoutAutoPassInfo = DebugFlags.TimeoutAutoPassInfo;
			foreach (KeyValuePair<long, SessionEntry> keyValuePair in this.sessions)
			{
				if (!timeoutAutoPassInfo)
				{
					if ((DateTime.Now - keyValuePair.Value.CreatedAt).TotalSeconds <= SessionTimeoutSeconds)
					{
						continue;
					}
				}
				expiredAuthTokens.Add(keyValuePair.Key);
			}
			// Keys are collected first and removed afterwards, because a Dictionary cannot be
			// changed while it is enumerated.
			foreach (var authTokenKey in expiredAuthTokens)
			{
				sessions.Remove(authTokenKey);
			}
		}

		internal long AddSession(string url, string title, string source)
		{
			lock (this.sessions)
			{
				RemoveExpired();
				SessionEntry entry = new SessionEntry();
				entry.Url = url;
				entry.Title = title;
				entry.Source = source;
				entry.CreatedAt = DateTime.Now;
				long num = Ruid.Next();
				// The indexer overwrites any existing entry with the same id.
				this.sessions[num] = entry;
				return num;
			}
		}

		internal void RemoveSession(long id)
		{
			lock (this.sessions)
			{
				if (sessions.ContainsKey(id))
				{
					sessions.Remove(id);
				}
			}
		}

		internal SessionEntry FindSession(long id)
		{
			lock (this.sessions)
			{
				// Pruning before the lookup means an entry older than 45 seconds is reported as
				// missing even if it is still stored.
				this.RemoveExpired();
				SessionEntry result = null;
				if (this.sessions.ContainsKey(id))
				{
					result = this.sessions[id];
				}
				return result;
			}
		}
	}
}
