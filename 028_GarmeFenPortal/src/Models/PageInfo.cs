/*
 * An immutable record of the current page and the vertical and horizontal page counts, set once by
 * the constructor and read through private-set properties.
 */
namespace GarmeFen.Portal.Models
{
    public class PageInfo
    {
        /// <summary>
        /// The parameter order is current page first, then vertical, then horizontal, which differs
        /// from the order of the properties below.
        /// </summary>
        public PageInfo(int currentPage, int verticalPages, int horizontalPages)
        {
            VerticalPages = verticalPages;
            HorizontalPages = horizontalPages;
            CurrentPage = currentPage;
        }

        public int VerticalPages { get; private set; }
        public int HorizontalPages { get; private set; }
        public int CurrentPage { get; private set; }
    }
}
