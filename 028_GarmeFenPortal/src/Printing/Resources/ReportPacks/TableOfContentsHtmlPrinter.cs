/*
 * Produces a printable HTML document for a table of contents by wrapping the fragment built by the
 * fragment factory. A single shared instance is registered, and it holds no state of its own.
 */
using System.IO;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    [SingleInstance(As = new[] { typeof(ITableOfContentsHtmlPrinter) })]
    public class TableOfContentsHtmlPrinter : ITableOfContentsHtmlPrinter
    {
        private readonly ITableOfContentsFragmentFactory _fragmentFactory;

        public TableOfContentsHtmlPrinter(ITableOfContentsFragmentFactory fragmentFactory)
        {
            _fragmentFactory = fragmentFactory;
        }

        public IPrintableHtmlDocument Print(TableOfContentsInfo tocInfo)
        {
            var fragment = _fragmentFactory.Create(tocInfo);
            return new PrintableHtmlDocument(fragment);
        }
    }
}
