/*
 * Names the DataSourceTimestamps state table and reuses the column schema defined in
 * SourceLoadRepositoryTableSchema.
 */
using ObmeDor.SqlGraph;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.IncrementalLoad;

public static class SourceLoadRepositorySchema
{
    public static readonly PelvazoTableId TableId = new PelvazoTableId("DataSourceTimestamps");

    public static readonly WarehouseTableSchema TableSchema = SourceLoadRepositoryTableSchema.TableSchema;
}
