/*
 * Provides the full constructors of four pipeline relationship types, each copying its arguments
 * into the properties of the same name with no checks.
 */
using System;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines;

// Lost full constructors of the relationship states, written from their short constructors (which
// chain to them) and 061's converters (argument order as they pass it). As RelationshipState does, a
// null description becomes an empty LocalizableString.

public partial class ManyToManyRelationshipState
{
    public ManyToManyRelationshipState(RelationshipId id, LocalizableString name, LocalizableString description,
        Maybe<IPipelineReferenceState> relationToBridgePipeline, Maybe<IPipelineReferenceState> bridgePipeline)
    {
        Id = id;
        Name = name;
        // Only the description is defaulted: null becomes an empty LocalizableString, while a null
        // name is stored as given.
        Description = description ?? new LocalizableString();
        // An absent related pipeline is carried by the Maybe, not by null.
        RelationToBridgePipeline = relationToBridgePipeline;
        BridgePipeline = bridgePipeline;
    }
}

public partial class ReferenceRelationshipState
{
    public ReferenceRelationshipState(RelationshipId id, LocalizableString name, LocalizableString description,
        Maybe<IRelationshipReferenceState> intermediateDimension, Maybe<IRelationshipReferenceState> referencedDimension)
    {
        Id = id;
        Name = name;
        Description = description ?? new LocalizableString();
        // As above, absent dimensions are expressed through Maybe.
        IntermediateDimension = intermediateDimension;
        ReferencedDimension = referencedDimension;
    }
}

public partial class RelationshipReferenceState
{
    public RelationshipReferenceState(RelationshipId relationshipId, ILastKnownRelationshipState lastKnownState)
    {
        // Stored as given; nothing is defaulted here.
        RelationshipId = relationshipId;
        LastKnownState = lastKnownState;
    }
}

public partial class RelationshipMapping
{
    /// <summary>
    /// Positional callers must keep this order: foreign key, primary key, then the Guid id, then
    /// the original source column mapping.
    /// </summary>
    public RelationshipMapping(ILocalColumnReference foreignKey, IRemoteColumnReference primaryKey, Guid id,
        ISourceColumnMapping originalSourceColumnMapping)
    {
        ForeignKey = foreignKey;
        PrimaryKey = primaryKey;
        Id = id;
        OriginalSourceColumnMapping = originalSourceColumnMapping;
    }
}
