/*
 * Parts of a pivot table a theme can style: cells of each kind, and headers, column headers and
 * row headers of each kind.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    internal enum ThemeLevel
    {
        Cells,
        ParentCells,
        SummaryCells,
        SubtotalCells,
        Headers,
        ColumnHeaders,
        RowHeaders,
        ParentColumnHeaders,
        ParentRowHeaders,
        SummaryColumnHeaders,
        SummaryRowHeaders,
        SubtotalColumnHeaders,
        SubtotalRowHeaders
    }
}
