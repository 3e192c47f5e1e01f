/*
 * Holds a many-to-many relationship as state: id, settable name, description, and optional bridge
 * and relation-to-bridge pipeline references. Unlike the live form, both references are settable
 * and hold reference state rather than live references.
 */
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IManyToManyRelationshipState
{
    RelationshipId Id { get; }
    LocalizableString Name { get; set; }
    LocalizableString Description { get; }

    Maybe<IPipelineReferenceState> BridgePipeline { get; set; }
    Maybe<IPipelineReferenceState> RelationToBridgePipeline { get; set; }
}
