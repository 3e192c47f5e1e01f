/*
 * Renders a section's header and footer page to a string by building its print model and passing
 * that model to the print view renderer.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Pages.Printing;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class HeaderFooterPrintPageFactory : IHeaderFooterPrintPageFactory
    {
        private readonly IHeaderFooterPrintModelBuilder _modelBuilder;
        private readonly IPrintViewRenderer _printViewRenderer;

        public HeaderFooterPrintPageFactory(IHeaderFooterPrintModelBuilder modelBuilder, IPrintViewRenderer printViewRenderer)
        {
            _modelBuilder = modelBuilder;
            _printViewRenderer = printViewRenderer;
        }

        public string Create(IFilteredSection section, Resource context, Size<Pixels> pageSize)
        {
            // Returns null without building anything when there is no section or the section has
            // neither a header nor a footer. Callers must read null as meaning there is no header
            // or footer page.
            if (section == null || (section.Header == null && section.Footer == null))
            {
                return null;
            }
            var printModel = _modelBuilder.Build(section, context, pageSize);
            return _printViewRenderer.Render(printModel);
        }
    }
}
