/*
 * Works out, for each printed page of a pivot table, how many footnotes come before it. Annotated
 * cells are grouped by row into a row-to-columns map. The print design's pagination info is then
 * walked row page by row page, and within each row page column page by column page, counting
 * annotated cells that fall in both the page's rows and its columns. Each page's offset is the
 * running total before that page's own count is added, so the first offset is always 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
    public class FootnoteOffsetFactory : IFootnoteOffsetFactory
    {
        private CellSetResource cellSetResource;

        public FootnoteOffsetFactory(CellSetResource cellSetResource)
        {
            this.cellSetResource = cellSetResource;
        }

        public IEnumerable<int> Create(IEnumerable<AnnotatedCell> annotations)
        {
            // Grouping by row lets each page look up only the rows it covers. Example: cells
            // (2,1), (2,5), (7,3) give {2: [1,5], 7: [3]}; GroupBy keys are unique, so
            // ToDictionary cannot hit a duplicate key.
            Dictionary<int, IEnumerable<int>> annotationMap = annotations.GroupBy(c => c.Row, c => c.Column)
                .ToDictionary(g => g.Key, g => g.AsEnumerable());

            return BuildFootnoteOffsets(annotationMap);
        }

        private PaginationInfo PaginationInfo
        {
            get { return this.cellSetResource.PrintDesign.PaginationInfo; }
        }

        private IEnumerable<int> BuildFootnoteOffsets(Dictionary<int, IEnumerable<int>> annotationMap)
        {
            Int32 currentOffset = 0;
            var offsets = new List<int>();
            // One offset is emitted per row/column page pair in row-page-major order, so 2 row
            // pages and 3 column pages give 6 entries.
            foreach (var rowPage in this.PaginationInfo.RowPages)
            {
                foreach (var columnPage in this.PaginationInfo.ColumnPages)
                {
                    int pageFootnotes = this.CountFootnotesInPage(rowPage, columnPage, annotationMap);
                    // The offset is added before incrementing, so it counts only earlier pages:
                    // page counts 2, 0, 3 give offsets 0, 2, 2.
                    offsets.Add(currentOffset);
                    currentOffset += pageFootnotes;
                }
            }

            return offsets;
        }

        private int CountFootnotesInPage(PageFragment rowPage, PageFragment columnPage, Dictionary<int, IEnumerable<int>> annotationMap)
        {
            int count = 0;
            var columnRange = columnPage.Cells.Enumerate();
            foreach (int rowIndex in rowPage.Cells.Enumerate())
            {
                var columnsWithAnnotations = annotationMap.Get(rowIndex);
                // A null result is treated as a row with no annotations and skipped.
                if (columnsWithAnnotations == null)
                {
                    continue;
                }

                // Intersect yields distinct values, so a column listed twice for one row counts
                // once.
                var footnotesInPage = columnsWithAnnotations.Intersect(columnRange);
                count += footnotesInPage.Count();
            }

            return count;
        }
    }
}
