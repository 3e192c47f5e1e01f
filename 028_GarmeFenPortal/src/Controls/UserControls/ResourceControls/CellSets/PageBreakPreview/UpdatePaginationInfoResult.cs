/*
 * Holds a row delta and a column delta, set at construction and read-only to other classes.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets.PageBreakPreview
{
    public class UpdatePaginationInfoResult
    {
        public UpdatePaginationInfoResult(int rowDelta, int columnDelta)
        {
            RowDelta = rowDelta;
            ColumnDelta = columnDelta;
        }

        public int RowDelta { get; private set; }

        public int ColumnDelta { get; private set; }
    }
}
