/*
 * Pairs a finished PDF stream with a description of each of its pages. Each page reports the size,
 * orientation and numbering of the page as it was printed, but takes its margins from one shared
 * page info. The constructor rejects null for every argument. The stream is returned as given, and
 * Pages builds a new combined list each time it is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class HeaderFooterPdfDocument : IPdfDocument
    {
        private readonly Stream _document;
        private readonly IReadOnlyList<IPrintPageInfo> _pages;
        private readonly IPrintPageInfo _pageWithoutHeaders;

        public HeaderFooterPdfDocument(Stream document, IReadOnlyList<IPrintPageInfo> pages, IPrintPageInfo pageWithoutHeaders)
        {
            if (document == null)
                throw new ArgumentNullException("document");

            if (pages == null)
                throw new ArgumentNullException("pages");

            if (pageWithoutHeaders == null)
                throw new ArgumentNullException("pageWithoutHeaders");

            _document = document;
            _pages = pages;
            _pageWithoutHeaders = pageWithoutHeaders;
        }

        public Stream Document
        {
            get { return _document; }
        }

        public IReadOnlyList<IPrintPageInfo> Pages
        {
            get
            {
                // Every content page is paired with the same page info, so all pages report
                // identical margins whatever their own margins were.
                return _pages
                    .Select(p => new CombinedHeaderFooterPageInfo(_pageWithoutHeaders, p))
                    .ToList();
            }
        }

        /// <summary>
        /// Combines two page infos: the margins come from the first and every other value comes
        /// from the second.
        /// </summary>
        private class CombinedHeaderFooterPageInfo : IPrintPageInfo
        {
            private IPrintPageInfo _pageWithoutHeaders;
            private IPrintPageInfo _pageWithHeaders;

            public CombinedHeaderFooterPageInfo(IPrintPageInfo pageWithoutHeaders, IPrintPageInfo pageWithHeaders)
            {
                _pageWithoutHeaders = pageWithoutHeaders;
                _pageWithHeaders = pageWithHeaders;
            }

            public PrintPageSize PageSize
            {
                get { return _pageWithHeaders.PageSize; }
            }

            public PrintPageOrientation Orientation
            {
                get { return _pageWithHeaders.Orientation; }
            }

            /// <summary>
            /// This is the only value taken from the page info without headers. Every other value
            /// comes from the printed page.
            /// </summary>
            public PrintMargins Margins
            {
                get { return _pageWithoutHeaders.Margins; }
            }

            public IPrintPageNumberInfo PageNumberInfo
            {
                get { return _pageWithHeaders.PageNumberInfo; }
            }
        }
    }
}
