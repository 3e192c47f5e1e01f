/*
 * Fits a print design to the page and returns a pagination result; the token allows cancellation.
 */
using System.Threading;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	public interface IPrintDesignPageFitter
    {
		PaginationResult FitPrintDesignToPage(CancellationToken cancellationToken);
    }
}
