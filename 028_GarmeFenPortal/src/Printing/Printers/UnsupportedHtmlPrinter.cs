/*
 * Prints a fixed notice that printing is not supported, wrapped in a span with the content-text
 * class, whatever the page size.
 */
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Printers
{
    public class UnsupportedHtmlPrinter : IHtmlPrinter
    {
        #region Implementation of IHtmlPrinter

        public IPrintableHtmlDocument Print(Size<Pixels> pageSize)
        {
            var html = @"<span class=""content-text"">" + Portal.Controls.ControlText.Message_PrintingNotSupported + "</span>";
            return new PrintableHtmlDocument(new ScriptedHtmlFragment(html));
        }

        #endregion
    }
}
