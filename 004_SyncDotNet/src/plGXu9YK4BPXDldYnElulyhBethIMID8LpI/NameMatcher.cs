/*
 * Holds one name and tests other strings against it with an ordinal comparison that ignores case.
 */
#pragma warning disable

using System;
using System.Runtime.InteropServices;

namespace plGXu9YK4BPXDldYnElulyhBethIMID8LpI
{
    internal class NameMatcher
    {
        public NameMatcher(String name)
        {
            this.name = name;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean Matches(String other)
        {
            // Equals is called on other, so a null argument throws rather than returning false.
            return other.Equals(this.name, StringComparison.OrdinalIgnoreCase);
        }

        private String name;
        private Boolean matched;
    }
}
