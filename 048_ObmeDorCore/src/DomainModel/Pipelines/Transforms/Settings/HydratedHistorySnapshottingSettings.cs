/*
 * Pairs persisted snapshotting state with its history settings and keeps the services needed to
 * hydrate the stored snapshot date column settings. The relationship provider reference,
 * parent-pipeline judge and reference factory given to the constructor are only passed on to the
 * hydrater, unchanged. Nothing is hydrated at construction; that work is deferred to each read of
 * the snapshot date property.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

public class HydratedHistorySnapshottingSettings : IHydratedHistorySnapshottingSettings
{
    private HistorySnapshottingSettingsState _state;
    private IHistorySnapshotDateColumnSettingsHydrater _snapshotDateColumnSettingsHydrater;
    private IRelationshipProviderReference _relationshipProviderReference;
    private IIsParentPipelineJudge _isParentPipelineJudge;
    private IPipelineReferenceFactory _pipelineReferenceFactory;

    public HydratedHistorySnapshottingSettings(
        HistorySnapshottingSettingsState state,
        HistorySettings historySettings,
        IHistorySnapshotDateColumnSettingsHydrater snapshotDateColumnSettingsHydrater,
        IRelationshipProviderReference relationshipProviderReference,
        IIsParentPipelineJudge isParentPipelineJudge,
        IPipelineReferenceFactory pipelineReferenceFactory
        )
    {
        _state = state;
        _snapshotDateColumnSettingsHydrater = snapshotDateColumnSettingsHydrater;
        _relationshipProviderReference = relationshipProviderReference;
        _isParentPipelineJudge = isParentPipelineJudge;
        _pipelineReferenceFactory = pipelineReferenceFactory;
        HistorySettings = historySettings;
    }

    /// <summary>
    /// Hydrates anew on every read instead of caching, so each access calls the hydrater again.
    /// Returns null, without calling the hydrater, when the state holds no snapshot date column
    /// settings.
    /// </summary>
    public IHistorySnapshotDateColumnSettings? SnapshotDateColumnSettings =>
        _state.SnapshotDateColumnSettings != null ? 
            _snapshotDateColumnSettingsHydrater.Hydrate(_state.SnapshotDateColumnSettings, _relationshipProviderReference, _isParentPipelineJudge, _pipelineReferenceFactory) : null;

    public HistorySettings HistorySettings { get; }
}
