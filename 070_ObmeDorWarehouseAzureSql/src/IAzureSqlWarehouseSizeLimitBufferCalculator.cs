using GarmeFen.Core;

namespace ObmeDor.Warehouse.AzureSql
{
    /// <summary>
    /// The total warehouse size, across all models, at which an Azure SQL warehouse stops growing: the storage
    /// limit enforcer compares a processing model's projected total with it before the warehouse's size limit is
    /// raised (written from its caller; no declaration was in the tree).
    /// </summary>
    public interface IAzureSqlWarehouseSizeLimitBufferCalculator
    {
        SizeInGigabytes LicensedDataLimitBuffer(SizeInGigabytes licensedDataLimit);
    }
}
