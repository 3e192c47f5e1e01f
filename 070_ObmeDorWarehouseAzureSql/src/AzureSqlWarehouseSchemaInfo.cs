using ObmeDor.Warehouse.MsSqlServer;

namespace ObmeDor.Warehouse.AzureSql
{
    /// <summary>
    /// The warehouse schemas and table names on Azure SQL: those of SQL Server, with the Azure SQL capabilities.
    /// </summary>
    public class AzureSqlWarehouseSchemaInfo : MsSqlServerWarehouseSchemaInfo
    {
        public AzureSqlWarehouseSchemaInfo() : base(new AzureSqlWarehouseCapabilities())
        {
        }

        public new static AzureSqlWarehouseSchemaInfo Default { get; } = new AzureSqlWarehouseSchemaInfo();
    }
}
