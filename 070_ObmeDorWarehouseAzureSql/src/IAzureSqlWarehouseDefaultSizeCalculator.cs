using GarmeFen.Core;

namespace ObmeDor.Warehouse.AzureSql
{
    /// <summary>
    /// The maximum size a new Azure SQL warehouse database is created with (the executor's creation script and
    /// CreateDatabase ask for it), told whether the database's limit may be raised automatically while loads run.
    /// </summary>
    public interface IAzureSqlWarehouseDefaultSizeCalculator
    {
        SizeInGigabytes DefaultSize(bool canAutoIncreaseMaxSize);
    }
}
