/*
 * Two adapters expose the row half or the column half of one shared PaginationInfo through the
 * LinearPaginationInfo shape. Pagination code can then work on either axis the same way. Every
 * setter and recalculation writes straight into the shared object, so both adapters over one
 * PaginationInfo see each other's changes.
 */
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Resources.CellSets
{
    public class RowPaginationInfo : LinearPaginationInfo
    {
        PaginationInfo _info;

        public RowPaginationInfo(PaginationInfo info)
        {
            _info = info;
        }

        public override List<int> PageBreaks => _info.RowBreakIndex;
        public override List<PageFragment> Pages => _info.RowPages;
        public override PageScale AllCellsOnOnePage => PageScale.AllRowsOnOnePage;
        public override bool CoversAllCells { get => _info.CoversAllRows;
            set => _info.CoversAllRows = value; }
        public override bool PageBreaksModified { get => _info.RowBreaksModified;
            set => _info.RowBreaksModified = value; }

        /// <summary>
        /// The last page break must equal the row count: breaks [50, 100] give true for 100 rows
        /// but false for 120. An empty list gives 0 from LastOrDefault, which matches only zero
        /// rows.
        /// </summary>
        public override void RecalculateCoversAllCells(int totalNumberOfCells)
        {
            _info.CoversAllRows = PageBreaks.LastOrDefault() == totalNumberOfCells;
        }
    }

    public class ColumnPaginationInfo : LinearPaginationInfo
    {
        PaginationInfo _info;

        public ColumnPaginationInfo(PaginationInfo info)
        {
            _info = info;
        }

        public override List<int> PageBreaks => _info.ColumnBreakIndex;
        public override List<PageFragment> Pages => _info.ColumnPages;
        public override PageScale AllCellsOnOnePage => PageScale.AllColumnsOnOnePage;
        public override bool CoversAllCells
        {
            get => _info.CoversAllColumns;
            set => _info.CoversAllColumns = value;
        }

        public override bool PageBreaksModified
        {
            get => _info.ColumnBreaksModified;
            set => _info.ColumnBreaksModified = value;
        }

        /// <summary>
        /// Same rule as the row version but on column breaks: breaks [20, 40] with 40 columns set
        /// CoversAllColumns to true.
        /// </summary>
        public override void RecalculateCoversAllCells(int totalNumberOfCells)
        {
            _info.CoversAllColumns = PageBreaks.LastOrDefault() == totalNumberOfCells;
        }
    }
}
