/*
 * Updates the pagination of a print design and returns it; unlike ICancellablePaginationUpdater,
 * it takes no cancellation token.
 */
namespace GarmeFen.Resources.CellSets
{
    public interface IPaginationUpdater
    {
        CellSetPrintDesign UpdatePagination(CellSetPrintDesign printDesign);
    }
}
