using System.Globalization;
using ObmeDor.UI.DataSource.DataSourceProcess;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// Creates connections to a data source process for a given UI culture.
/// </summary>
public interface IWampConnectionFactory
{
    /// <summary>
    /// Retrieve a connection.
    /// </summary>
    /// <returns>The returned connection is on loan and you must return it to the pool using DisposeAsync when done, which in concert with this IAsyncDisposable's Dispose will release any resource.</returns>
    Task<IWampConnection> GetConnection(IDataSourceProcessConnectionInfo processConnectionInfo, CultureInfo dataSourceProcessUICulture, CancellationToken cancellationToken);
}
