/*
 * Builds a history relationship summary, from the summary model, for a given cube relationship.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IHistoryRelationshipSummaryProvider
{
    HistoryRelationshipSummary Summarize(ICubeRelationship relationship);
}
