/*
 * A job tied to a single pipeline, which is exposed through the Pipeline property.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;

    public interface IPipelineJob : IJob
    {
        IPipeline Pipeline { get; }
    }
}
