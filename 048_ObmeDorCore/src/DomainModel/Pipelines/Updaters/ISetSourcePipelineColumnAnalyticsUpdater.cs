/*
 * Declares copying all column analytics from a source pipeline to a target pipeline.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ISetSourcePipelineColumnAnalyticsUpdater
{
    void CopyAllColumnAnalytics(IPipeline sourcePipeline, IPipeline targetPipeline);
}
