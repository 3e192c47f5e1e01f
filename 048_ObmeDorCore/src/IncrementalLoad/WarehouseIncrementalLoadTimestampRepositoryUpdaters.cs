/*
 * Two ways of recording the incremental load timestamp of a warehouse table through the shared
 * updater interface: one clears the stored value after a full load, and the other stores the given
 * timestamp. Both take the same arguments, though the full-load variant uses only the table and
 * the repository.
 */
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;
using Pelvazo.Primitives;

namespace ObmeDor.Core.IncrementalLoad;

public class FullLoadTimestampRepositoryUpdater : IWarehouseIncrementalLoadTimestampRepositoryUpdater
{
    public void UpdateRepository(ITableId warehouseTable, IWarehouseIncrementalLoadTimestampRepository repository, PipelineSettingSummary pipelineSettingSummary,
        IncrementalLoadTimestampType incrementalLoadTimestampType, WarehouseTimeStamp timestamp)
    {
        // A full load keeps no timestamp for the table; the summary, timestamp type and timestamp
        // arguments are ignored.
        repository.ClearTimestamp(warehouseTable);
    }
}

public class TimestampIncrementalLoadTimestampRepositoryUpdater : IWarehouseIncrementalLoadTimestampRepositoryUpdater
{
    public void UpdateRepository(ITableId warehouseTable, IWarehouseIncrementalLoadTimestampRepository repository, PipelineSettingSummary pipelineSettingSummary,
        IncrementalLoadTimestampType incrementalLoadTimestampType, WarehouseTimeStamp timestamp)
    {
        // Stores the timestamp together with the pipeline setting summary under the given
        // timestamp type.
        repository.SetTimestamp(warehouseTable, incrementalLoadTimestampType, new WarehouseTimestampEntry(timestamp, pipelineSettingSummary));
    }
}
