/*
 * Wraps another page info so that content printed with it leaves room for a measured header and
 * footer. Size, orientation and numbering pass straight through. The margins grow by the header
 * height on one side and the footer height on another.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
    public class HeaderFooterPageInfo : IPrintPageInfo
    {
        private IPrintPageInfo _pageInfo;
        private IMeasuredHeaderFooter _headerFooter;

        public HeaderFooterPageInfo(IPrintPageInfo pageInfo, IMeasuredHeaderFooter headerFooter)
        {
            _pageInfo = pageInfo;
            _headerFooter = headerFooter;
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
            get
            {
                // Both heights are converted to points before they are added. The two zero
                // arguments leave the remaining two margins unchanged.
                return _pageInfo.Margins
                    .Add(HeaderHeight, (Points)0f, FooterHeight, (Points)0f);
            }
        }

        public IPrintPageNumberInfo PageNumberInfo
        {
            get { return _pageInfo.PageNumberInfo; }
        }

        private Points FooterHeight
        {
            get { return _headerFooter.FooterHeight.ToPoints(); }
        }

        private Points HeaderHeight
        {
            get { return _headerFooter.HeaderHeight.ToPoints(); }
        }
    }
}
