/*
 * Names the WarehouseTimestamps table and reuses the column schema defined in its companion
 * table-schema class.
 */
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
	public static class WarehouseIncrementalLoadTimestampRepositorySchema
	{
		public static readonly PelvazoTableId TableId = new PelvazoTableId("WarehouseTimestamps");

		public static readonly WarehouseTableSchema TableSchema = WarehouseIncrementalLoadTimestampRepositoryTableSchema.TableSchema;
	}
}
