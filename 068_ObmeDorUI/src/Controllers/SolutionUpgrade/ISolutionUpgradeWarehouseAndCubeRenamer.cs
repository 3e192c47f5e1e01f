/*
 * Declares a void rename operation that takes the new name, the warehouse server state and an
 * OrganizationId.
 */
using GarmeFen.Core.Security;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

public interface ISolutionUpgradeWarehouseAndCubeRenamer
{
    void RenameDataWarehouseAndCube(string newName, IWarehouseServerState warehouseServer, OrganizationId organizationId);
}
