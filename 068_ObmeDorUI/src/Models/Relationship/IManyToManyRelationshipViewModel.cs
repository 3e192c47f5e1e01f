/*
 * Many-to-many relationship view model: the relation-to-bridge and bridge pipeline ids are
 * settable Maybe values, each with a read-only Maybe name beside it.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Collections;

namespace ObmeDor.UI.Models.Relationship
{
    [UsedInTypeScript]
    public interface IManyToManyRelationshipViewModel : IRelationshipViewModel
    {
        Maybe<Guid> RelationToBridgePipelineId { get; set; }

        Maybe<string> RelationToBridgePipelineName { get; }

        Maybe<Guid> BridgePipelineId { get; set; }

        Maybe<string> BridgePipelineName { get; }
    }
}
