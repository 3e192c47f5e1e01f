/*
 * Adds the Azure SQL database type and an elastic pool name to the warehouse connection details.
 */
using System;

namespace GarmeFen.Core.Settings
{
    public class ProvisionedAzureSqlWarehouseConnectionInfo : ProvisionedWarehouseConnectionInfo
    {
        public AzureSqlWarehouseDatabaseType AzureSqlWarehouseDatabaseType { get; set; }

        public String ElasticPoolName { get; set; }
    }
}
