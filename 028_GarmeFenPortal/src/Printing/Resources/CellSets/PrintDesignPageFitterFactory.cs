/*
 * Builds a page fitter for one page size and first-page table offset, using the print design held
 * by the factory. It creates a full-design paginator for that page and passes the paginator, the
 * scale calculator, the dimensions scaler and the unscaled table dimensions to a
 * PrintDesignPageFitterTransform. That transform is the fitter it returns.
 */
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
    public class PrintDesignPageFitterFactory : IPrintDesignPageFitterFactory
    {
        private CellSetPrintDesign _printDesign;
        private IPrintDesignScaleCalculator _scaleCalculator;
        private IPivotTableDimensionsScaler _dimensionsScaler;

        public PrintDesignPageFitterFactory(
            CellSetPrintDesign printDesign,
            IPrintDesignScaleCalculator scaleCalculator,
            IPivotTableDimensionsScaler dimensionsScaler)
        {
            _printDesign = printDesign;
            _scaleCalculator = scaleCalculator;
            _dimensionsScaler = dimensionsScaler;
        }

        public IPrintDesignPageFitter Create(
            GarmeFen.Resources.Printing.Size<Pixels> pageSize,
            Pixels firstPageTableOffset,
            PivotTableDimensions unscaledDimensions)
        {
            // The paginator and the transform get the same page size and offset, so their page
            // layouts agree.
            var paginator = new FullDesignCellSetPaginator(_printDesign, pageSize, firstPageTableOffset);
            var transform = new PrintDesignPageFitterTransform(
                _printDesign,
                pageSize,
                firstPageTableOffset,
                paginator,
                _scaleCalculator,
                _dimensionsScaler,
                unscaledDimensions);

            return transform;
        }
    }
}
