/*
 * Maps an OrganizationId to the provisioned Azure SQL server connection info for that
 * organization.
 */
using GarmeFen.Core.Security;
using ObmeDor.Warehouse.AzureSql;

namespace ObmeDor.UI.ModelServers
{
    public interface IProvisionedAzureSqlConnectionInfoProvider
    {
        ProvisionedAzureSqlServerConnectionInfo GetConnectionInfo(OrganizationId organizationId);
    }
}
