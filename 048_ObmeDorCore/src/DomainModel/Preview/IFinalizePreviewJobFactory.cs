/*
 * Declares creating a finalize preview job for one pipeline from a warehouse operation context, a
 * preview context, a stale-preview lookup, a timestamp source and a reporting-optimization
 * provider, along with a processed-data flag and a cancellation token.
 */
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IFinalizePreviewJobFactory
    {
        IFinalizePreviewJob CreateFinalizePreviewJob(
            IPipeline pipeline,
            IWarehouseOperationContext warehouseOperationContext,
            IPreviewContext previewContext,
            IWarehousePreviewStateLookup warehousePreviewStateLookup,
            IHasPreviewTimeStamp timestamp,
            IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider,
            bool useProcessedDataIfAvailable,
            CancellationToken cancellationToken);
    }
}
