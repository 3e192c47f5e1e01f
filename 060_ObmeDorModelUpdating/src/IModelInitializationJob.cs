/*
 * A job exposing its created pipelines alongside its list of create-pipeline jobs.
 */
using System.Collections.Generic;
using ObmeDor.Core.Jobs;

namespace ObmeDor.ModelUpdating
{
    public interface IModelInitializationJob : IJob, ICreatedPipelinesProvider
    {
        IReadOnlyList<ICreatePipelineJob> CreatePipelineJobs { get; }
    }
}
