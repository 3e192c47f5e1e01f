using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.IncrementalLoad
{
    /// <summary>
    /// The warehouse's own incremental-load columns: the modified time (Pelvazo_Timestamp, moves on every update) and the
    /// created time (Pelvazo_CreatedTime, set once), added to every materialized pipeline table, and the process timestamp
    /// table's name. Written from its callers (the initial AddTimestamp transform, the system column judge, the query
    /// builders that pass the timestamps on, the incremental load materializers that name the columns).
    /// </summary>
    public static class WarehouseIncrementalLoadSchema
    {
        public const string WarehouseModifiedTimeColumnName = "Pelvazo_Timestamp";
        public const string WarehouseCreatedTimeColumnName = "Pelvazo_CreatedTime";
        public const string ProcessTimestampTableName = "ProcessTimestamp";

        /// <summary>
        /// The ids are the database names, the id a column read back by name from the warehouse gets.
        /// </summary>
        public static readonly ColumnId WarehouseModifiedTimeColumnId = new ColumnId(WarehouseModifiedTimeColumnName);
        public static readonly ColumnId WarehouseCreatedTimeColumnId = new ColumnId(WarehouseCreatedTimeColumnName);

        /// <summary>
        /// The timestamps are written in UTC.
        /// </summary>
        public static readonly DataType WarehouseTimestampColumnDataType = DateTimeDataType.Utc;

        public static IColumn CreateWarehouseModifiedTimeColumn() =>
            new Column(WarehouseModifiedTimeColumnId, new DisplayName(WarehouseModifiedTimeColumnName), WarehouseTimestampColumnDataType);

        public static IColumn CreateWarehouseCreatedTimeColumn() =>
            new Column(WarehouseCreatedTimeColumnId, new DisplayName(WarehouseCreatedTimeColumnName), WarehouseTimestampColumnDataType);

        public static bool IsWarehouseModifiedTimeColumn(this IColumn column) => column.Id == WarehouseModifiedTimeColumnId;

        public static bool IsWarehouseCreatedTimeColumn(this IColumn column) => column.Id == WarehouseCreatedTimeColumnId;

        public static bool IsWarehouseModifiedTimeColumn(this WarehouseTableColumn column) => column.Name == WarehouseModifiedTimeColumnName;

        public static bool IsWarehouseCreatedTimeColumn(this WarehouseTableColumn column) => column.Name == WarehouseCreatedTimeColumnName;

        /// <summary>
        /// The schema's warehouse modified/created time column, null when it has none (or there is no schema).
        /// </summary>
        public static IColumn? GetWarehouseModifiedTimeColumn(this DomainModel.Pipelines.Results.IPipelineTableSchema? schema) => schema?[WarehouseModifiedTimeColumnId];

        public static IColumn? GetWarehouseCreatedTimeColumn(this DomainModel.Pipelines.Results.IPipelineTableSchema? schema) => schema?[WarehouseCreatedTimeColumnId];
    }
}
