using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// A foreign key column of a reporting relationship and the primary key column it refers to.
/// </summary>
public record ResolvedReportingRelationshipMapping(IColumn ForeignKey, IColumn PrimaryKey) : IResolvedReportingRelationshipMapping;
