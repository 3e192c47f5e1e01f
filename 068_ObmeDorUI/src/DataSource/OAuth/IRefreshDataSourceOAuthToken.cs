/*
 * Refreshes the OAuth token of a data source resource asynchronously.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.DataSource.OAuth;

public interface IRefreshDataSourceOAuthToken
{
    Task Refresh(IDataSourceResource datasource, CancellationToken cancellationToken);
}
