namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Why a data source's table was not loaded; a null reason from the skip provider means the load
/// goes ahead.
/// </summary>
public enum DataSourceMigrationSkipReason
{
    /// <summary>
    /// The table is already in the warehouse, so there is nothing to load.
    /// </summary>
    AlreadyMaterialized,
    DataSourceDisabled,
    DataSourceNotSelected,
    DataSourceOffline,
    DataSourceTableUnavailable,
    DataSourceNotLicensed,
    /// <summary>
    /// The load is refused because warehouse storage is over its limit, not because of the source.
    /// </summary>
    WarehouseStorageLimitExceeded,
    // Read by MaterializeFromDataSourceLoaderSourceJob (skips that count as errors); nothing sets them yet.
    NumberOfBuilds,
    WaitTimeOut,
}
