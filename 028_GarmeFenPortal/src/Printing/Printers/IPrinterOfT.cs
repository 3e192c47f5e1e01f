/*
 * Produces a PDF document from a typed value and the given page info.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Printers
{
	public interface IPrinter<T>
	{
		IPdfDocument Print(T value, IPrintPageInfo info);
	}
}
