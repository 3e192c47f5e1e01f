/*
 * Updates a warehouse table's entry in an IWarehouseIncrementalLoadTimestampRepository from a
 * pipeline setting summary, a timestamp type and a timestamp. The factory takes the pipeline and
 * its schema up front, so they are not passed to each update.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IWarehouseIncrementalLoadTimestampRepositoryUpdater
    {
        void UpdateRepository(ITableId warehouseTable, IWarehouseIncrementalLoadTimestampRepository repository, PipelineSettingSummary pipelineSettingSummary, IncrementalLoadTimestampType incrementalLoadTimestampType, WarehouseTimeStamp timestamp);
    }

    public interface IWarehouseIncrementalLoadTimestampRepositoryUpdaterFactory
    {
        IWarehouseIncrementalLoadTimestampRepositoryUpdater CreateIncrementalLoadTimestampRepositoryUpdater(IPipeline pipeline,
            WarehouseTableSchema schema);
    }
}
