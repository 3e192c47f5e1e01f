/*
 * Wraps a page info and replaces only its page number info, passing page size, orientation and
 * margins straight through. The constructor rejects null for either argument, so PageNumberInfo
 * never returns null.
 */
using System;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class NumberingPageInfo : IPrintPageInfo
    {
        private readonly IPrintPageInfo _pageInfo;
        private readonly IPrintPageNumberInfo _pageNumberInfo;

        public NumberingPageInfo(IPrintPageInfo pageInfo, IPrintPageNumberInfo pageNumberInfo)
        {
            if (pageInfo == null)
                throw new ArgumentNullException("pageInfo");

            if (pageNumberInfo == null)
                throw new ArgumentNullException("pageNumberInfo");

            _pageInfo = pageInfo;
            _pageNumberInfo = pageNumberInfo;
        }

        public PrintPageSize PageSize
        {
            get { return _pageInfo.PageSize; }
        }

        public PrintPageOrientation Orientation
        {
            get { return _pageInfo.Orientation; }
        }

        public PrintMargins Margins
        {
            get { return _pageInfo.Margins; }
        }

        /// <summary>
        /// The replacement numbering. ReportPackItemWithHeaderFooterPrinter uses it to give each
        /// section its own page-numbering settings.
        /// </summary>
        public IPrintPageNumberInfo PageNumberInfo
        {
            get { return _pageNumberInfo; }
        }
    }
}
