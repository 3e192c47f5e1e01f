/*
 * Creates PreviewLoaderJob instances. The retry runner and loader populator are supplied once at
 * construction and shared by every job it makes. The pipeline, contexts and processed-data flag
 * are passed in on each call.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Core.DomainModel.Preview;

internal class PreviewLoaderJobFactory : IPreviewLoaderJobFactory
{
    private IDataMigrationRetryableOperationRunner retryableOperationRunner;
    private ILoaderPreviewPopulator        loaderPreviewPopulator;

    public                                 PreviewLoaderJobFactory(IDataMigrationRetryableOperationRunner retryableOperationRunner, ILoaderPreviewPopulator loaderPreviewPopulator)
    {
        this.retryableOperationRunner = retryableOperationRunner;
        this.loaderPreviewPopulator   = loaderPreviewPopulator;
    }

    /// <summary>
    /// Each call returns a new job, so repeated calls for the same pipeline give separate job
    /// instances with separate result state.
    /// </summary>
    public IPreviewLoaderJob CreateJob(IPipeline pipeline, IPreviewContext previewContext, IWarehouseOperationContext warehouseOperationContext, bool useProcessedDataIfAvailable)
        => new PreviewLoaderJob(pipeline, previewContext, warehouseOperationContext, retryableOperationRunner, loaderPreviewPopulator, useProcessedDataIfAvailable);
}
