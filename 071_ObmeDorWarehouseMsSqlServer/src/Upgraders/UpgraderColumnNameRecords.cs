namespace ObmeDor.Warehouse.MsSqlServer.Upgraders
{
    // Record shapes whose member names the old-version upgraders (V2016P0R04, V2016P0R05) take as the column names of
    // the repository tables they rebuild, through nameof (written from those callers; nothing implements them).

    /// <summary>Schema and table key columns of a per-table state row.</summary>
    public interface IFakeWarehouseTableStateRecord
    {
        string Schema { get; }
        string Table { get; }
    }

    /// <summary>Columns of a data source incremental-load timestamp row.</summary>
    public interface IFakeDataSourceIncrementalLoadTimestampRecord
    {
        string Timestamp { get; }
        string DataType { get; }
        string FullLoadReason { get; }
        string IncrementalSettingsHash { get; }
    }

    /// <summary>Columns of a warehouse incremental-load timestamp row.</summary>
    public interface IFakeWarehouseIncrementalLoadTimestampRecord
    {
        string ModifiedTime { get; }
        string CreatedTime { get; }
        string FullLoadReason { get; }
    }

    /// <summary>Columns of a preview table row.</summary>
    public interface IFakePreviewTableRecord
    {
        string LoaderSettings { get; }
    }
}
