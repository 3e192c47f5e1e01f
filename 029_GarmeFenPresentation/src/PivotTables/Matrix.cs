/*
 * Keeps a fixed-size grid in a jagged array of rows, each Width cells long. Cells are addressed by
 * column then row, and the grid can be walked as rows or as columns built from shared per-row
 * enumerators.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;


namespace GarmeFen.Presentation.PivotTables
{
    public class Matrix<T> : IMatrix<T>
    {
        /// <summary>
        /// The only 0 by 0 matrix, since the public constructor rejects zero sizes.
        /// </summary>
        public static readonly IMatrix<T> Empty = new Matrix<T>();

        private readonly int _width;
        private readonly int _height;
        private readonly T[][] _innerMatrix;


        private Matrix()
        {
            _innerMatrix = Array.Empty<T[]>();
            _width = 0;
            _height = 0;
        }


        public Matrix(int width, int height)
        {
            if (width <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(width), "the width must greater than 0.");
            }

            if (height <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(height), "the height must greater than 0.");
            }

            _innerMatrix = new T[height][];
            for (int i = 0; i < height; i++)
            {
                _innerMatrix[i] = new T[width];
            }

            _width = width;
            _height = height;
        }


        public bool IsEmpty => _width == 0 || _height == 0;


        /// <summary>
        /// False for a grid holding only default(T) values, such as all zeros or all nulls.
        /// </summary>
        public bool HasValues =>
            !IsEmpty && _innerMatrix.Flatten().Any(x => !Equals(x, default(T)));


        public int Width => _width;


        public int Height => _height;


        /// <summary>
        /// Storage is row-major, so this[2, 0] reads the third cell of the first row.
        /// </summary>
        public T this[int column, int row]
        {
            get
            {
                return _innerMatrix[row][column];
            }
            set
            {
                _innerMatrix[row][column] = value;
            }
        }


        public IEnumerable<IEnumerable<T>> Rows => _innerMatrix;


        public IEnumerable<IEnumerable<T>> Columns
        {
            get
            {
                // ToArray keeps one enumerator per row, so each column advances them all one step;
                // for rows [a,b] and [c,d] the columns are [a,c] then [b,d].
                IEnumerable<IEnumerator<T>> columnEnumerators =
                    Rows.Select(x => x.GetEnumerator()).ToArray();

                // Columns share these enumerators, so each must be read fully and in order before
                // the next.
                for (int i = 0; i < Width; i++)
                {
                    yield return GetNextColumn(columnEnumerators);
                }

                columnEnumerators.ForEach(x => x.Dispose());
            }
        }


        private static IEnumerable<T> GetNextColumn(IEnumerable<IEnumerator<T>> columnEnumerators)
        {
            foreach (var innerEnumerator in columnEnumerators)
            {
                if (innerEnumerator.MoveNext())
                {
                    yield return innerEnumerator.Current;
                }
                else
                {
                    yield return default;
                }
            }
        }


        [MustDisposeResource]
        public IEnumerator<IEnumerable<T>> GetEnumerator()
        {
            // Each item is one row array, in top-to-bottom order.
            return Rows.GetEnumerator();
        }


        [MustDisposeResource]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
