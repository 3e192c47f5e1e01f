/*
 * Adapts a multi-page HTML printer to a single-fragment printer by returning the first of its
 * pages. First() throws if the document has no pages.
 */
using System.Linq;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.Dashboards
{
    public class ConstrainedHtmlPrinter : IConstrainedHtmlPrinter
    {
        private IHtmlPrinter _printer;

        public ConstrainedHtmlPrinter(IHtmlPrinter printer) => _printer = printer;

        public IScriptedHtmlFragment Print(GarmeFen.Resources.Printing.Size<Pixels> pageSize) =>
            _printer.Print(pageSize).AllPages.First();
    }
}
