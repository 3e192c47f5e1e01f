/*
 * Declares a provider that asynchronously returns the virtual table ids linked to a table of a
 * configured data source, without package scoping.
 */
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;

namespace ObmeDor.UICore;

public interface ITableDependenciesProvider
{
    Task<IReadOnlyList<VirtualTableId>> Get(IConfiguredDataSource dataSource, VirtualTableId tableId, CancellationToken cancellationToken);
}
