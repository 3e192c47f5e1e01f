using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core
{
    /// <summary>
    /// A read-only list over a copy of the items it is given (StateRepository's command batches,
    /// the repository schemas' column lists).
    /// </summary>
    public sealed class ReadOnlyArray<T> : IReadOnlyList<T>
    {
        private readonly T[] _items;

        public ReadOnlyArray(IEnumerable<T> items)
        {
            _items = items.ToArray();
        }

        public T this[int index] => _items[index];

        public int Count => _items.Length;

        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)_items).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }

    public static class ReadOnlyArrayExtensions
    {
        public static ReadOnlyArray<T> ToPelvazoReadOnlyList<T>(this IEnumerable<T> items) => new ReadOnlyArray<T>(items);
    }
}
