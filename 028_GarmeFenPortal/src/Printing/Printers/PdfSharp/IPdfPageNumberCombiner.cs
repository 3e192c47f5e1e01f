namespace GarmeFen.Portal.Printing.Printers.PdfSharp
{
	/// <summary>Component responsible for adding page numbers to an existing pdf</summary>
	public interface IPdfPageNumberCombiner
	{
		/// <summary>Adds page numbers to all pages in a PDF</summary>
		/// <returns>Pdf document with page numbers</returns>
		IPdfDocument AddPageNumbers(IPdfDocument pdfDocument);
	}
}
