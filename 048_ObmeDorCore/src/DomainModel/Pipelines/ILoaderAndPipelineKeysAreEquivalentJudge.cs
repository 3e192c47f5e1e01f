/*
 * Judges whether a pipeline's keys and its loader's keys are equivalent.
 */
namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ILoaderAndPipelineKeysAreEquivalentJudge
{
    bool AreKeysEquivalent(IPipeline pipeline);
}
