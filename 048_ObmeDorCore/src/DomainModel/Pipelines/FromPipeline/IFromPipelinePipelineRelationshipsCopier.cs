/*
 * Copies relationships into a pipeline typed to an IFromPipelineLoader. Only the target is passed,
 * so its source is reached through it.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.FromPipeline
{
    using Loaders;

    public interface IFromPipelinePipelineRelationshipsCopier
    {
        void CopyRelationshipsFromSourcePipeline(IPipeline<IFromPipelineLoader> targetPipeline);
    }
}
