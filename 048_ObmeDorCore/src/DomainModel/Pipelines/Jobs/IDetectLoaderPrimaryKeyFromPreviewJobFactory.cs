/*
 * Internal factory for the preview-based key detection job. It is limited to pipelines typed to an
 * IFromDataSourceTableLoader, and it takes the model, a key-copying updater, a warehouse context
 * and detection options.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using Loaders;
    using Relational.Profiling;
    using Updaters;

    internal interface IDetectLoaderPrimaryKeyFromPreviewJobFactory
    {
        IDetectLoaderPrimaryKeyFromPreviewJob Create(
            IReadOnlyModel model,
            IPipeline<IFromDataSourceTableLoader> pipeline,
            ICopyLoaderKeysToPipelineKeysUpdater pipelineKeysUpdater, 
            IWarehouseOperationContext warehouseOperationContext,
            KeyDetectionOptions options);
    }
}
