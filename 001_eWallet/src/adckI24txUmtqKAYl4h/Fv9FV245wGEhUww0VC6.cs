/*
 * Another name under which the Dropbox login window reaches the query-string parser in
 * NAIboCWO2UxrObq9ugb.Utilities; the call goes straight there.
 */
using System.Collections.Specialized;

namespace adckI24txUmtqKAYl4h {
    internal static class Fv9FV245wGEhUww0VC6 {
        /// <summary>
        /// Same as Utilities.ParseQueryString: the name=value pairs after the '?'.
        /// </summary>
        public static NameValueCollection iX9NJiJmap(string query) {
            return NAIboCWO2UxrObq9ugb.Utilities.ParseQueryString(query);
        }
    }
}
