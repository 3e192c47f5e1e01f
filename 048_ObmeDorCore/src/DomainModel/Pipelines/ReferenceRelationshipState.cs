/*
 * Holds the stored data of one reference relationship. The id-only constructor chains to the
 * five-argument constructor with a null name and description and empty intermediate and referenced
 * dimension references.
 */
using GarmeFen.Core.Localization;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines;

public partial class ReferenceRelationshipState : IReferenceRelationshipState
{
    public ReferenceRelationshipState(RelationshipId id)
        : this(id, null, null, Maybe.None<IRelationshipReferenceState>(), Maybe.None<IRelationshipReferenceState>())
    { }

    public RelationshipId Id { get; }
    public LocalizableString Name { get; set; }
    public LocalizableString Description { get; }
    public Maybe<IRelationshipReferenceState> IntermediateDimension { get; set; }
    public Maybe<IRelationshipReferenceState> ReferencedDimension { get; set; }
}
