/*
 * Holds the stored data of one many-to-many relationship. The id-only constructor chains to the
 * five-argument constructor with a null name and description and empty bridge and
 * relation-to-bridge pipeline references.
 */
using GarmeFen.Core.Localization;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines;

public partial class ManyToManyRelationshipState : IManyToManyRelationshipState
{
    public ManyToManyRelationshipState(RelationshipId id)
        : this(id, null, null, Maybe.None<IPipelineReferenceState>(), Maybe.None<IPipelineReferenceState>())
    { }

    public RelationshipId Id { get; }
    public LocalizableString Name { get; set; }
    public LocalizableString Description { get; }
    public Maybe<IPipelineReferenceState> BridgePipeline { get; set; }
    public Maybe<IPipelineReferenceState> RelationToBridgePipeline { get; set; }
}
