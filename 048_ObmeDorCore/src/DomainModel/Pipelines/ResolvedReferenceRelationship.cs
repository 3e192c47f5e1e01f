using GarmeFen.Core.Localization;

namespace ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// A reference relationship with both of its links resolved: the fact reaches the intermediate
/// dimension through IntermediateRelationship, and the referenced dimension through
/// DimensionRelationship.
/// </summary>
public record ResolvedReferenceRelationship(
    ILocalizableString Name,
    ILocalizableString Description,
    IResolvedReportingRelationship IntermediateRelationship,
    IResolvedReportingRelationship DimensionRelationship,
    bool IsDefaultRelationship);
