/*
 * Reference relationship view model: settable Maybe ids for the intermediate and dimension
 * relationships, each paired with a read-only Maybe name.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Collections;

namespace ObmeDor.UI.Models.Relationship
{
    [UsedInTypeScript]
    public interface IReferenceRelationshipViewModel : IRelationshipViewModel
    {
        Maybe<Guid> IntermediateRelationshipId { get; set; }

        Maybe<string> IntermediateRelationshipName { get; }

        Maybe<Guid> DimensionRelationshipId { get; set; }

        Maybe<string> DimensionRelationshipName { get; }
    }
}
