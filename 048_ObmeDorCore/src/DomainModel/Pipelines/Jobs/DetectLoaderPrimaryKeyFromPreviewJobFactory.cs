/*
 * Wires preview-based key detection into one combined job made of a preview loader job and a key
 * detection job. Create builds a preview processing context at the regular source preview size on
 * the warehouse command executor. It creates the preview loader job, which uses processed data
 * when the model's profile options allow it. That job is passed to the detection job as its table
 * id provider, so detection reads the table the preview produces.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

internal class DetectLoaderPrimaryKeyFromPreviewJobFactory(
    IPreviewLoaderJobFactory previewLoaderJobFactory,
    IPrimaryKeyDetector keyDetector,
    IWarehouseCapabilitiesProvider warehouseCapabilitiesProvider,
    IProcessingContextFactory processingContextFactory,
    IChangeColumnStepCascader changeColumnStepCascader) : IDetectLoaderPrimaryKeyFromPreviewJobFactory
{
    public IDetectLoaderPrimaryKeyFromPreviewJob Create(IReadOnlyModel model, IPipeline<IFromDataSourceTableLoader> pipeline,
        ICopyLoaderKeysToPipelineKeysUpdater pipelineKeysUpdater, IWarehouseOperationContext warehouseOperationContext, KeyDetectionOptions options)
    {
        var context = processingContextFactory.CreateContextForPreview(pipeline, warehouseOperationContext.CommandExecutor, SourcePreviewSize.Regular);

        var previewLoaderJob = previewLoaderJobFactory.CreateJob(pipeline,
            context, warehouseOperationContext, model.ProfileOptions.UseProcessedDataIfAvailable);

        // The preview loader job fills the IPreviewTableIdProvider parameter, which ties the
        // detection job's table id to this preview.
        var detectKeyJob = new DetectLoaderPrimaryKeyFromDataJob(pipeline, keyDetector, pipelineKeysUpdater, warehouseCapabilitiesProvider, warehouseOperationContext, options, previewLoaderJob, changeColumnStepCascader);

        return new DetectLoaderPrimaryKeyFromPreviewJob(previewLoaderJob, detectKeyJob);
    }
}
