/*
 * Prints a whole dashboard as one HTML document. A new div goes to the dashboard DOM builder for
 * the given page size, and the document repackages the builder's fragment with the dashboard cell
 * alignment script bundle added.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.Dashboards
{
    public class DashboardHtmlPrinter : IHtmlPrinter
    {
        private IDashboardDomBuilder _dashboardDomBuilder;

        public DashboardHtmlPrinter(IDashboardDomBuilder dashboardDomBuilder)
        {
            _dashboardDomBuilder = dashboardDomBuilder;
        }

        public IPrintableHtmlDocument Print(GarmeFen.Resources.Printing.Size<Pixels> pageSize)
        {
            var printableDashboardPart = new System.Web.UI.HtmlControls.HtmlGenericControl("div");

            var fragment = _dashboardDomBuilder.RenderDashboard(printableDashboardPart, pageSize);
            // OR-ing the bundle flag keeps the fragment's own scripts and adds cell alignment.
            // Styles, client objects and contents pass through unchanged.
            return new PrintableHtmlDocument(
                new ScriptedHtmlFragment(
                    fragment.StyleSheets,
                    fragment.Scripts | PrintScriptBundles.DashboardCellAlignment,
                    fragment.ClientObjectBuilders,
                    fragment.Contents));
        }
    }
}
