/*
 * Profiles the staging columns of one pipeline against the table produced by its preview job,
 * storing each column's result in the loader's DataInfo. It must run after the preview job, since
 * it reads PreviewResult.TableId. A WarehouseException stops the loop and is kept rather than
 * thrown, which makes IsInError true.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.Relational.Profiling
{
internal class ProfileLoaderJob : PipelineJob, IProfileLoaderJob
{
    private IPreviewLoaderJob _previewLoaderJob;
    private IWarehouseOperationContext _warehouseOperationContext;
    private IColumnProfiler _columnProfiler;
    public WarehouseException Exception { get; private set; }

    /// <summary>
    /// The base job takes the preview job's pipeline, so both jobs work on one pipeline.
    /// </summary>
    public ProfileLoaderJob(IPreviewLoaderJob previewLoaderJob, IWarehouseOperationContext warehouseOperationContext, IColumnProfiler columnProfiler)
        : base(previewLoaderJob.Pipeline)
    {
        _previewLoaderJob = previewLoaderJob;
        _warehouseOperationContext = warehouseOperationContext;
        _columnProfiler = columnProfiler;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

    protected override bool IsInError => Exception != null;

    protected override Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            foreach (var sourceColumn in Pipeline.Loader.StagingSchema.Columns)
            {
                // Columns that already hold profile data are skipped, so a rerun only profiles the
                // ones still missing.
                if (Pipeline.Loader.DataInfo[sourceColumn.Id] != null)
                    continue;

                Pipeline.Loader.DataInfo[sourceColumn.Id] = _columnProfiler.ProfileColumn(_previewLoaderJob.PreviewResult.TableId, 
                                                                                          sourceColumn, 
                                                                                          _warehouseOperationContext.CommandExecutor, 
                                                                                          cancellationToken);
            }
        }
        catch (WarehouseException ex)
        {
            // Columns profiled before the failure keep their stored results; other exception types
            // are not caught and propagate.
            logger.Information(ex, "An error occurred whilst profiling data for pipeline: {Pipeline}", Pipeline.Name.Display);
            Exception = ex;
        }
        // All work is done synchronously; the completed task is returned whether or not profiling
        // failed.
        return Task.CompletedTask;
    }
}
}
