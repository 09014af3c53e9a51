/*
 * Makes the ids of AutoPass sessions. An id is handed to the browser in the page address and is
 * the only key to the stored login, so it comes from the cryptographic random generator and is
 * always positive.
 */
using System;
using System.Security.Cryptography;

namespace AutoPassSessions
{
	internal static class Ruid
	{
		private static readonly RandomNumberGenerator generator = RandomNumberGenerator.Create();

		/// <summary>
		/// Returns a random id greater than zero.
		/// </summary>
		public static long Next()
		{
			byte[] bytes = new byte[8];
			long id;
			do
			{
				lock (generator)
				{
					generator.GetBytes(bytes);
				}
				id = BitConverter.ToInt64(bytes, 0) & long.MaxValue;
			}
			while (id == 0);
			return id;
		}
	}
}
