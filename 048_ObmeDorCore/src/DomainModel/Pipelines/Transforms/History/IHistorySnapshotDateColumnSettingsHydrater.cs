/*
 * Builds IHistorySnapshotDateColumnSettings from stored state, with a relationship provider
 * reference, a parent-pipeline judge and a pipeline reference factory supplied alongside.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.History
{
    public interface IHistorySnapshotDateColumnSettingsHydrater
    {
        IHistorySnapshotDateColumnSettings Hydrate(HistorySnapshotDateColumnSettingsState state, IRelationshipProviderReference relationshipProviderReference, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory);
    }
}
