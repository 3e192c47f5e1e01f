/*
 * Refreshes one pipeline's configuration and turns data-source failures into a warning instead of
 * an exception. A caught DataSourceException is logged with the pipeline's display name and kept
 * on the job. Other exception types are not caught and propagate.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class RefreshPipelineConfigurationJob : PipelineJob
{
    private readonly IRefreshesPipelinesOnSolutionDeployment _refreshesPipelinesOnSolutionDeployment;

    public RefreshPipelineConfigurationJob(IPipeline pipeline, IRefreshesPipelinesOnSolutionDeployment refreshesPipelinesOnSolutionDeployment) : base(pipeline)
    {
        _refreshesPipelinesOnSolutionDeployment = refreshesPipelinesOnSolutionDeployment;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

    protected override async Task PerformActionForPipeline(Serilog.ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            await _refreshesPipelinesOnSolutionDeployment.RefreshPipelineConfiguration(Pipeline, cancellationToken)
                .ConfigureAwait(false);
        }
        catch (DataSourceException e)
        {
            logger.Warning(e,
                "An error occurred whilst refreshing the configuration for pipeline: {Pipeline}",
                Pipeline.Name.Display);
            // The catch swallows the exception, so storing it here is what makes IsInError true
            // for this job.
            DataSourceException = e;
        }
    }

    [CanBeNull]
    public DataSourceException? DataSourceException { get; private set; }

    protected override bool IsInError => DataSourceException is not null;
}
