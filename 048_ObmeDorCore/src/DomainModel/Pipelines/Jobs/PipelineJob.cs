using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    /// <summary>
    /// A job working on one pipeline: its work is PerformActionForPipeline, logged with the
    /// pipeline's name.
    /// </summary>
    public abstract class PipelineJob : AsyncJob, IPipelineJob
    {
        protected PipelineJob(IPipeline pipeline)
        {
            Pipeline = pipeline;
        }

        public IPipeline Pipeline { get; }

        protected abstract Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken);

        protected override Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            return PerformActionForPipeline(logger.ForContext("Pipeline", Pipeline.Name), cancellationToken);
        }
    }
}
