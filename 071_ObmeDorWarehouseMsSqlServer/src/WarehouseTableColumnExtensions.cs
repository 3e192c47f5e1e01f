using ObmeDor.Core.Relational;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// The source timestamp column (Pelvazo_SourceTimestamp) a table loaded by source timestamps carries; the
    /// executor's merges copy it over instead of comparing it.
    /// </summary>
    internal static class WarehouseTableColumnExtensions
    {
        public const string SourceTimestampColumnName = "Pelvazo_SourceTimestamp";

        public static bool IsSourceTimestampColumn(this WarehouseTableColumn column) => column.Name == SourceTimestampColumnName;
    }
}
