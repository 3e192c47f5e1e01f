/*
 * Gives a lazy transposed view of a list of rows: column i of the result reads element i of each
 * row, and nothing is copied. Given a Transposer, Transpose hands back the data it wraps, so
 * transposing twice returns the original object. The column count comes from the first row, so
 * every row must be at least that long, and no rows gives zero columns. Each index or enumeration
 * builds a new TransposedColumn that reads through to the current rows.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;

namespace Pelvazo.Collections
{
    public static class TransposeExtensions
    {
        public static IReadOnlyList<IReadOnlyList<T>> Transpose<T>(this IReadOnlyList<IReadOnlyList<T>> data)
        {
            return Transposer<T>.Transpose(data);
        }

        private class Transposer<T> : IReadOnlyList<IReadOnlyList<T>>
        {
            private readonly IReadOnlyList<IReadOnlyList<T>> _data;
            public Transposer(IReadOnlyList<IReadOnlyList<T>> data)
            {
                _data = data;
            }
            
            public static IReadOnlyList<IReadOnlyList<T>> Transpose(IReadOnlyList<IReadOnlyList<T>> data)
            {
                if (data is Transposer<T> t)
                {
                    return t._data;
                }

                return new Transposer<T>(data);
            }
            
            [MustDisposeResource]
            public IEnumerator<IReadOnlyList<T>> GetEnumerator()
            {
                return GetColumns().GetEnumerator();
            }

            private IEnumerable<IReadOnlyList<T>> GetColumns()
            {
                // Count is read once, when enumeration starts.
                var count = Count;
                for (var i = 0; i < count; i++)
                {
                    yield return this[i];
                }
            }

            [MustDisposeResource]
            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// For rows [[1, 2, 3], [4, 5, 6]] this is 3, while each column's Count is the row
            /// count, 2.
            /// </summary>
            public int Count => _data.FirstOrDefault()?.Count ?? 0;

            public IReadOnlyList<T> this[int index] => new TransposedColumn(_data, index);

            private class TransposedColumn : IReadOnlyList<T>
            {
                private IReadOnlyList<IReadOnlyList<T>> _data;
                private int _column;

                public TransposedColumn(IReadOnlyList<IReadOnlyList<T>> data, int column)
                {
                    _data = data;
                    _column = column;
                }

                [MustDisposeResource]
                public IEnumerator<T> GetEnumerator()
                {
                    return _data.Select((row, i) => row[_column]).GetEnumerator();
                }

                [MustDisposeResource]
                IEnumerator IEnumerable.GetEnumerator()
                {
                    return GetEnumerator();
                }

                public int Count => _data.Count;

                /// <summary>
                /// Element index of a column is element _column of row index, so for the rows
                /// above, item 1 of column 2 is 6.
                /// </summary>
                public T this[int index] => _data[index][_column];
            }
        }
    }
}
