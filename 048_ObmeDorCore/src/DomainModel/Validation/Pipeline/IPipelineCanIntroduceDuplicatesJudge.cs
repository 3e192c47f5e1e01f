/*
 * Judges whether a pipeline can introduce duplicates; null is a third possible answer beside true
 * and false.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public interface IPipelineCanIntroduceDuplicatesJudge
    {
        bool? PipelineCanIntroduceDuplicates(IPipeline pipeline);
    }
}
