/*
 * A dashboard cell fragment factory for printing. It renders each cell by passing the cell size as
 * the page size to an injected constrained printer.
 */
using GarmeFen.Portal.Printing.HtmlFragment;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Resources.Printing;
using GarmeFen.Portal.Helpers;

namespace GarmeFen.Portal.Printing.Resources.Dashboards
{
    public class DashboardCellPrintHtmlFragmentFactory : DashboardCellHtmlFragmentFactory
    {
        private IConstrainedHtmlPrinter _resourcePrinter;

        public DashboardCellPrintHtmlFragmentFactory(
            IResourceContentIdentifier resourceContentIdentifier,
            IConstrainedHtmlPrinter resourcePrinter,
            IWrappedHtmlFragmentFactory wrappedHtmlFragmentFactory)
            : base(resourceContentIdentifier, wrappedHtmlFragmentFactory)
        {
            _resourcePrinter = resourcePrinter;
        }
        
        /// <summary>
        /// The cell size stands in as the page size, so the printer fits the resource to the cell.
        /// </summary>
        protected override IScriptedHtmlFragment RenderFragment(GarmeFen.Resources.Printing.Size<Pixels> cellSize) =>
            _resourcePrinter.Print(cellSize);
    }
}
