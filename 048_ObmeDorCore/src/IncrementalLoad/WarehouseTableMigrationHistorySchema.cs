/*
 * Defines the migration history table. It uses the standard Schema and Table key columns, followed
 * by two string columns of length 4000.
 */
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
	public static class WarehouseTableMigrationHistorySchema
	{
		internal const string LastFullLoadTime = "LastFullLoadTime";
		internal const string LastMigrationTime = "LastMigrationTime";

		/// <summary>
		/// Because this is an expression-bodied property, it builds a new schema on every access,
		/// whereas TableId is created only once.
		/// </summary>
		public static WarehouseTableSchema TableSchema =>
			TableStateRepositorySchema.GenerateTableSchema(
				new[]
				{
					new PropertyColumn(LastFullLoadTime, 4000),
					new PropertyColumn(LastMigrationTime, 4000),
				});

		public static readonly PelvazoTableId TableId = new PelvazoTableId("WarehouseTableMigrationHistory");
	}
}
