/*
 * Read-only lists of card, category and field ids. Callers keep them as ReadOnlyCollections and
 * also assign them to plain arrays, so each list converts to an array implicitly.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DBWalletDotNet
{
    /// <summary>A read-only list of card or category ids that also converts to long[].</summary>
    public sealed class IdList : ReadOnlyCollection<long>
    {
        public IdList(IList<long> list) : base(list) { }

        /// <summary>Copies the ids into a new array.</summary>
        public static implicit operator long[](IdList list)
        {
            return list == null ? null : list.ToArray();
        }
    }

    /// <summary>A read-only list of field ids that also converts to int[].</summary>
    public sealed class FieldIdList : ReadOnlyCollection<int>
    {
        public FieldIdList(IList<int> list) : base(list) { }

        /// <summary>Copies the field ids into a new array.</summary>
        public static implicit operator int[](FieldIdList list)
        {
            return list == null ? null : list.ToArray();
        }
    }
}
