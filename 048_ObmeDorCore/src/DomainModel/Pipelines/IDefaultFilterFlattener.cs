/*
 * Flattens a group of default clauses, returning a clause group of the same element type.
 */
using ObmeDor.DataSource.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IDefaultFilterFlattener
{
    ClauseGroup<IDefaultClause> FlattenGroup(ClauseGroup<IDefaultClause> clauseGroup);
}
