/*
 * Describes how a printed page takes part in page numbering: whether it is counted, where its
 * number is aligned and how much height the number takes. Two shared instances cover the common
 * cases. None keeps the page in the numbering but shows no number, while Excluded drops the page
 * from numbering altogether. Both report zero height.
 */
namespace GarmeFen.Resources.Printing
{
    public class PrintPageNumberInfo : IPrintPageNumberInfo
    {

        public static readonly IPrintPageNumberInfo None = new PrintPageNumberInfo(PageNumbering.None);
        public static readonly Points DefaultFontSize = 11f;
        public static readonly IPrintPageNumberInfo Excluded = new ExcludedFromPageNumberingInfo();

        private class ExcludedFromPageNumberingInfo : IPrintPageNumberInfo
        {
            public bool IncludeInPageNumbering => false;

            public bool HasAlignment => false;

            public PageNumbering Alignment => PageNumbering.None;

            public Points Height => 0f;
        }

        private PageNumbering _pageNumbering;

        public PrintPageNumberInfo(PageNumbering pageNumbering)
        {
            _pageNumbering = pageNumbering;
        }

        public bool IncludeInPageNumbering => true;

        public bool HasAlignment => Alignment != PageNumbering.None;

        public PageNumbering Alignment => _pageNumbering;

        /// <summary>
        /// Height is computed on each read, so an aligned page reports DefaultFontSize (11pt) and
        /// an unaligned one reports 0pt.
        /// </summary>
        public Points Height => HasAlignment ? DefaultFontSize : 0f;
    }
}
