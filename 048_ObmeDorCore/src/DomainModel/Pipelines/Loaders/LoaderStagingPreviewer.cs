/*
 * Previews a pipeline by running a preview loader job into the warehouse and then reading back the
 * table it produced. The context, the job and the final query all share the warehouse operation
 * context's command executor. The preview size reaches the job only through the context built for
 * it.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

internal class LoaderStagingPreviewer : ILoaderStagingPreviewer
{
    private readonly IPipeline pipeline;
    private readonly IPreviewLoaderJobFactory previewLoaderJobFactory;
    private readonly IProcessingContextFactory processingContextFactory;
    private readonly IWarehouseOperationContext warehouseOperationContext;

    public LoaderStagingPreviewer(IPipeline pipeline, 
        IPreviewLoaderJobFactory previewLoaderJobFactory,
        IProcessingContextFactory processingContextFactory, IWarehouseOperationContext warehouseOperationContext)
    {
        this.pipeline = pipeline;
        this.previewLoaderJobFactory = previewLoaderJobFactory;
        this.processingContextFactory = processingContextFactory;
        this.warehouseOperationContext = warehouseOperationContext;
    }

    public async Task<IDataTable> Preview(SourcePreviewSize previewSize, 
        bool useProcessedDataIfAvailable, CancellationToken cancellationToken)
    {
        var context = processingContextFactory.CreateContextForPreview(pipeline,
            warehouseOperationContext.CommandExecutor, previewSize);
        var job = previewLoaderJobFactory.CreateJob(pipeline, context, 
            warehouseOperationContext, useProcessedDataIfAvailable);
        await job.RunAsync(Serilog.Log.Logger, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        // The job's failures are held in its exception properties and are rethrown here before
        // PreviewResult is read.
        ThrowJobExceptionsIfFailed(job);

        // Selects from the table the job reported, through the same executor that the job's
        // context was given.
        return warehouseOperationContext.CommandExecutor
            .ExecuteTableQuery(new QSelect(job.PreviewResult.TableId), cancellationToken);
    }

    private static void ThrowJobExceptionsIfFailed(IPreviewLoaderJob job)
    {
        // The warehouse exception is checked first, so when both are set only that one is thrown.
        if (job.WarehouseException != null) throw job.WarehouseException;
        if (job.DataSourceException != null) throw job.DataSourceException;
    }
}
