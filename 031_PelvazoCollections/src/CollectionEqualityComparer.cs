using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Collections
{
    /// <summary>
    /// Compares sequences item by item, in order; two nulls are equal.
    /// </summary>
    public class CollectionEqualityComparer<T> : IEqualityComparer<IEnumerable<T>>
    {
        public bool Equals(IEnumerable<T>? x, IEnumerable<T>? y) => x.AreEqual(y);

        public int GetHashCode(IEnumerable<T>? obj)
        {
            if (obj == null) return 0;
            unchecked
            {
                return obj.Aggregate(17, (hash, item) => hash * 31 + (item == null ? 0 : EqualityComparer<T>.Default.GetHashCode(item)));
            }
        }
    }
}
