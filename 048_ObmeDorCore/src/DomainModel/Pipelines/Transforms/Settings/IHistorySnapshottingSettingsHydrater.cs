/*
 * Hydrates HistorySnapshottingSettings, given a relationship provider reference, a parent-pipeline
 * judge and a pipeline reference factory.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface IHistorySnapshottingSettingsHydrater
    {
        IHydratedHistorySnapshottingSettings Hydrate(HistorySnapshottingSettings settings, IRelationshipProviderReference relationshipProviderReference, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory);
    }
}
