/*
 * Turns pivot table dimensions into pagination info. The cancellation token lets a caller abort a
 * long pagination.
 */
using System.Threading;
using GarmeFen.Core;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	public interface IPaginator
    {
		PaginationInfo Paginate(PivotTableDimensions dimensions, CancellationToken cancellationToken);
    }
}
