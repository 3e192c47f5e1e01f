/*
 * Job contract that exposes the pipeline it configures from its source.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs
{
    public interface IConfigurePipelineFromSourceJob : IJob
    {
        IPipeline Pipeline { get; }  
    }
}
