/*
 * Draws a string onto a PdfSharp page inside the given rectangle, using the given font and string
 * format.
 */
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace GarmeFen.Portal.Printing.Printers.PdfSharp
{
	public interface IPdfGraphicsWriter
	{
		void Draw(PdfPage page, string value, XFont font, XRect area, XStringFormat stringFormat);
	}
}
