/*
 * Builds a configured warehouse server from server state for an organization. CreateWithLogin also
 * takes explicitly supplied SQL user credentials.
 */
using GarmeFen.Core.Security;

namespace ObmeDor.UI.ModelServers
{
    public interface IConfiguredWarehouseServerFactory
    {
        IConfiguredWarehouseServer Create(IWarehouseServerState warehouseServer, OrganizationId organizationId);
        
        IConfiguredWarehouseServer CreateWithLogin(IWarehouseServerState warehouseServer, OrganizationId organizationId, ISqlUserCredentials credentials);
    }
}
