/*
 * Builds HTML fragments for a pivot table page and for its footnotes from a printable table made
 * for a paging rectangle. Create wraps the table's HTML with its style text as a Less stylesheet
 * and the script bundles it needs. CreateFootnotesOnly renders the table with footnote offset 0
 * and keeps only the footnotes, measured at the page width, plus the annotated cells.
 */
using GarmeFen.Portal.Printing.HtmlFragment;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
    public class PivotTableHtmlFragmentFactory : IPivotTableHtmlFragmentFactory
    {
        private CellSetResource cellSetResource;
        private IPrintablePivotTableFactory pivotTableFactory;
        private IMeasuredScriptedHtmlFragmentFactory measuredFragmentFactory;

        public PivotTableHtmlFragmentFactory(CellSetResource cellSetResource, IPrintablePivotTableFactory pivotTableFactory, IMeasuredScriptedHtmlFragmentFactory measuredFragmentFactory)
        {
            this.cellSetResource = cellSetResource;
            this.pivotTableFactory = pivotTableFactory;
            this.measuredFragmentFactory = measuredFragmentFactory;
        }

        private PrintScriptBundles Scripts
        {
            get
            {
                // The micro chart bundle is added only when the cell set's query contains a micro
                // chart template; the pagination bundle is always included.
                if (cellSetResource.Query.ContainsMicroChartTemplate())
                {
                    return PrintScriptBundles.MicroChart | PrintScriptBundles.Pagination;
                }

                return PrintScriptBundles.Pagination;
            }
        }

        public IScriptedHtmlFragment Create(IPagingRectangle pageRect, int footnotesOffset)
        {
            var pivotTable = this.pivotTableFactory.Create(pageRect, footnotesOffset);

            var stylesheetSource = pivotTable.Style;
            // No client object builders are needed, so an empty array is passed.
            return new ScriptedHtmlFragment(new CustomStyleSheet("PivotTableStyles", new Less(stylesheetSource)).ToEnumerable(), Scripts, new IClientObjectBuilder[]{ }, pivotTable.Html);
        }

        public FootnotesFragment CreateFootnotesOnly(Pixels pageWidth, IPagingRectangle pagingRectangle)
        {
            // Footnotes are numbered from 0 here; per-page offsets are computed separately from
            // the returned annotations.
            var printablePivotTable = pivotTableFactory.Create(pagingRectangle, 0);

            // A null string means the rendered table has no footnotes; the empty string from
            // EmptyPrintablePivotTable still passes this check.
            if (printablePivotTable.Footnotes != null)
            {
                return new FootnotesFragment(
                    measuredFragmentFactory.Create(printablePivotTable.Footnotes, pageWidth),
                    printablePivotTable.Annotations);
            }
            
            return FootnotesFragment.Empty;
        }
    }
}
