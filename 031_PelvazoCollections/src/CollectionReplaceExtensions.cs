using System.Collections.Generic;

namespace Pelvazo.Collections
{
    public static class CollectionReplaceExtensions
    {
        /// <summary>The collection then holds the one item only (030's drill slicers put one wrapped set in place of the sets).</summary>
        public static void ReplaceWith<T>(this ICollection<T> collection, T item) => collection.ReplaceWith(new[] { item });
    }
}
