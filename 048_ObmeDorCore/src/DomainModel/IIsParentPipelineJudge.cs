/*
 * Answers whether a given pipeline reference is a parent pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel
{
    public interface IIsParentPipelineJudge
    {
        bool IsParentPipeline(IPipelineReference pipeline);
    }
}
