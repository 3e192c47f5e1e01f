/*
 * Pagination update for a print design that takes a cancellation token, so long layout work can be
 * stopped; it returns the updated design.
 */
using System.Threading;

namespace GarmeFen.Resources.CellSets
{
    public interface ICancellablePaginationUpdater
    {
        CellSetPrintDesign UpdatePagination(CellSetPrintDesign printDesign, CancellationToken cancellationToken);
    }
}
