/*
 * Defines the warehouse table layout for incremental-load timestamp state: modified and created
 * time columns with length 4000, plus pipeline-settings and full-load-reason columns, all passed
 * to the shared table-state schema generator.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.IncrementalLoad;

public static class WarehouseIncrementalLoadTimestampRepositoryTableSchema
{
    internal const string ModifiedTimeColumn = "ModifiedTime";
    internal const string CreatedTimeColumn = "CreatedTime";
    internal const string PipelineSettingsColumn = "PipelineSettings";
    internal const string FullLoadReasonColumn = "FullLoadReason";

    public static readonly WarehouseTableSchema TableSchema = TableStateRepositorySchema.GenerateTableSchema(new List<PropertyColumn>
    {
        new(ModifiedTimeColumn, 4000),
        new(CreatedTimeColumn, 4000),
        new(PipelineSettingsColumn),
        new(FullLoadReasonColumn)
    });
}
