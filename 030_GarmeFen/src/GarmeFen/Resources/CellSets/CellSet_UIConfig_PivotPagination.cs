/*
 * Records the measured sizes of a pivot table and how that table is split into printed pages.
 * PivotTableDimensions holds header and cell sizes, and MinimumPossibleFirstPageHeight derives the
 * smallest useful first page from them. PaginationInfo holds row fragments and column fragments
 * and treats each pair of one row fragment and one column fragment as a page. It orders those
 * pages by a PageOrder and turns fragment coordinates into linear page indices. It also keeps
 * manual row and column break lists that stay ascending and free of duplicates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using Pelvazo.Collections;

namespace GarmeFen.Resources.CellSets
{
    /// <summary>
    /// Sizes are floats in whatever unit the caller measured; only the inner widths and the cell
    /// lists are written by XmlSerializer here, since the two lists marked XmlIgnore are skipped.
    /// </summary>
    [Serializable]
    public class PivotTableDimensions
    {
        public float TableBorderWidth { get; set; }
        public float TableBorderHeight { get; set; }

        public float RowHeadersTotalOuterWidth { get; set; }

        public List<float> RowHeadersInnerWidths
        {
            get => rowHeadersInnerWidths;
            [ForXmlSerializationOnly] set => rowHeadersInnerWidths = value;
        }

        [XmlIgnore]
        public List<float> RowHeadersOuterWidths
        {
            get => rowHeadersOuterWidths;
            [ForXmlSerializationOnly] set => rowHeadersOuterWidths = value;
        }

        public float ColumnHeadersTotalOuterHeight { get; set; }
        [XmlIgnore]
        public List<float> ColumnHeadersOuterHeights
        {
            get => columnHeadersOuterHeights;
            [ForXmlSerializationOnly] set => columnHeadersOuterHeights = value;
        }

        public List<float> CellInnerWidths
        {
            get => cellInnerWidths;
            [ForXmlSerializationOnly] set => cellInnerWidths = value;
        }

        public List<float> CellOuterWidths
        {
            get => cellOuterWidths;
            [ForXmlSerializationOnly] set => cellOuterWidths = value;
        }

        public List<float> CellOuterHeights
        {
            get => cellOuterHeights;
            [ForXmlSerializationOnly] set => cellOuterHeights = value;
        }

        /// <summary>
        /// With no cell rows, FirstOrDefault gives 0, so the result is just the header height; for
        /// headers of 40 and a first row of 18 it is 58.
        /// </summary>
        public float MinimumPossibleFirstPageHeight => ColumnHeadersTotalOuterHeight + CellOuterHeights.FirstOrDefault();

        private List<float> rowHeadersInnerWidths = new List<float>();
        private List<float> rowHeadersOuterWidths = new List<float>();
        private List<float> columnHeadersOuterHeights = new List<float>();
        private List<float> cellInnerWidths = new List<float>();
        private List<float> cellOuterWidths = new List<float>();
        private List<float> cellOuterHeights = new List<float>();
    }

    /// <summary>
    /// A page is the intersection of one entry of RowPages with one entry of ColumnPages, so
    /// PagesAcross times PagesDown pages exist before empty ones are filtered out.
    /// </summary>
    [Serializable]
    public class PaginationInfo
    {
        public List<PageFragment> ColumnPages
        {
            get => columnPages;
            [ForXmlSerializationOnly] set => columnPages = value;
        }
        public List<PageFragment> RowPages
        {
            get => rowPages;
            [ForXmlSerializationOnly] set => rowPages = value;
        }

        [XmlIgnore]
        public List<int> FootnoteOffsets
        {
            get => footnoteOffsets;
            [ForXmlSerializationOnly] set => footnoteOffsets = value;
        }

        public List<int> ColumnBreakIndex
        {
            get => columnBreakIndex;
            [ForXmlSerializationOnly] set => columnBreakIndex = value;
        }
        public List<int> RowBreakIndex
        {
            get => rowBreakIndex;
            [ForXmlSerializationOnly] set => rowBreakIndex = value;
        }

        public bool RowBreaksModified { get; set; }
        public bool ColumnBreaksModified { get; set; }

        /// <summary>
        /// Each row fragment must fit the page height and each column fragment the width, and the
        /// first row fragment must also fit below the vertical offset: with a height of 700 and an
        /// offset of 100, a first fragment of 650 fails.
        /// </summary>
        public bool AllPagesFit(Size pageSize, float firstPageVerticalOffset)
            => RowPages.All(page => page.SpaceUsed <= pageSize.Height) &&
                ColumnPages.All(page => page.SpaceUsed <= pageSize.Width) &&
                FirstPageFitsUnderVerticalOffset(pageSize.Height, firstPageVerticalOffset);

        /// <summary>
        /// Only the first row fragment is shortened by the offset; later row fragments are checked
        /// against the full height in AllPagesFit.
        /// </summary>
        private bool FirstPageFitsUnderVerticalOffset(float pageHeight, float firstPageVerticalOffset)
            => RowPages.None() || 
                RowPages.First().SpaceUsed <= pageHeight - firstPageVerticalOffset;

        private PivotTablePage NewPage(
            int row,
            int col,
            PageOrder pageOrder)
        {
            // ElementAtOrDefault makes out-of-range lookups give null fragments and a footnote
            // offset of 0 rather than throwing.
            int pageIndex = GetPageIndex(row, col, pageOrder);
            return new PivotTablePage
            {
                Index = pageIndex,
                FootnoteOffset = FootnoteOffsets.ElementAtOrDefault(pageIndex),
                Rows = RowPages.ElementAtOrDefault(row),
                Columns = ColumnPages.ElementAtOrDefault(col)
            };
        }

        public IEnumerable<PivotTablePage> NonEmptyPages(PageOrder pageOrder) =>
            Pages(pageOrder).Where(p => p.HasCells);

        public IEnumerable<PivotTablePage> Pages(PageOrder pageOrder)
        {
            if (pageOrder == PageOrder.DownThenOver)
            {
                // Columns are the outer loop, so a whole column of pages is emitted top to bottom
                // before moving right; with 2 across and 3 down the emitted indices run 0 to 5 in
                // step with GetPageIndex.
                for (int col = 0; col < PagesAcross; col++)
                {
                    for (int row = 0; row < PagesDown; row++)
                    {
                        yield return NewPage(row, col, pageOrder);
                    }
                }
            }
            else if (pageOrder == PageOrder.OverThenDown)
            {
                // Here the outer variable col counts row fragments and the inner row counts column
                // fragments, so NewPage(col, row) still receives the row fragment first and pages
                // run left to right, then down.
                for (int col = 0; col < PagesDown; col++)
                {
                    for (int row = 0; row < PagesAcross; row++)
                    {
                        yield return NewPage(col, row, pageOrder);
                    }
                }
            }
        }

        public int PagesAcross => ColumnPages.Count;
        public int PagesDown => RowPages.Count;

        /// <summary>
        /// Entry n of this list is read by NewPage as the offset for page index n, so entries must
        /// be added in page-index order.
        /// </summary>
        public void AddFootnoteOffset(int footnoteStartIndex)
        {
            FootnoteOffsets.Add(footnoteStartIndex);
        }

        public int GetCellPageIndex(
            int cellRow,
            int cellColumn,
            PageOrder pageOrder)
        {
            // A cell outside every fragment gives -1 for that axis, and that -1 is passed into the
            // index arithmetic unchanged.
            var rowFragment = RowPages.FirstOrDefault(pf => pf.HasCellIndex(cellRow));
            var colFragment = ColumnPages.FirstOrDefault(pf => pf.HasCellIndex(cellColumn));

            int rowPage = rowFragment != null ? RowPages.IndexOf(rowFragment) : -1;
            int colPage = colFragment != null ? ColumnPages.IndexOf(colFragment) : -1;

            return GetPageIndex(rowPage, colPage, pageOrder);
        }
        public int GetPageIndex(
            int rowPage,
            int columnPage,
            PageOrder pageOrder)
        {
            // Any PageOrder other than the two handled leaves -1. Example: DownThenOver with
            // PagesDown 3, rowPage 2 and columnPage 1 gives 1*3+2 = 5; OverThenDown with
            // PagesAcross 2 gives 2*2+1 = 5.
            var pageIndex = -1;
            if (pageOrder == PageOrder.DownThenOver)
            {
                pageIndex = columnPage * PagesDown + rowPage;
            }
            else if (pageOrder == PageOrder.OverThenDown)
            {
                pageIndex = rowPage * PagesAcross + columnPage;
            }
            return pageIndex;
        }

        public bool CoversAllRows { get; set; } = true;
        public bool CoversAllColumns { get; set; } = true;

        /// <summary>
        /// Clears fragments, break lists and flags for both axes, but FootnoteOffsets is left as it
        /// is.
        /// </summary>
        public void Reset()
        {
            ResetRows();
            ResetColumns();
        }
        public void ResetRows()
        {
            RowPages.Clear();
            RowBreakIndex.Clear();
            RowBreaksModified = false;
            CoversAllRows = true;
        }
        public void ResetColumns()
        {
            ColumnPages.Clear();
            ColumnBreakIndex.Clear();
            ColumnBreaksModified = false;
            CoversAllColumns = true;
        }

        private List<PageFragment> columnPages = new List<PageFragment>();
        private List<PageFragment> rowPages = new List<PageFragment>();
        private List<int> footnoteOffsets = new List<int>();

        private List<int> columnBreakIndex = new List<int>();
        private List<int> rowBreakIndex = new List<int>();

        /// <summary>
        /// Recomputed from ColumnPages on every read and left out of both JavaScriptSerializer and
        /// Json.NET output.
        /// </summary>
        [ScriptIgnore]
        [JsonIgnore]
        public PageFragment WidestPage => ColumnPages.Best(f => f.SpaceUsed);

        [ScriptIgnore]
        [JsonIgnore]
        public PageFragment TallestPage => RowPages.Best(f => f.SpaceUsed);

        /// <summary>
        /// Removes one matching entry; an index that is not a break is ignored.
        /// </summary>
        public void RemoveColumnBreak(int columnIndex)
        {
            var index = ColumnBreakIndex.IndexOf(columnIndex);
            if (index > -1)
            {
                ColumnBreakIndex.RemoveAt(index);
            }
        }

        public void RemoveRowBreak(int rowIndex)
        {
            var index = RowBreakIndex.IndexOf(rowIndex);
            if (index > -1)
            {
                RowBreakIndex.RemoveAt(index);
            }
        }

        public void InsertColumnBreak(int columnIndex)
        {
            InsertPageBreak(ColumnBreakIndex, columnIndex);
        }

        public void InsertRowBreak(int rowIndex)
        {
            InsertPageBreak(RowBreakIndex, rowIndex);
        }

        /// <summary>
        /// Keeps the break list ascending with no duplicates, and relies on it already being
        /// sorted. For breaks [3, 8], inserting 5 finds 8 at position 1 and gives [3, 5, 8];
        /// inserting 8 returns early; inserting 10 finds nothing and is appended.
        /// </summary>
        internal void InsertPageBreak(
            IList<int> pageBreaks,
            int cellIndex)
        {
            var index = pageBreaks.IndexOf(existingBreakIndex => existingBreakIndex >= cellIndex);
            if (index > -1)
            {
                if (pageBreaks[index] == cellIndex)
                {
                    // Break already exists
                    return;
                }
                pageBreaks.Insert(index, cellIndex);
            }
            else
            {
                pageBreaks.Add(cellIndex);
            }
        }
    }
}
