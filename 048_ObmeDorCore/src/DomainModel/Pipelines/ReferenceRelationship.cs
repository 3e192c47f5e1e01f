/*
 * Presents a stored reference relationship as a domain object that points through an intermediate
 * dimension to a referenced dimension. Both dimension references are hydrated again from state on
 * each read. The intermediate one resolves against the relationship provider. The referenced one
 * resolves against the cube relationships of the intermediate dimension's primary-key pipeline, so
 * it is empty whenever the intermediate side is. The name defaults to the display name of the
 * referenced dimension's primary key. The setters throw when no matching cube relationship exists.
 */
using System;
using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// A relationship reference between two <see cref="IRelationship" />'s. This relationship is an implementation of <see cref="IReferenceRelationship" />.
/// </summary>
public class ReferenceRelationship : IReferenceRelationship
{
    private IReferenceRelationshipState _state;
    private IPipelineReferenceFactory _pipelineReferenceFactory;
    private IRelationshipReferenceHydrater _relationshipReferenceHydrater;
    private IRelationshipProviderReference _relationshipProviderReference;
    private IIsParentPipelineJudge _isParentPipelineJudge;

    public ReferenceRelationship(IReferenceRelationshipState state,
        IPipelineReferenceFactory pipelineReferenceFactory,
        IRelationshipReferenceHydrater relationshipReferenceHydrater,
        IRelationshipProviderReference relationshipProviderReference,
        IIsParentPipelineJudge isParentPipelineJudge)
    {
        _state = state;
        _pipelineReferenceFactory = pipelineReferenceFactory;
        _relationshipReferenceHydrater = relationshipReferenceHydrater;
        _relationshipProviderReference = relationshipProviderReference;
        _isParentPipelineJudge = isParentPipelineJudge;
    }

    public RelationshipId Id => _state.Id;

    /// <summary>
    /// A null stored name reads as the default. Writing a name that equals the default, ignoring
    /// case in the default culture, stores null instead, so the name keeps following the default if
    /// the referenced dimension changes.
    /// </summary>
    public LocalizableString Name
    {
        get => _state.Name ?? DefaultName;
        set => _state.Name = EqualsDefaultName(value) ? null : value;
    }

    public Maybe<IRelationship> IntermediateDimension
        => IntermediateDimensionRelationship.Select(r => r.Resolve());

    public Maybe<string> LastKnownIntermediateDimensionName
        => IntermediateDimensionRelationship.Select(r => r.LastKnownState.Name);

    public Maybe<IRelationship> ReferencedDimension
        => ReferencedDimensionRelationship.Select(r => r.Resolve());
    public Maybe<string> LastKnownReferencedDimensionName
        => ReferencedDimensionRelationship.Select(r => r.LastKnownState.Name);

    /// <summary>
    /// True when no name is stored or the name equals the default. For example, a stored "customer"
    /// against a default "Customer" still counts.
    /// </summary>
    public bool IsDefaultRelationship => IsDefaultName || EqualsDefaultName(Name);

    public LocalizableString Description => _state.Description;

    public bool IsDefaultName => _state.Name == null;

    public void SetIntermediateDimension(Maybe<RelationshipId> relationshipId)
    {
        // Given an id, it searches the provider's cube relationship states by comparing ids as
        // TypedGuid. A null provider result or an unknown id throws InvalidOperationException.
        // Given no id, it clears the intermediate dimension.
        relationshipId.Do(id =>
        {
            var relationships = _relationshipProviderReference.Resolve();
            var state = (ICubeRelationshipState)relationships?.CubeRelationshipStates.FirstOrDefault(r => (TypedGuid)r.Id == (TypedGuid)id);
            if (state is null)
                throw new InvalidOperationException();
            _state.IntermediateDimension = new RelationshipReferenceState(state);
        }, () => _state.IntermediateDimension = Maybe.None<IRelationshipReferenceState>());
    }

    public void SetReferencedDimension(Maybe<RelationshipId> relationshipId)
    {
        // Both an id and a resolvable intermediate-dimension pipeline are needed. If either is
        // missing, the referenced dimension is cleared, so the intermediate dimension must be set
        // first. The id is looked up only among that pipeline's cube relationships.
        Maybe.WhenAll((relationshipId, IntermediateDimensionPipeline), (relId, pipeline) => (relId, pipeline))
            .Do(args =>
            {
                var state = (ICubeRelationshipState)args.pipeline.State.CubeRelationshipsState.CubeRelationshipStates.FirstOrDefault(r => (TypedGuid)r.Id == (TypedGuid)args.relId);
                if (state is null)
                    throw new InvalidOperationException();
                _state.ReferencedDimension = new RelationshipReferenceState(state);
            }, () => _state.ReferencedDimension = Maybe.None<IRelationshipReferenceState>());

    }

    #region private properties

    /// <summary>
    /// A fresh relationship reference is hydrated on every access.
    /// </summary>
    private Maybe<IRelationshipReference> IntermediateDimensionRelationship
        => _state.IntermediateDimension.Select(d => _relationshipReferenceHydrater.Hydrate(d,
            _relationshipProviderReference, _isParentPipelineJudge, _pipelineReferenceFactory));

    /// <summary>
    /// The pipeline that owns the intermediate dimension's primary key; the referenced dimension
    /// lives inside it.
    /// </summary>
    private Maybe<IPipeline> IntermediateDimensionPipeline => IntermediateDimension.Select(i => i.PrimaryKeyReference?.Resolve());

    /// <summary>
    /// Uses the intermediate pipeline's state as the relationship provider, so a stored referenced
    /// dimension cannot be reached while the intermediate side is empty.
    /// </summary>
    private Maybe<IRelationshipReference> ReferencedDimensionRelationship
        => Maybe.WhenAll((IntermediateDimensionPipeline, _state.ReferencedDimension),
            (i, r) => _relationshipReferenceHydrater.Hydrate(r,
            new InstanceRelationshipProviderReference(i.State),
            _isParentPipelineJudge,
            _pipelineReferenceFactory));

    /// <summary>
    /// Compares only the default-culture values, ignoring case. A null name or a null
    /// default-culture value gives false.
    /// </summary>
    private bool EqualsDefaultName(ILocalizableString name)
        => name?.DefaultCultureValue?.EqualsIgnoreCase(DefaultName.DefaultCultureValue) == true;

    /// <summary>
    /// The display name of the referenced dimension's primary key. It is LocalizableString.Empty
    /// when there is no referenced dimension or it has no primary key.
    /// </summary>
    private LocalizableString DefaultName =>
        Maybe.OrNull(ReferencedDimension.Select(r => r.ResolvePrimaryKey()))?.Name.Display
        ?? LocalizableString.Empty;
    #endregion
}
