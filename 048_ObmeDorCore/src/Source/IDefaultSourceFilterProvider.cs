/*
 * Asynchronously builds a default loader filter for one virtual table of a configured data source,
 * given the column names in use. The result is a mutable clause group, so callers can change it
 * further.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.DataSource.Filter;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.Source;

public interface IDefaultSourceFilterProvider
{
    Task<IMutableClauseGroup<LoaderClause>> GetDefaultFilter(IConfiguredDataSource dataSource, VirtualTableId sourceTable, IReadOnlyList<string> columnNames, CancellationToken cancellationToken);
}
