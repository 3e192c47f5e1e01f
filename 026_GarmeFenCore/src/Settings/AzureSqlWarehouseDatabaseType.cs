namespace GarmeFen.Core.Settings
{
    /// <summary>
    /// The kind of Azure SQL database a provisioned warehouse is created as (service tier, or a database in an elastic pool).
    /// </summary>
    public enum AzureSqlWarehouseDatabaseType
    {
        Standard,
        StandardS1,
        GeneralPurpose2,
        GeneralPurpose4,
        ElasticPool,
        WarehouseDatabase,
    }
}
