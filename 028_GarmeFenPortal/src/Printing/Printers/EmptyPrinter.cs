/*
 * Ignores the page info and always returns an EmptyPdfDocument.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Printers
{
    public class EmptyPrinter : IPrinter
    {
        #region Implementation of IPrinter

        public IPdfDocument Print(IPrintPageInfo info)
        {
            return new EmptyPdfDocument();
        }

        #endregion
    }
}
