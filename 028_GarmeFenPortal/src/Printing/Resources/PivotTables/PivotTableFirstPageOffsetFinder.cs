/*
 * Decides how far down its first page a pivot table starts, given the title and chart printed
 * before it. It measures the table's smallest possible first-page height, then returns the space
 * already used above the table on that page, or 0 when the table starts at the top of a page.
 */
using GarmeFen.Portal.Printing.HtmlFragment;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
    public class PivotTableFirstPageOffsetFinder : IPivotTableFirstPageOffsetFinder
    {
        private IPivotTableMeasurer pivotTableMeasurer;

        public PivotTableFirstPageOffsetFinder(IPivotTableMeasurer pivotTableMeasurer)
        {
            this.pivotTableMeasurer = pivotTableMeasurer;
        }

        public Pixels GetVerticalOffset(IMeasuredHtmlFragment title, IMeasuredHtmlFragment chart, Size<Pixels> pageSize)
        {
            // Only the title's last page matters: with a page height of 1000, a 2300-pixel title
            // leaves 300 on its last page.
            Pixels titleLastPageHeight = title.Height % pageSize.Height;
            var minimumPivotTableSize = pivotTableMeasurer.GetDimensions(1, CellRange.Maximum, CellRange.Maximum);
            return FindVerticalOffset(titleLastPageHeight, chart.Height, (Pixels)minimumPivotTableSize.MinimumPossibleFirstPageHeight, pageSize.Height);
        }

        private static Pixels FindVerticalOffset(Pixels titleLastPageHeight, Pixels chartHeight,
            Pixels minimumPivotTableHeight, Pixels pageHeight)
        {
            Pixels allowedPivotTablePageSize = pageHeight - minimumPivotTableHeight;
            
            // Example with page height 1000 and minimum table height 200: a title of 300 and a
            // chart of 400 fit within 800, so the table starts at 700.
            if (titleLastPageHeight + chartHeight <= allowedPivotTablePageSize)
            {
                return titleLastPageHeight + chartHeight;
            }

            // If the chart fits below the title, the table starts on a new page.
            if ((pageHeight - titleLastPageHeight) > chartHeight)
            {
                return (Pixels)0f;
            }

            // Reached when the chart does not fit below the title and so begins a new page; the
            // table follows on that page if enough room remains.
            if (chartHeight <= allowedPivotTablePageSize)
            {
                return chartHeight;
            }
            
            return (Pixels)0f;
        }
    }
}
