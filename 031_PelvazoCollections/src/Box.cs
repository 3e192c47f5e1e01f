using System.Collections;
using System.Collections.Generic;

namespace Pelvazo.Collections
{
    /// <summary>
    /// One value seen as a sequence of one item (030's DimensionalityCalculator hands a single
    /// query part where a list of parts is taken).
    /// </summary>
    public sealed class Box<T> : IEnumerable<T>
    {
        public Box(T value)
        {
            Value = value;
        }

        public T Value { get; }

        public IEnumerator<T> GetEnumerator()
        {
            yield return Value;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
