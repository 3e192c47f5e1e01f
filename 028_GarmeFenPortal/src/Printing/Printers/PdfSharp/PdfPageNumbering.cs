using PdfSharp.Drawing;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Printers.PdfSharp
{
    /// <summary>
    /// Class for storing high-level options for how to add page numbering to a pdf page
    /// </summary>
    public class PdfPageNumbering
    {
        private IPrintPageInfo m_PrintPageInfo;

        /// <summary>
        /// Default font
        /// </summary>
        public static readonly XFont PdfFont = new XFont(DefaultFontName, PrintPageNumberInfo.DefaultFontSize.Value, XFontStyleEx.Regular);
        private const string DefaultFontName = "Tahoma";

        /// <summary>
        /// Create a new instance of PdfPageNumbering
        /// </summary>
        /// <param name="page">Print page settings</param>
        public PdfPageNumbering(IPrintPageInfo page)
        {
            m_PrintPageInfo = page;
        }

        private PrintMargins Margins { get { return m_PrintPageInfo.GetFullMargins(); } }

        /// <summary>
        /// Area for the page number area to be written within.
        /// </summary>
        public XRect Area
        {
            get
            {
                // The area spans the width between the left and right margins, with its top edge
                // placed at the bottom margin.
                return new XRect(
                    X.Value,
                    Y.Value,
                    PageSize.Width.Value - Margins.Width.Value,
                    m_PrintPageInfo.PageNumberInfo.Height.Value);
            }
        }

        private Points X { get { return (Points)(float)Margins.Left; } }
        /// <summary>
        /// Y is measured from the top, so page height minus bottom margin puts the box at the start
        /// of the bottom margin; for example 842 - 36 = 806 points.
        /// </summary>
        private Points Y { get { return PageSize.Height - (Points)(float)Margins.Bottom; } }

        private Size<Points> PageSize { get { return m_PrintPageInfo.PageSize.AsPoints(m_PrintPageInfo.Orientation); } }

        /// <summary>
        /// Format to apply at the time that the page number string is written to the PDF
        /// </summary>
        public XStringFormat PdfFormat
        {
            get
            {
                return new XStringFormat()
                {
                    Alignment = PdfAlignment,
                    LineAlignment = XLineAlignment.Center
                };
            }
        }

        private XStringAlignment PdfAlignment
        {
            get
            {
                switch (m_PrintPageInfo.PageNumberInfo.Alignment)
                {
                    case PageNumbering.Left:    return XStringAlignment.Near;
                    case PageNumbering.Centre:  return XStringAlignment.Center;
                    case PageNumbering.Right:   return XStringAlignment.Far;
                    // Unknown alignment values fall back to left-aligned.
                    default:                    return XStringAlignment.Near;
                }
            }
        }
    }
}
