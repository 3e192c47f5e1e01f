// A run of consecutive cells (rows or columns) of a pivot table: where it starts and how many cells it holds (written
// from its callers: pagination pages, printing measurers and paging rectangles).
using System;

namespace GarmeFen.Resources.CellSets
{
    [Serializable]
    public class CellRange
    {
        public CellRange()
        {
        }

        public CellRange(int startIndex, int count)
        {
            StartIndex = startIndex;
            Count = count;
        }

        /// <summary>Every cell from the first on.</summary>
        public static CellRange Maximum => new CellRange(0, int.MaxValue);

        public int StartIndex { get; set; }

        public int Count { get; set; }

        /// <summary>Index of the last cell in the range.</summary>
        public int EndIndex => StartIndex + Count - 1;

        public bool Contains(int index) => index >= StartIndex && index <= EndIndex;

        /// <summary>The indexes of the cells in the range, first to last (print footnote offsets).</summary>
        public System.Collections.Generic.IEnumerable<int> Enumerate() => System.Linq.Enumerable.Range(StartIndex, Count);

        /// <summary>Keeps the cells up to and including <paramref name="index"/>.</summary>
        public void RemoveCellsAfterIndex(int index)
        {
            Count = Math.Max(0, Math.Min(Count, index - StartIndex + 1));
        }

        public override string ToString() => StartIndex + "+" + Count;
    }
}
