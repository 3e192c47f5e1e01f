using GarmeFen.Core;
using GarmeFen.Portal.Printing.Printers.PdfSharp;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Printers
{
	/// <summary>
	/// The single entry point for turning a resource into a paged PDF; the page info carries the
	/// page size and layout the output must fit.
	/// </summary>
	public interface IPrinter
	{
		/// <summary>The main method for generating a print version of a resource</summary>
		IPdfDocument Print(IPrintPageInfo info);
	}
}
