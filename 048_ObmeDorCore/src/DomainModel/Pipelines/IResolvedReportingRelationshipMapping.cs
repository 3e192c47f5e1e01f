/*
 * Exposes a foreign-key column and a primary-key column as a pair.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IResolvedReportingRelationshipMapping
{
    IColumn ForeignKey { get; }
    IColumn PrimaryKey { get; }
}
