/*
 * Wraps the stored snapshot-date column state and exposes its date relationship as a hydrated
 * reference. The name reads and writes straight through to the state. The relationship is hydrated
 * from the stored reference on each read, using the provider, parent-pipeline judge and reference
 * factory given at construction. Dependencies follow from that relationship's primary key
 * reference.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.History;

public class HistorySnapshotDateColumnSettings: IHistorySnapshotDateColumnSettings
{
    private readonly HistorySnapshotDateColumnSettingsState _state;
    private readonly IRelationshipReferenceHydrater _referenceHydrater;
    private readonly IRelationshipProviderReference _relationshipProviderReference;
    private readonly IIsParentPipelineJudge _isParentPipelineJudge;
    private readonly IPipelineReferenceFactory _pipelineReferenceFactory;

    public HistorySnapshotDateColumnSettings(
        HistorySnapshotDateColumnSettingsState state,
        IRelationshipReferenceHydrater referenceHydrater,
        IRelationshipProviderReference relationshipProviderReference,
        IIsParentPipelineJudge isParentPipelineJudge,
        IPipelineReferenceFactory pipelineReferenceFactory)
    {
        _state = state;
        _referenceHydrater = referenceHydrater;
        _relationshipProviderReference = relationshipProviderReference;
        _isParentPipelineJudge = isParentPipelineJudge;
        _pipelineReferenceFactory = pipelineReferenceFactory;
    }

    public ColumnId OutputColumnId => _state.OutputColumnId;
    public IDatabaseObjectName Name
    {
        get => _state.Name;
        set => _state.Name = value;
    }
    /// <summary>
    /// Not cached: every access hydrates again, and each read of Dependencies does so too.
    /// </summary>
    public IRelationshipReference? DateRelationship =>
        _state.DateRelationship.Safe(dr => _referenceHydrater.Hydrate(dr, _relationshipProviderReference, _isParentPipelineJudge, _pipelineReferenceFactory));

    /// <summary>
    /// Empty when there is no date relationship, because the null-conditional yields null and falls
    /// back to the empty collection.
    /// </summary>
    public IEnumerable<IPipelineReference> Dependencies =>
        DateRelationship?.PrimaryKeyReference.ToEnumerableOrEmpty() ?? [];
}
