/*
 * Prints a report pack header or footer section. One HTML page is built for the section at the
 * printable area size. That same HTML is then both measured for its heights and converted to PDF
 * with the page info, and the two results are returned together as a PrintedSection.
 */
using System;
using GarmeFen.Portal.Printing.Phantom.Measurer;
using GarmeFen.Resources.Printing;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class HeaderFooterPrinter
    {
        private readonly IHtmlToPdfConverter _converter;
        private readonly IHeaderFooterPrintPageFactory _headerFooterPrintPageFactory;
        private readonly IHeaderFooterHtmlMeasurer _measurer;

        /// <summary>
        /// All three collaborators are checked up front, so a null one fails at construction rather
        /// than on the first Print.
        /// </summary>
        public HeaderFooterPrinter(IHeaderFooterHtmlMeasurer measurer, IHeaderFooterPrintPageFactory headerFooterPrintPageFactory, IHtmlToPdfConverter converter)
        {
            if (measurer == null) throw new ArgumentNullException("measurer");
            if (headerFooterPrintPageFactory == null) throw new ArgumentNullException("headerFooterPrintPageFactory");
            if (converter == null) throw new ArgumentNullException("converter");

            _measurer = measurer;
            _headerFooterPrintPageFactory = headerFooterPrintPageFactory;
            _converter = converter;
        }

        public PrintedSection Print(IFilteredSection section, Resource context, IPrintPageInfo pageInfo)
        {
            var output = _headerFooterPrintPageFactory.Create(section, context, pageInfo.GetPrintableAreaSize());

            var measurement = CalculateHeights(output);

            return new PrintedSection(_converter.Print(output, pageInfo), measurement);
        }

        private SectionMeasurements CalculateHeights(string html)
        {
            return _measurer.MeasureHeaderFooter(html);
        }
    }
}
