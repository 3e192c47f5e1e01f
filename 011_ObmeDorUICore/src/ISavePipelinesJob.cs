/*
 * Declares a job that groups the single-pipeline save jobs in a read-only list.
 */
using ObmeDor.Core.Jobs;

namespace ObmeDor.UICore;

public interface ISavePipelinesJob : IJob
{
    IReadOnlyList<ISavePipelineJob> SavePipelineJobs { get; }
}
