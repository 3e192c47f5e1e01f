/*
 * Turns a failed report pack item into a print unit that prints the exception's message as one
 * error document with default page settings. Resource items keep the resource's name, so the error
 * page can get a contents entry under that name. Section breaks, tables of contents and blank
 * pages get an unnamed entry. ReportPackItemErrorPrintUnit asks the printer factory for the error
 * printer only when Print is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Models;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.ReportPacks;
using Pelvazo.Exceptions;
using Pelvazo.Text;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class ReportPackItemErrorPrintUnitFactory : IReportPackItemErrorPrintUnitFactory
    {
        IPrinterFactory _printerFactory;

        public ReportPackItemErrorPrintUnitFactory(IPrinterFactory printerFactory)
        {
            _printerFactory = printerFactory;
        }

        public IReportPackPrintUnit Create(ReportPackItem item, LocalizedException exception)
        {
            // Match dispatches on the item kind; only the resource branch passes the item itself
            // on.
            return item.Match(
                resourceItem: resourceItem => ResourceReportPackItem(resourceItem, exception),
                sectionBreakItem: _ => SectionBreakReportPackItem(exception),
                tocItem: _ => TocReportPackItem(exception),
                blankPageItem: _ => BlankPageReportPackItem(exception));
        }

        IReportPackPrintUnit ResourceReportPackItem(ResourceReportPackItem item, LocalizedException exception)
        {
            return ResourceErrorUnit(item, exception);
        }

        IReportPackPrintUnit TocReportPackItem(LocalizedException exception)
        {
            return DefaultErrorUnit(exception);
        }

        IReportPackPrintUnit BlankPageReportPackItem(LocalizedException exception)
        {
            return DefaultErrorUnit(exception);
        }

        IReportPackPrintUnit SectionBreakReportPackItem(LocalizedException exception)
        {
            return DefaultErrorUnit(exception);
        }

        IReportPackPrintUnit ResourceErrorUnit(ResourceReportPackItem item, LocalizedException exception)
        {
            // Name?.Value gives null when the resource has no name, and PdfDocumentInfo then
            // stores an empty name.
            return new ReportPackItemErrorPrintUnit(
                PrintPageInfo.Default,
                PdfDocumentInfo(item.ResourceRef.Name?.Value),
                exception.Message,
                _printerFactory);
        }

        IReportPackPrintUnit DefaultErrorUnit(LocalizedException exception)
        {
            return new ReportPackItemErrorPrintUnit(
                PrintPageInfo.Default,
                PdfDocumentInfo(),
                exception.Message,
                _printerFactory);
        }

        /// <summary>
        /// The page count is fixed at 1 and the hierarchy path is empty. IncludeInToc follows
        /// IsNotEmpty on the raw name, while a null name is stored as an empty string. For example,
        /// "Sales" gives name "Sales" with IncludeInToc true.
        /// </summary>
        static PdfDocumentInfo PdfDocumentInfo(string documentName = default)
        {
            return new PdfDocumentInfo(documentName ?? string.Empty, documentName.IsNotEmpty(), Enumerable.Empty<string>(), pageCount: 1);
        }
    }

    public class ReportPackItemErrorPrintUnit : IReportPackPrintUnit
    {
        IPrintPageInfo _pageInfo;
        PdfDocumentInfo _documentInfo;
        string _errorMessage;
        IPrinterFactory _printerFactory;

        public ReportPackItemErrorPrintUnit(
            IPrintPageInfo pageInfo, PdfDocumentInfo documentInfo, string errorMessage, IPrinterFactory printerFactory)
        {
            _pageInfo = pageInfo;
            _documentInfo = documentInfo;
            _errorMessage = errorMessage;
            _printerFactory = printerFactory;
        }

        public System.Collections.Generic.IEnumerable<PdfDocumentInfo> DocumentsInfo
        {
            // Reports exactly one document, matching the single document Print yields.
            get { yield return _documentInfo; }
        }

        public IEnumerable<IPdfDocument> Print()
        {
            // This is an iterator, so each enumeration of Print creates the printer and prints
            // again.
            yield return _printerFactory.Create(new PrintErrorModel(_errorMessage)).Print(_pageInfo);
        }
    }
}
