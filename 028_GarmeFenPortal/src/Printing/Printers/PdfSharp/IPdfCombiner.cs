using System.Collections.Generic;

namespace GarmeFen.Portal.Printing.Printers.PdfSharp
{
	/// <summary>Combines multiple PDFs into a single one</summary>
	public interface IPdfCombiner
	{
		/// <summary>Combines all provided PDF documents in a single stream</summary>
		/// <param name="inputResults">List of PDFs that need to be combined</param>
		/// <returns>The stream (and page info) of the combined PDFs</returns>
		IPdfDocument Combine(IReadOnlyList<IPdfDocument> inputResults);
	}
}
