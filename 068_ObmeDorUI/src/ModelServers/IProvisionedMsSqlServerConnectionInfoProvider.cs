/*
 * Returns provisioned SQL Server connection info, of the MsSqlServer warehouse types, for an
 * OrganizationId.
 */
using GarmeFen.Core.Security;
using ObmeDor.Warehouse.MsSqlServer;

namespace ObmeDor.UI.ModelServers
{
    public interface IProvisionedMsSqlServerConnectionInfoProvider
    {
        MsSqlServerProvisionedServerConnectionInfo GetConnectionInfo(OrganizationId organizationId);
    }
}
