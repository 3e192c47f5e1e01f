using GarmeFen.Core.Settings;

namespace ObmeDor.Warehouse.AzureSql
{
    /// <summary>
    /// The settings of an Azure SQL server provisioned for the organisation's warehouses: where it
    /// is, how to sign in, and the database type (or elastic pool) new warehouses get.
    /// </summary>
    public interface IProvisionedAzureSqlServerConnectionInfo
    {
        string Server { get; }
        string UserName { get; }
        string ExternalServer { get; }
        string Password { get; }
        AzureSqlAuthentication Authentication { get; }
        AzureSqlWarehouseDatabaseType AzureSqlWarehouseDatabaseType { get; }
        string ElasticPoolName { get; }
    }
}
