using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Collections
{
    /// <summary>
    /// The last count items of a sequence (all of them when it has fewer), in order: what newer
    /// frameworks' Enumerable.TakeLast does, which .NET Framework 4.8 lacks (085 content providers,
    /// 030 theme helpers).
    /// </summary>
    public static class TakeLastExtensions
    {
        public static IEnumerable<T> TakeLast<T>(this IEnumerable<T> source, int count)
        {
            var items = source.ToList();
            return items.Skip(System.Math.Max(0, items.Count - count));
        }
    }
}
