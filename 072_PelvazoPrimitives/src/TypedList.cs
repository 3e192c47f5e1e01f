/*
 * Serves as a read-only list base whose subclasses supply an IReadOnlyList<T>. Count, the indexer
 * and enumeration all forward to it, so the wrapped list decides what is exposed.
 */
using System.Collections;
using System.Collections.Generic;

namespace Pelvazo.Primitives
{
    public abstract class TypedList<T> : IReadOnlyList<T>
    {
        protected abstract IReadOnlyList<T> WrappedList { get; }

        public IEnumerator<T> GetEnumerator()
        {
            return WrappedList.GetEnumerator();
        }

        public int Count => WrappedList.Count;

        public T this[int index] => WrappedList[index];

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
