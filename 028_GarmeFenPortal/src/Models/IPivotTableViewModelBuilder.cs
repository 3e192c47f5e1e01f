/*
 * Fetch returns a PivotTableViewModel in one call.
 */
namespace GarmeFen.Portal.Models;

public interface IPivotTableViewModelBuilder
{
    PivotTableViewModel Fetch();
}
