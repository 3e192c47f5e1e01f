/*
 * Declares building the job group for one pipeline's preview; its parameters match
 * IFinalizePreviewJobFactory.CreateFinalizePreviewJob in type and order, and the group it returns
 * exposes the pipeline, its finalize job and its jobs.
 */
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Preview
{
    internal interface IPreviewPipelineJobGroupFactory
    {
        IPreviewPipelineJobGroup Create(
            IPipeline pipeline,
            IWarehouseOperationContext warehouseOperationContext,
            IPreviewContext previewSize,
            IWarehousePreviewStateLookup warehousePreviewStateLookup,
            IHasPreviewTimeStamp timestamp,
            IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider,
            bool useProcessedDataIfAvailable,
            CancellationToken cancellationToken);
    }
}
