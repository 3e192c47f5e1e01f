/*
 * Measures the dimensions of a scaled region of a pivot table. The HTML fragment for a row range,
 * a column range and a scale is fetched from a cache, and on a miss it is built by the scaled
 * fragment factory. A non-blank fragment is wrapped in a print page and measured by the HTML
 * measurer. A blank one short-circuits to empty dimensions.
 */
using Serilog;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Portal.Printing.Resources.CellSets;
using GarmeFen.Portal.Printing.Resources.PivotTables;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;
using Pelvazo.Logging;
using Pelvazo.Olap.Query;
using Pelvazo.Text;

namespace GarmeFen.Portal.Printing.Phantom.Measurer
{
    public class PivotTableFragmentMeasurer : IPivotTableMeasurer
    {
        private readonly IPivotTableHtmlMeasurer _measurer;
        private readonly IScaledPivotTableFragmentFactory _fragmentFactory;
        private readonly IPrintPageFactory _printPageFactory;
        private readonly IPivotTableHtmlCache _fragmentCache;
        private readonly ILogger _logger;

        public PivotTableFragmentMeasurer(IPivotTableHtmlMeasurer measurer, IScaledPivotTableFragmentFactory fragmentFactory, IPrintPageFactory printPageFactory, IPivotTableHtmlCache fragmentCache, ILogger logger)
        {
            _measurer = measurer;
            _fragmentFactory = fragmentFactory;
            _printPageFactory = printPageFactory;
            _fragmentCache = fragmentCache;
            _logger = logger;
        }

        public PivotTableDimensions GetDimensions(float scale, CellRange rowsToPrint, CellRange columnsToPrint)
        {
            // The cache key holds the ranges, a fixed 0 and the scale; the factory call below also
            // receives 0, so cached and freshly built fragments match.
            var fragment = this._fragmentCache.GetOrAdd(rowsToPrint, columnsToPrint, 0, scale, () => this.CreateFragment(scale, rowsToPrint, columnsToPrint));
            // Empty or whitespace-only contents skip the measuring process and return
            // default-constructed dimensions.
            if(fragment.Contents.IsNotEmptyOrWhiteSpace()==false)
                return new PivotTableDimensions();
            return this.MeasureFragment( fragment);
        }

        private PivotTableDimensions MeasureFragment(IScriptedHtmlFragment fragment)
        {
            string html;
            using (this._logger.WithTiming(l => l.Debug("Generating HTML for measuring")))
            {
                // The page is built with a fixed 10000-pixel value; only page generation is timed,
                // not the measurement that follows.
                html = this._printPageFactory.Create(fragment, (Pixels)10000f);
            }
            return this._measurer.MeasurePivotTable(html);
        }

        private IScriptedHtmlFragment CreateFragment(float scale, CellRange rowsToPrint, CellRange columnsToPrint)
        {
            // The rectangle takes columns first and then rows, the reverse of this method's
            // parameter order.
            return this._fragmentFactory.CreateForDimensionMeasurement(new PagingRectangle(columnsToPrint, rowsToPrint), 0, scale);
        }
    }
}
