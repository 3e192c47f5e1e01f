/*
 * Builds the PDF request from a page info, the HTML and an output path.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Phantom
{
    [SingleInstance(As = new[] { typeof(IPhantomPrintLayoutBuilder) })]
    public class PhantomPrintLayoutBuilder : IPhantomPrintLayoutBuilder
    {
        public PhantomPrintLayout Create(string path, string html, IPrintPageInfo info)
        {
            // Page size and orientation are sent as their ToString text, the margins come from
            // GetFullMargins, and the DPI is fixed at 300.
            return new PhantomPrintLayout
            {
                PageSize = info.PageSize.ToString(),
                Orientation = info.Orientation.ToString(),
                Margins = info.GetFullMargins(),
                Dpi = 300,
                Html = html,
                OutputPath = path
            };
        }
    }
}
