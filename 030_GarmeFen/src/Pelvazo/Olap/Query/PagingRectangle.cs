/*
 * Describes a page of a cell grid as inclusive column and row index ranges, plus two shared
 * singletons for "all cells" and "no cells" that implement the same interface. A regular rectangle
 * is built from a start and a size. It can return a copy grown by one cell on every side, or one
 * that spans all columns. It compares equal to any object whose ToString gives the same four
 * bounds.
 */
using System;
using GarmeFen.Resources.CellSets;

namespace Pelvazo.Olap.Query
{
    public class PagingRectangle : IPagingRectangle
    {
        /// <summary>
        /// Entire and None are separate private types, so their IsEntire and IsNone come from fixed
        /// property values, not from the bounds below.
        /// </summary>
        public static readonly IPagingRectangle Entire = new EntirePagingRectangle();
        public static readonly IPagingRectangle None = new NonePagingRectangle();
        public int ColumnsStart { get; private set; }
        public int ColumnsEnd { get; private set; }
        public int RowsStart { get; private set; }
        public int RowsEnd { get; private set; }
        public bool ExpandedByOne { get; private set; }
        /// <summary>
        /// Only a negative RowsStart marks a regular rectangle as entire.
        /// </summary>
        public bool IsEntire => RowsStart < 0;
        public bool IsNone => false;
        public bool IsFirstPage => ColumnsStart == 0 && RowsStart == 0;

        public int Width => ColumnsEnd - ColumnsStart + 1;

        public int Height => RowsEnd - RowsStart + 1;

        private PagingRectangle()
        {
        }

        public PagingRectangle(CellRange columns, CellRange rows) : this(columns.StartIndex, rows.StartIndex, columns.Count, rows.Count)
        {
        }

        /// <summary>
        /// Ends are inclusive: columnsStart 10 with width 5 gives ColumnsEnd 14, and Width returns
        /// 14 - 10 + 1 = 5. A width or height of 0 gives an end one below the start.
        /// </summary>
        public PagingRectangle(int columnsStart, int rowsStart, int width, int height)
        {
            ColumnsStart = columnsStart;
            ColumnsEnd = columnsStart + width - 1;
            RowsStart = rowsStart;
            RowsEnd = rowsStart + height - 1;
        }

        /// <summary>
        /// Starts are clamped at 0. Math.Max keeps the old end when adding one wraps past
        /// int.MaxValue in an unchecked context.
        /// </summary>
        public IPagingRectangle ExpandByOne()
        {
            return new PagingRectangle
            {
                ColumnsStart = Math.Max(0, ColumnsStart - 1),
                ColumnsEnd = Math.Max(ColumnsEnd, ColumnsEnd + 1),
                RowsStart = Math.Max(0, RowsStart - 1),
                RowsEnd = Math.Max(RowsEnd, RowsEnd + 1),
                ExpandedByOne = true
            };
        }

        /// <summary>
        /// A width of int.MaxValue sets ColumnsEnd to int.MaxValue - 1, and the copy has
        /// ExpandedByOne false.
        /// </summary>
        public IPagingRectangle UnlimitedColumns()
        {
            // Start row and height are kept.
            return new PagingRectangle(0, RowsStart, int.MaxValue, Height);
        }

        public override string ToString()
        {
            return $@"{ColumnsStart},{ColumnsEnd},{RowsStart},{RowsEnd}";
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        /// <summary>
        /// ExpandedByOne is not in the string, so two rectangles that differ only in that flag
        /// compare equal. GetHashCode uses the same text, which keeps it consistent with Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            return ToString() == obj.ToString();
        }

        private class EntirePagingRectangle : IPagingRectangle
        {
            public int ColumnsStart => 0;
            public int ColumnsEnd => Int32.MaxValue;
            public int RowsStart => 0;
            public int RowsEnd => Int32.MaxValue;
            public bool ExpandedByOne => false;
            public bool IsEntire => true;
            public bool IsNone => false;

            public bool IsFirstPage => false;
            public int Width => int.MaxValue;
            public int Height => int.MaxValue;

            /// <summary>
            /// Expanding or widening the entire rectangle returns the same instance, as the none
            /// rectangle also does.
            /// </summary>
            public IPagingRectangle ExpandByOne()
            {
                return this;
            }
            public IPagingRectangle UnlimitedColumns()
            {
                return this;
            }
        }

        private class NonePagingRectangle : IPagingRectangle
        {
            public int ColumnsStart => 0;
            public int ColumnsEnd => 0;
            public int RowsStart => 0;
            public int RowsEnd => 0;
            public bool ExpandedByOne => false;
            public bool IsEntire => false;
            public bool IsNone => true;

            public bool IsFirstPage => false;
            public int Width => 0;
            public int Height => 0;
            public IPagingRectangle ExpandByOne()
            {
                return this;
            }
            public IPagingRectangle UnlimitedColumns()
            {
                return this;
            }
        }
    }
}
