using System.Threading;
using Autofac.AttributeExtensions;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    /// <summary>
    /// Invalidates the stored timestamp, with the reason, when this run is a full load or when the
    /// pipeline settings that produced the timestamp are no longer the current ones. A missing or
    /// already invalid timestamp is left as it is: it forces a full load by itself.
    /// </summary>
    [SingleInstance(As = new[] {typeof(IWarehouseIncrementalLoadTimestampClearer)})]
    public class WarehouseIncrementalLoadTimestampClearer : IWarehouseIncrementalLoadTimestampClearer
    {
        public void ClearTimestampToForceFullLoadIfRequired(IPipeline pipeline,
            ITableId warehouseTableId,
            ProcessIncrementalLoadType incrementalLoadType,
            PipelineSettingSummary currentPipelineSettingSummary,
            IWarehouseCommandExecutor warehouseCommandExecutor,
            IWarehouseIncrementalLoadTimestampRepository incrementalLoadTimestampRepository,
            CancellationToken cancellationToken)
        {
            if (incrementalLoadType == ProcessIncrementalLoadType.FullLoad)
            {
                incrementalLoadTimestampRepository.InvalidateTimestamp(warehouseTableId, new FullLoadReason(FullLoadReasonCode.IncrementalDisabledThisRun));
                return;
            }

            if (incrementalLoadTimestampRepository.GetPipelineSettingSummaryStatus(warehouseTableId, currentPipelineSettingSummary, cancellationToken) == SummaryStatus.SummaryIsStale)
            {
                incrementalLoadTimestampRepository.InvalidateTimestamp(warehouseTableId, new FullLoadReason(FullLoadReasonCode.WarehouseHashIsStale));
            }
        }
    }
}
