/*
 * Presents four sub-matrices as one grid: row hierarchy headers at the top left, column headers at
 * the top right, row headers at the bottom left and content at the bottom right. The left band is
 * as wide as the wider of the two left matrices, and the top band is as tall as the taller of the
 * two top matrices. The indexer finds the one quadrant holding a coordinate and reads it in that
 * quadrant's local coordinates. Rows streams the top band and then the bottom band, padding each
 * left part to the band width with default values. Columns transposes Rows.
 */
using Pelvazo.Attributes;
using Pelvazo.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Presentation.PivotTables
{
	public class PivotTableMatrix<T> : IPivotTableMatrix<T>
	{
		[NotNull] private readonly IEnumerable<MatrixBounds> _boundaries;

		public PivotTableMatrix([NotNull] IMatrix<T> rowHierarchies, [NotNull] IMatrix<T> columnHeaders,
			[NotNull] IMatrix<T> rowHeaders, [NotNull] IMatrix<T> content)
		{
			RowHierarchyHeaders = rowHierarchies ?? throw new ArgumentNullException(nameof(rowHierarchies));
			ColumnHeaders = columnHeaders ?? throw new ArgumentNullException(nameof(columnHeaders));
			RowHeaders = rowHeaders ?? throw new ArgumentNullException(nameof(rowHeaders));
			Content = content ?? throw new ArgumentNullException(nameof(content));

			// Each quadrant is offset by the band sizes, so the quadrants never overlap; cells in
			// a gap left by a narrower or shorter quadrant fall in no bounds and read as default.
			_boundaries = new[]
			{
				new MatrixBounds(0, 0, RowHierarchyHeaders),
				new MatrixBounds(RowHierarchyHeadersWidth, 0, ColumnHeaders),
				new MatrixBounds(0, RowHierarchyHeadersHeight, RowHeaders),
				new MatrixBounds(RowHierarchyHeadersWidth, RowHierarchyHeadersHeight, Content),
			};
		}

		[NotNull] public IMatrix<T> RowHierarchyHeaders { get; }
		[NotNull] public IMatrix<T> ColumnHeaders { get; }
		[NotNull] public IMatrix<T> RowHeaders { get; }
		[NotNull] public IMatrix<T> Content { get; }

		public bool IsEmpty => Content.IsEmpty;
		public bool HasValues => Content.HasValues;

		/// <summary>
		/// The width and height come from the content, not the column headers. For example,
		/// hierarchy 2x1, row headers 3x4, column headers 5x2 and content 5x4 give bands of 3 and
		/// 2, so the grid is 8x6.
		/// </summary>
		public int Width => RowHierarchyHeadersWidth + Content.Width;
		public int Height => RowHierarchyHeadersHeight + Content.Height;

		[Pure] public int RowHierarchyHeadersWidth => Math.Max(RowHierarchyHeaders.Width, RowHeaders.Width);
		[Pure] public int RowHierarchyHeadersHeight => Math.Max(RowHierarchyHeaders.Height, ColumnHeaders.Height);

		public T this[int column, int row]
		{
			get
			{
				var b = _boundaries.SingleOrDefault(item => item.Contains(column, row));

				if (b is null) return default;

				return b[column, row];
			}
		}

		public IEnumerable<IEnumerable<T>> Rows
		{
			get
			{
				using (var rowHierarchiesEnumerator = RowHierarchyHeaders.GetEnumerator())
				using (var columnEnumerator = ColumnHeaders.GetEnumerator())
				{
					// The column headers drive the top band, so its row count equals theirs.
					// Missing hierarchy rows are padded, and hierarchy rows beyond that count are
					// never emitted.
					while (columnEnumerator.MoveNext())
					{
						var first = GetNextOrDefault(rowHierarchiesEnumerator, default(T), RowHierarchyHeadersWidth);
						var second = columnEnumerator.Current ?? Array.Empty<T>();

						yield return first.Concat(second);
					}
				}

				using (var rowHierarchiesEnumerator = RowHeaders.GetEnumerator())
				using (var columnEnumerator = Content.GetEnumerator())
				{
					while (columnEnumerator.MoveNext())
					{
						var first = GetNextOrDefault(rowHierarchiesEnumerator, default(T), RowHierarchyHeadersWidth);
						var second = columnEnumerator.Current ?? Array.Empty<T>();

						yield return first.Concat(second);
					}
				}
			}
		}

		public IEnumerable<IEnumerable<T>> Columns
		{
			get
			{
				// Rows is walked once and one enumerator is kept per row. Each column then takes
				// the next element from every row, in row order.
				var columnEnumerators = Rows.Select(x => x.GetEnumerator()).ToList();

				for (var x = 0; x < Width; x++) yield return GetNextColumn(columnEnumerators);

				columnEnumerators.ForEach(x => x.Dispose());
			}
		}

		/// <summary>
		/// The result is lazy and advances the shared enumerators only as it is iterated. Each
		/// column must be fully enumerated before the next is requested, or the next column repeats
		/// elements. A row that has run out supplies default.
		/// </summary>
		private static IEnumerable<T> GetNextColumn(IEnumerable<IEnumerator<T>> columnEnumerators)
		{
			foreach (var columnEnumerator in columnEnumerators)
				if (columnEnumerator.MoveNext()) yield return columnEnumerator.Current;
				else yield return default;
		}

		/// <summary>
		/// A shorter row is padded to count with defaultValue, e.g. count 3 and [a] give [a,
		/// default, default]. Longer rows are returned whole, not cut.
		/// </summary>
		private static IEnumerable<TSource> GetNextOrDefault<TSource>(IEnumerator<IEnumerable<TSource>> enumerator, TSource defaultValue, int count)
		{
			var concat = GetNextOrDefault(enumerator, Enumerable.Repeat(defaultValue, count)).ToArray();
			if (concat.Length >= count) return concat;

			return concat.Concat(Enumerable.Repeat(defaultValue, count - concat.Length));
		}

		/// <summary>
		/// An exhausted enumerator or a null row both yield defaultValue.
		/// </summary>
		private static IEnumerable<TSource> GetNextOrDefault<TSource>(IEnumerator<IEnumerable<TSource>> enumerator, IEnumerable<TSource> defaultValue)
		{
			if (enumerator.MoveNext() && enumerator.Current != null) return enumerator.Current;

			return defaultValue;
		}

		public static readonly IPivotTableMatrix<T> Empty = new PivotTableMatrix<T>(Matrix<T>.Empty, Matrix<T>.Empty,
			Matrix<T>.Empty, Matrix<T>.Empty);

		#region Enumerator

		[MustDisposeResource]
		public IEnumerator<IEnumerable<T>> GetEnumerator()
		{
			return Rows.GetEnumerator();
		}

		[MustDisposeResource]
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Holds a quadrant's inclusive coordinate ranges in the composed grid. For example, a
		/// matrix 5 wide at minX 3 covers x 3..7. A zero-width or zero-height matrix gives max
		/// below min and contains nothing.
		/// </summary>
		private class MatrixBounds
		{
			private readonly int _minX;
			private readonly int _minY;
			private readonly IMatrix<T> _matrix;
			private readonly int _maxX;
			private readonly int _maxY;

			public MatrixBounds(int minX, int minY, IMatrix<T> matrix)
			{
				_minX = minX;
				_minY = minY;
				_matrix = matrix;

				_maxX = _minX + _matrix.Width - 1;
				_maxY = _minY + _matrix.Height - 1;
			}

			public bool Contains(int x, int y)
			{
				return ContainsX(x) && ContainsY(y);
			}

			private bool ContainsX(int x)
			{
				return x >= _minX && x <= _maxX;
			}

			private bool ContainsY(int y)
			{
				return y >= _minY && y <= _maxY;
			}

			public T this[int x, int y]
			{
				get
				{
					// Subtracting the offsets turns the grid position into the quadrant's own
					// indices.
					if (Contains(x, y)) return _matrix[x - _minX, y - _minY];

					throw new IndexOutOfRangeException();
				}
			}
		}
	}
}
