/*
 * Clears the incremental load timestamp of a warehouse table when required, which forces a full
 * load. The check uses the pipeline, the load type and the current pipeline setting summary; the
 * executor and the timestamp repository are passed in on each call.
 */
using System.Threading;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IWarehouseIncrementalLoadTimestampClearer
    {
        void ClearTimestampToForceFullLoadIfRequired(IPipeline pipeline,
            ITableId warehouseTableId,
            ProcessIncrementalLoadType incrementalLoadType,
            PipelineSettingSummary currentPipelineSettingSummary,
            IWarehouseCommandExecutor warehouseCommandExecutor,
            IWarehouseIncrementalLoadTimestampRepository incrementalLoadTimestampRepository,
            CancellationToken cancellationToken);
    }
}
