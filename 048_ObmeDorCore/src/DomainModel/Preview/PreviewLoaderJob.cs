/*
 * Fills the preview for one pipeline's loader through a retrying runner. On success it stores a
 * PreviewResult; on failure it stores the exception. Warehouse and data source exceptions that
 * escape the runner are logged and kept rather than rethrown, and IsInError reports them. Any
 * other exception type propagates.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Preview;

internal class PreviewLoaderJob : PipelineJob, IPreviewLoaderJob
{
    private IPreviewContext                previewContext;
    private IWarehouseOperationContext     warehouseOperationContext;
    private IDataMigrationRetryableOperationRunner retryableOperationRunner;
    private ILoaderPreviewPopulator        loaderPreviewPopulator;
    /// <summary>
    /// Passed through to the populator, which decides what it means.
    /// </summary>
    private bool                           useProcessedDataIfAvailable;

    public                        PreviewLoaderJob(IPipeline pipeline, IPreviewContext previewContext, IWarehouseOperationContext warehouseOperationContext, IDataMigrationRetryableOperationRunner retryableOperationRunner, ILoaderPreviewPopulator loaderPreviewPopulator, bool useProcessedDataIfAvailable)
        : base(pipeline)
    {
        this.previewContext = previewContext;
        this.warehouseOperationContext = warehouseOperationContext;
        this.retryableOperationRunner = retryableOperationRunner;
        this.loaderPreviewPopulator = loaderPreviewPopulator;
        this.useProcessedDataIfAvailable = useProcessedDataIfAvailable;
    }

    public WarehouseException?    WarehouseException    { get; private set; }
    public DataSourceException? DataSourceException { get; private set; }
    public PreviewResult?         PreviewResult         { get; private set; }
    /// <summary>
    /// Stays null until a populate call has completed, because PreviewResult is only assigned after
    /// PopulatePreview returns.
    /// </summary>
    public ITableId?              TableId               => PreviewResult?.TableId;
    public override JobErrorBehavior ErrorBehavior      => JobErrorBehavior.Fail;

    /// <summary>
    /// Either captured exception marks the job as failed. Code that reads the results should check
    /// this before trusting PreviewResult.
    /// </summary>
    protected override bool       IsInError             => WarehouseException != null || DataSourceException != null;

    protected override async Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            // The lambda passes on the runner's token ct, so each attempt is cancelled through the
            // runner rather than straight through cancellationToken.
            await retryableOperationRunner.RunWithRetry(ct => DoPreviewLoader(ct), logger, cancellationToken).ConfigureAwait(false);
        }
        catch (WarehouseException ex)
        {
            // Logged at Information level and swallowed. The failure surfaces only through the
            // exception property and IsInError.
            LogFailure(logger, ex);

            WarehouseException = ex;
        }
        catch (DataSourceException ex)
        {
            LogFailure(logger, ex);

            DataSourceException = ex;
        }
    }

    void LogFailure(ILogger logger, Exception ex)
    {
        logger.Information(ex, "An error occurred whilst previewing the staging table for pipeline: {Pipeline}", Pipeline.Name.Display);
    }

    async Task DoPreviewLoader(CancellationToken cancellationToken)
    {
        await loaderPreviewPopulator.PopulatePreview(Pipeline, useProcessedDataIfAvailable, previewContext, warehouseOperationContext, cancellationToken).ConfigureAwait(false);

        // Built only after population finishes, so a throw inside PopulatePreview leaves
        // PreviewResult unset.
        PreviewResult = new PreviewResult(previewContext);
    }
}
