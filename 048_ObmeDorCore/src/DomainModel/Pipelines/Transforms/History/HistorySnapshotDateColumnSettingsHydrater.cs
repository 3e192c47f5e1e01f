/*
 * Builds snapshot-date column settings from their stored state, pairing that state with the
 * caller's relationship context and the one relationship hydrater this class was given.
 */
using System;
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.History;

/// <summary>
/// Registered as a single shared instance, so every settings object it builds gets the same
/// injected relationship hydrater.
/// </summary>
[SingleInstance(As = [typeof(IHistorySnapshotDateColumnSettingsHydrater)])]
public class HistorySnapshotDateColumnSettingsHydrater : IHistorySnapshotDateColumnSettingsHydrater
{
    private readonly IRelationshipReferenceHydrater _referenceHydrater;

    public HistorySnapshotDateColumnSettingsHydrater(IRelationshipReferenceHydrater referenceHydrater)
    {
        _referenceHydrater = referenceHydrater;
    }

    /// <summary>
    /// A null state throws ArgumentNullException here, before any settings object is created.
    /// </summary>
    public IHistorySnapshotDateColumnSettings Hydrate(
        HistorySnapshotDateColumnSettingsState? state,
        IRelationshipProviderReference relationshipProviderReference,
        IIsParentPipelineJudge isParentPipelineJudge, 
        IPipelineReferenceFactory pipelineReferenceFactory) =>
        new HistorySnapshotDateColumnSettings(
            state ?? throw new ArgumentNullException(nameof(state)),
            _referenceHydrater,
            relationshipProviderReference,
            isParentPipelineJudge,
            pipelineReferenceFactory);
}
