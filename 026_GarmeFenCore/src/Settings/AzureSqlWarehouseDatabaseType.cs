namespace GarmeFen.Core.Settings
{
    /// <summary>
    /// The kind of Azure SQL database a warehouse is created as (070's command executor turns each into the
    /// edition and service objective of CREATE DATABASE). Standard and WarehouseDatabase, which the bring-your-own
    /// Azure SQL server of the modeller (068) passes, name the standard S1 database.
    /// </summary>
    public enum AzureSqlWarehouseDatabaseType
    {
        StandardS1,
        GeneralPurpose2,
        GeneralPurpose4,
        ElasticPool,
        Standard = StandardS1,
        WarehouseDatabase = StandardS1
    }
}
