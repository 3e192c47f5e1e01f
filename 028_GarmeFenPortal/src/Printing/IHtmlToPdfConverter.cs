/*
 * Prints HTML with page info into a PDF document.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing
{
	public interface IHtmlToPdfConverter
	{
		IPdfDocument Print(string html, IPrintPageInfo info);
	}
}
