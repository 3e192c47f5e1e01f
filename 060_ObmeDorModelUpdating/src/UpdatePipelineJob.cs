/*
 * Runs one prepared data source pipeline updater as a job that fails on error. The update itself
 * comes from the updater, which was created for that pipeline. The Pipeline property lets
 * UpdatePipelineJobsFactory key and sort jobs.
 */
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using Serilog;
using System.Threading;

namespace ObmeDor.ModelUpdating;

public class UpdatePipelineJob : AsyncJob
{
    private readonly IDataSourcePipelineUpdater _dataSourcePipelineUpdater;
    public UpdatePipelineJob(IPipeline pipeline, IDataSourcePipelineUpdater pipelineUpdater)
    {
        _dataSourcePipelineUpdater = pipelineUpdater;
        Pipeline = pipeline;
    }

    public IPipeline Pipeline { get; private set; }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
    {
        // Only the cancellation token is passed on; the logger is not used.
        await _dataSourcePipelineUpdater.Update(cancellationToken).ConfigureAwait(false);
    }
}
