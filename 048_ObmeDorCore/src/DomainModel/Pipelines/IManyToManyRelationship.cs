/*
 * Describes a many-to-many relationship by id, a settable localizable name and a read-only
 * description, with bridge and relation-to-bridge pipeline references wrapped in Maybe, so either
 * may be absent.
 */
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IManyToManyRelationship
{
    RelationshipId Id { get; }
    LocalizableString Name { get; set; }
    LocalizableString Description { get; }
    Maybe<IPipelineReference> Bridge { get; }
    Maybe<IPipelineReference> RelationToBridge { get; }
}
