/*
 * Prints into a printable HTML document for a page size given in pixels.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Printers
{
    public interface IHtmlPrinter
    {
        IPrintableHtmlDocument Print(Size<Pixels> pageSize);
    }
}
