/*
 * Stand-in for the DevComponents DotNetBar library: the small text markup its controls show.
 * Line and paragraph tags become line breaks, <a href> becomes a link, every other tag is dropped.
 */
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace DevComponents.DotNetBar
{
	/// <summary>
	/// Turns markup text into plain text and the links it holds.
	/// </summary>
	internal static class Markup
	{
		private static readonly Regex Tag = new Regex(@"<\s*(/?)\s*([a-zA-Z]+)([^>]*)>", RegexOptions.Compiled);
		private static readonly Regex Href = new Regex(@"href\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.Compiled | RegexOptions.IgnoreCase);

		/// <summary>A link found in markup: where its text sits in the plain text and where it points.</summary>
		internal struct Link
		{
			public int Start;
			public int Length;
			public string HRef;
		}

		/// <summary>The text as it is shown, without tags.</summary>
		internal static string ToPlain(string text)
		{
			List<Link> links;
			return Parse(text, out links);
		}

		/// <summary>Turns markup into plain text and lists its links.</summary>
		internal static string Parse(string text, out List<Link> links)
		{
			links = new List<Link>();
			if (string.IsNullOrEmpty(text) || text.IndexOf('<') < 0)
				return text == null ? string.Empty : text;
			StringBuilder plain = new StringBuilder();
			int position = 0;
			int linkStart = -1;
			string linkHref = null;
			foreach (Match m in Tag.Matches(text))
			{
				plain.Append(WebUtility.HtmlDecode(text.Substring(position, m.Index - position)));
				position = m.Index + m.Length;
				bool closing = m.Groups[1].Value.Length > 0;
				string name = m.Groups[2].Value.ToLowerInvariant();
				if (name == "br")
				{
					plain.Append('\n');
				}
				else if (name == "p" || name == "div")
				{
					if (plain.Length > 0 && plain[plain.Length - 1] != '\n')
						plain.Append('\n');
				}
				else if (name == "a" && !closing)
				{
					Match h = Href.Match(m.Groups[3].Value);
					linkHref = h.Success ? h.Groups[1].Value + h.Groups[2].Value + h.Groups[3].Value : string.Empty;
					linkStart = plain.Length;
				}
				else if (name == "a" && closing && linkStart >= 0)
				{
					links.Add(new Link { Start = linkStart, Length = plain.Length - linkStart, HRef = linkHref });
					linkStart = -1;
				}
			}
			plain.Append(WebUtility.HtmlDecode(text.Substring(position)));
			return plain.ToString().TrimEnd('\n');
		}
	}
}
