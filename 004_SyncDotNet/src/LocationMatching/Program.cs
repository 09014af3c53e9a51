using System;
using SyncDotNet;

namespace LocationMatching
{
	internal class LocationMatcher
	{
		public LocationMatcher(string location)
		{
			this.location = location;
		}

		public bool MatchesLocation(WindowsMobileTarget target)
		{
			return target.Location.Equals(this.location, StringComparison.OrdinalIgnoreCase);
		}

		private string location;
	}
}
