/*
 * Pairs a relationship with whether it is eligible for lookup.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Models;

public record LookupRelationship(IRelationship Relationship, bool IsEligible);
