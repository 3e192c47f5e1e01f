/*
 * Converts a data source's default clause group into a mutable clause group of loader clauses. The
 * parameter type is fully qualified, which names the DataSource filter's ClauseGroup explicitly.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.DataSource.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IDefaultSourceToRootLoaderFilterConverter
{
    IMutableClauseGroup<LoaderClause> Convert(ObmeDor.DataSource.Filter.ClauseGroup<IDefaultClause> clauseGroup);
}
