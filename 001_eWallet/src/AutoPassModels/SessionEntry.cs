/*
 * Holds one pending launch: target URL, title, source and creation time.
 */
namespace AutoPassModels
{
	using System;

	internal class SessionEntry
	{
		internal string Url;

		internal string Title;

		internal string Source;

		internal DateTime CreatedAt;
	}
}
