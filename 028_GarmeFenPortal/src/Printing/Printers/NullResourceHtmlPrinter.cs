/*
 * Prints a NullResource, such as the one PrintContext creates when a lookup fails. The output is
 * an error HTML fragment built from the resource's description text, and the page size argument is
 * not used.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Printers
{
    public class NullResourceHtmlPrinter : IHtmlPrinter
    {
        private readonly NullResource m_Resource;
        private readonly Resources.Errors.IErrorHtmlFragmentFactory m_ErrorHtmlFragmentFactory;

        public NullResourceHtmlPrinter(NullResource resource, Resources.Errors.IErrorHtmlFragmentFactory errorHtmlFragmentFactory)
        {
            m_Resource = resource;
            m_ErrorHtmlFragmentFactory = errorHtmlFragmentFactory;
        }

        #region Implementation of IPrinter

        public IPrintableHtmlDocument Print(Size<Pixels> pageSize)
        {
            var html = m_ErrorHtmlFragmentFactory.Create(m_Resource.Description.Value);
            return new PrintableHtmlDocument(html);
        }

        #endregion
    }
}
