/*
 * Fits a cell set print design to the page. It measures the printable rows and columns at scale 1
 * and builds a page fitter over a full-design paginator using the page size and first-page offset.
 * It then runs the fit with the caller's cancellation token and finally updates the page scale.
 */
using System.Threading;
using GarmeFen.Portal.Printing.Resources.CellSets;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets.PageBreakPreview
{
    public class PaginationUpdater : ICancellablePaginationUpdater
    {
        private readonly IPivotTableMeasurer _measurer;
        private readonly PivotTablePaginationPageInformation _pageInformation;

        public PaginationUpdater(IPivotTableMeasurer measurer, PivotTablePaginationPageInformation paginationPageInformation)
        {
            _measurer = measurer;
            _pageInformation = paginationPageInformation;
        }

        public CellSetPrintDesign UpdatePagination(
      CellSetPrintDesign printDesign, CancellationToken cancellationToken)
        {
            IPaginator paginator = new FullDesignCellSetPaginator(printDesign, this._pageInformation.PageSize, this._pageInformation.FirstPageOffset);
            PivotTableDimensions dimensions = this._measurer.GetDimensions(1f, printDesign.RowPaginationInfo.PrintableCells, printDesign.ColumnPaginationInfo.PrintableCells);
            PrintDesignPageFitterTransform pageFitterTransform = new PrintDesignPageFitterTransform(printDesign, this._pageInformation.PageSize, this._pageInformation.FirstPageOffset, paginator, (IPrintDesignScaleCalculator)new PrintDesignScaleCalculator(printDesign), (IPivotTableDimensionsScaler)new PivotTableDimensionsScaler(), dimensions);
            pageFitterTransform.FitPrintDesignToPage(cancellationToken);
            printDesign.UpdatePageScale();
            // The same instance that was passed in is returned, not a copy.
            return printDesign;
        }
    }
}
