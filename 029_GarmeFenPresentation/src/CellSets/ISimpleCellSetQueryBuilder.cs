/*
 * Builds an analysis query from a cell set query for an organization-scoped user profile.
 */
using GarmeFen.Core.Security;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.CellSets;

public interface ISimpleCellSetQueryBuilder
{
    Analysis BuildQuery(CellSetQuery request, IOrganizationScopedProfile userProfile);
}
