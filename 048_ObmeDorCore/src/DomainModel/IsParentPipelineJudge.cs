/*
 * Decides whether a pipeline reference is the parent pipeline by comparing its id with the id
 * given at construction.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel
{
    public class IsParentPipelineJudge : IIsParentPipelineJudge
    {
        private DomainObjectId parentPipelineId;

        public IsParentPipelineJudge(DomainObjectId parentPipelineId)
        {
            this.parentPipelineId = parentPipelineId;
        } 

        public bool IsParentPipeline(IPipelineReference pipeline) => parentPipelineId == pipeline.Id;
    }
}
