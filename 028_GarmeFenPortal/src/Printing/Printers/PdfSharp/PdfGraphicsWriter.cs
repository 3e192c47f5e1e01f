using Autofac.AttributeExtensions;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace GarmeFen.Portal.Printing.Printers.PdfSharp
{
    /// <summary>
    /// A class to directly write text over PDF graphics
    /// </summary>
    [SingleInstance(As = new[]{typeof(IPdfGraphicsWriter)})]
    public class PdfGraphicsWriter : IPdfGraphicsWriter
    {
        #region Implementation of IPdfGraphicsWriter

        /// <summary>
        /// Draw a string of text directly on the page
        /// </summary>
        /// <param name="page">Page to write on top of</param>
        /// <param name="value">String of text to be written</param>
        /// <param name="font">Font to write the text with</param>
        /// <param name="area">Area to write the string within</param>
        /// <param name="stringFormat">Formatting options for the string</param>
        public void Draw(PdfPage page, string value, XFont font, XRect area, XStringFormat stringFormat)
        {
            // Disposing the graphics commits the drawing to the page.
            using (var graphics = XGraphics.FromPdfPage(page))
            {
                graphics.DrawString(value, font, XBrushes.Black, area, stringFormat);
            }
        }

        #endregion
    }
}
