using System.Globalization;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.DataSourceProcess;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// Hands out pooled connections to a data source process, keyed by process and culture.
/// </summary>
public interface IPoolingWampConnectionFactory
{
    /// <summary>
    /// Retrieve a connection.
    /// </summary>
    /// <returns>The returned connection is on loan and you must return it to the pool using DisposeAsync when done, which in concert with this IAsyncDisposable's Dispose will release any resource.</returns>
    Task<IWampConnection> GetConnection(IDataSourceProcessConnectionInfo processConnectionInfo, CultureInfo dataSourceProcessUICulture, CancellationToken cancellationToken);
}
