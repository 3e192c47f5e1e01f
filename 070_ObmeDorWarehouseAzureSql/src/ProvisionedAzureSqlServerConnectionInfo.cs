/*
 * Mutable settings bag for a provisioned Azure SQL server: host, credentials and authentication,
 * plus an external server name, warehouse database type and elastic pool name.
 */
using GarmeFen.Core.Settings;

namespace ObmeDor.Warehouse.AzureSql
{
    public class ProvisionedAzureSqlServerConnectionInfo : IProvisionedAzureSqlServerConnectionInfo
    {
        public string Server { get; set; }
        public string UserName { get; set; }
        public string ExternalServer { get; set; }
        public string Password { get; set; }
        public AzureSqlAuthentication Authentication { get; set; }
        public AzureSqlWarehouseDatabaseType AzureSqlWarehouseDatabaseType { get; set; }
        public string ElasticPoolName { get; set; }
    }
}
