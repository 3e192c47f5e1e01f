/*
 * Declares a job that saves one pipeline, exposed through Pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UICore;

public interface ISavePipelineJob : IJob
{
    IPipeline Pipeline { get; }
}
