/*
 * Decides how much preview work a pipeline needs. It builds the finalize job first and then asks
 * that job whether steps are required.
 */
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Preview;

internal class PreviewPipelineJobGroupFactory : IPreviewPipelineJobGroupFactory
{
    private IStepPublisher               stepPublisher;
    private IPreviewLoaderJobFactory     previewLoaderJobFactory;
    private IFinalizePreviewJobFactory   finalizePreviewJobFactory;

    public                          PreviewPipelineJobGroupFactory(IStepPublisher stepPublisher, IPreviewLoaderJobFactory previewLoaderJobFactory, IFinalizePreviewJobFactory finalizePreviewJobFactory)
    {
        this.stepPublisher             = stepPublisher;
        this.previewLoaderJobFactory      = previewLoaderJobFactory;
        this.finalizePreviewJobFactory = finalizePreviewJobFactory;
    }

    public IPreviewPipelineJobGroup Create(IPipeline pipeline, IWarehouseOperationContext warehouseOperationContext, IPreviewContext previewContext, IWarehousePreviewStateLookup warehousePreviewStateLookup, IHasPreviewTimeStamp timestamp, IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider, bool useProcessedDataIfAvailable, CancellationToken cancellationToken)
    {
        // Every argument except stepPublisher goes to the finalize job. It is created first
        // because its NeedsSteps answer picks the group shape.
        var finalizePreviewJob = finalizePreviewJobFactory.CreateFinalizePreviewJob(pipeline, warehouseOperationContext, previewContext, warehousePreviewStateLookup, timestamp, optimizeForWarehouseReportingProvider, useProcessedDataIfAvailable, cancellationToken);
        
        // If steps are needed, a loader job and a steps job are also built over the same
        // previewContext and warehouseOperationContext, so all three jobs work on shared preview
        // state.
        if (finalizePreviewJob.NeedsSteps)
        {
            var previewLoaderJob = previewLoaderJobFactory.CreateJob(pipeline, previewContext, warehouseOperationContext, useProcessedDataIfAvailable);
            // Built directly, not through a factory, and uses the stepPublisher held by this
            // class.
            var previewStepsJob = new PreviewPipelineStepsJob(pipeline, stepPublisher, previewContext, warehouseOperationContext);
            return new WholePipelinePreviewPipelineJobGroup(pipeline, previewLoaderJob, previewStepsJob, finalizePreviewJob);
        }
        else
        {
            // No loader or steps job is created here, so no loader population or step publishing
            // is queued for this pipeline.
            return new FinalizeOnlyPreviewPipelineJobGroup(pipeline, finalizePreviewJob);
        }
    }
}
