/*
 * Exposes the list of single-pipeline add jobs for callers to inspect.
 */
using System.Collections.Generic;
using ObmeDor.UI.Jobs;

namespace ObmeDor.UI.Jobs
{
    public interface IAddPipelinesJobProvider
    {
        IReadOnlyList<IAddPipelineJob> AddPipelineJobs { get; }
    }
}
