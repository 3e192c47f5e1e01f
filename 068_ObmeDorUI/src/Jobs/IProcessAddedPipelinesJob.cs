/*
 * Contract for processing newly added pipelines in three parts: profiling their loaders with
 * validation, configuring them from source, and configuring them from data. Each part is exposed
 * as its own sub-job.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.UI.Jobs
{
    public interface IProcessAddedPipelinesJob : IJob
    {
        IValidatingProfilePipelineLoadersJob ValidatingProfilePipelineLoadersJob { get; }
        
        IConfigurePipelinesFromSourceJob ConfigurePipelinesFromSourceJob { get; }
        
        IConfigurePipelinesFromDataJob ConfigurePipelinesFromDataJob { get; }
    }
}
