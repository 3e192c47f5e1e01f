/*
 * Decides whether a given cube relationship points to a history pipeline.
 */
namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IHistoryRelationshipJudge
{
    bool IsRelationshipToHistoryPipeline(ICubeRelationship relationship);
}
