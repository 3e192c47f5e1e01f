namespace ObmeDor.Warehouse.MsSqlServer;

/// <summary>
/// Usage sample:
/// SqlParameter("@schema", MsSqlServerSchemas.SnapshotsSchema);
/// The usage of the form shown above maintains the flexibility to use multiple names for the same schema inside the same
/// database. Whatever name for the schema that would otherwise have been used for the parameter then is just assigned to
/// one of the constants in this class.
/// </summary>
public static class MsSqlServerSchemas
{
    /// <summary>
    /// FunctionSchema and StagingSchema are both "Staging", so functions and staging objects share
    /// one schema.
    /// </summary>
    public const string FunctionSchema = "Staging";
    public const string StagingSchema = "Staging";
    public const string WarehouseSchema = "Warehouse";
    public const string SupportingSchema = "Supporting";
    public const string PreviewSchema = "Preview";
    /// <summary>
    /// The upgraders hardcode [Pelvazo] in their SQL, so changing this value does not change them.
    /// </summary>
    public const string PelvazoSchema = "Pelvazo";
    public const string HistorySchema = "History";
    public const string SnapshotsSchema = "Snapshots";
    public const string RestResultSchema = "Rest";
    public const string ForecastsSchema = "Forecasts";
}
