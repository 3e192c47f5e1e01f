/*
 * Asynchronously upgrades warehouses for a given Organization; callers await the Task.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.ModelServers
{
    public interface IOrganizationWarehousesUpgrader
    {
        Task Upgrade(Organization organization);
    }
}
