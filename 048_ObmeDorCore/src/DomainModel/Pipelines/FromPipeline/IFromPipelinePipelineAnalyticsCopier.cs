/*
 * Copies analytics from a source pipeline to a target pipeline when the target is created.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.FromPipeline
{
    public interface IFromPipelinePipelineAnalyticsCopier
    {
        void CopyAnalyticsOnPipelineCreation(
            IPipeline sourcePipeline,
            IPipeline targetPipeline);
    }
}
