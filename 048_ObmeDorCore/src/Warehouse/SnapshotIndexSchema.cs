using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.Warehouse
{
	/// <summary>
	/// The snapshot index table [Snapshots].[Index]: one row per OData table snapshot (its id, table,
	/// owning user, row count and when it was last read). The columns are the ones 071's
	/// V2019P8 upgrader creates and 068's TableSnapshotter reads and writes; the warehouse creates it
	/// with the other repository tables, and the space-used collector counts it with the Pelvazo schema.
	/// </summary>
	public static class SnapshotIndexSchema
	{
		public const string SnapshotIdColumn = "SnapshotId";
		public const string TableNameColumn = "TableName";
		public const string UserIdColumn = "UserId";
		public const string NumberOfRowsColumn = "NumberOfRows";
		public const string LastTouchedColumn = "LastTouched";

		public static readonly NamedTableId TableId = new NamedTableId("Snapshots", "Index");

		public static readonly WarehouseTableSchema TableSchema = new WarehouseTableSchema(new[]
		{
			new WarehouseTableColumn(SnapshotIdColumn, new SqlStringDataType(32), true),
			new WarehouseTableColumn(TableNameColumn, new SqlStringDataType(128)),
			new WarehouseTableColumn(UserIdColumn, SqlStringDataType.Default),
			new WarehouseTableColumn(NumberOfRowsColumn, new SqlIntegerDataType()),
			new WarehouseTableColumn(LastTouchedColumn, new SqlDateTimeDataType()),
		});
	}
}
