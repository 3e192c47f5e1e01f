using System;
using System.Collections.Generic;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs
{
    /// <summary>
    /// The job that adds pipelines from a data source's tables, one child job a pipeline
    /// (<see cref="AddPipelinesJob"/>, <see cref="AddSinglePipelineJob"/>); it hands the added
    /// pipelines on to the jobs after it and disposes of what it holds.
    /// </summary>
    public interface IAddPipelinesJob : IJob, IAddedPipelinesProvider, IDisposable
    {
        IReadOnlyList<IAddPipelineJob> AddPipelineJobs { get; }
    }
}
