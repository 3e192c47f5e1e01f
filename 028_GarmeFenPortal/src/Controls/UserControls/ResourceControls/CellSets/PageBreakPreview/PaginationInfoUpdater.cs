/*
 * Works out, for each printed page of a pivot table, the index of the first footnote on that page.
 * The table HTML is parsed once in the constructor. UpdateFootnoteOffsets maps every annotated
 * cell by the row and column index read from its CSS class. It then walks the row pages and column
 * pages of the pagination info, counts the annotated cells inside each page and records the
 * running total as that page's offset.
 */
using HtmlAgilityPack;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections.Trees;
using System;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets.PageBreakPreview
{
    public class PaginationInfoUpdater
    {
        internal const int PixelsPerFootnoteDigit = 6;
        private readonly HtmlDocument _document;
        private readonly PaginationInfo _paginationInfo;
        private readonly IDictionary<PageFragment, IEnumerable<int>> _annotationsInColumnPage = new Dictionary<PageFragment, IEnumerable<int>>();
        private readonly IDictionary<PageFragment, IEnumerable<int>> _annotationsInRowPage = new Dictionary<PageFragment, IEnumerable<int>>();
        
        public PaginationInfoUpdater(PaginationInfo info, string pivotTableHtml)
        {
            _paginationInfo = info;
            _document = new HtmlDocument();
            _document.LoadHtml(pivotTableHtml);
        }

        public void UpdateFootnoteOffsets()
        {
            var annotationMap = BuildAnnotationMap(_document);
            _paginationInfo.FootnoteOffsets.Clear();
            ParseFootnotes(annotationMap);
        }

        private static IDictionary<int, ISet<int>> BuildAnnotationMap(HtmlDocument document)
        {
            var annotationMap = new Dictionary<int, ISet<int>>();
            // HtmlAgilityPack returns null rather than an empty collection when nothing matches,
            // hence the null checks here and for the cells.
            var rows = document.DocumentNode.SelectNodes("//tr");
            if (rows == null)
            {
                return annotationMap;
            }
            foreach (var row in rows)
            {
                var cells = row.SelectNodes("td");
                if (cells == null)
                {
                    continue;
                }
                foreach (var cell in cells)
                {
                    var cellClass = cell.GetAttributeValue("class", string.Empty);
                    if (cellClass.Contains("note"))
                    {
                        // Only cells whose class contains "note" are mapped. The map is keyed by
                        // row index and holds a set of annotated column indexes, so a cell seen
                        // twice is stored once.
                        var rowIndex = PivotTableCssHelper.GetRowIndex(cellClass);
                        var columnIndex = PivotTableCssHelper.GetColumnIndex(cellClass);
                        annotationMap.GetOrCreateNew(rowIndex, () => new HashSet<int>()).Add(columnIndex);
                    }
                }
            }
            return annotationMap;
        }

        private void ParseFootnotes(IDictionary<int, ISet<int>> annotationMap)
        {
            int footnoteIndex = 0;
            // Row pages form the outer loop and column pages the inner one, and each page gets the
            // count of all footnotes on earlier pages; e.g. page counts 2, 0, 3 give offsets 0, 2,
            // 2.
            foreach (var rowPage in _paginationInfo.RowPages)
            {
                foreach (var columnPage in _paginationInfo.ColumnPages)
                {
                    int pageFootnoteCount = BuildPageFootnotes(annotationMap, rowPage, columnPage);
                    _paginationInfo.AddFootnoteOffset(footnoteIndex);
                    footnoteIndex += pageFootnoteCount;
                }
            }
        }

        private int BuildPageFootnotes(IDictionary<int, ISet<int>> annotationMap, 
                                       PageFragment rowPage, PageFragment columnPage)
        {
            int annotationCount = 0;
            var rowsInPage = new List<int>();
            var columnAnnotationsInPage = new HashSet<int>();
            var columnsInPage = columnPage.Cells.Enumerate();
            foreach (int row in rowPage.Cells.Enumerate())
            {
                var annotationsInRow = annotationMap.Get(row);
                if (annotationsInRow != null)
                {
                    // Intersect yields distinct column indexes, so each annotated cell inside both
                    // the row page and the column page counts once.
                    var annotationsInRowInPage = annotationsInRow.Intersect(columnsInPage);
                    columnAnnotationsInPage.AddRange(annotationsInRowInPage);
                    // The row is listed whenever it has any annotation, even if none of its
                    // annotated columns lie in this column page.
                    rowsInPage.Add(row);
                    annotationCount += annotationsInRowInPage.Count();
                }
            }                        
            _annotationsInRowPage[rowPage] = rowsInPage;
            _annotationsInColumnPage[columnPage] = columnAnnotationsInPage;
            return annotationCount;
        }
    }
}
