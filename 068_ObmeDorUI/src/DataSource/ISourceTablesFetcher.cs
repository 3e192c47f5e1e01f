/*
 * Fetches table metadata for a configured data source; the alias pins ISourceTable to the
 * RemoteDataSourceCommon interface.
 */
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon;
using ISourceTable = ObmeDor.UI.DataSource.RemoteDataSourceCommon.ISourceTable;

namespace ObmeDor.UI.DataSource;

public interface ISourceTablesFetcher
{
    Task<IReadOnlyList<ISourceTable>> FetchSourceTables(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
}
