/*
 * Gets an IRemoteDataSourceConnection, which is IAsyncDisposable, for the given proxy connection
 * info and Serilog logger.
 */
using Serilog;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IRemoteDataSourceConnectionFactory
{
    Task<IRemoteDataSourceConnection> GetConnection(IDataSourceProxyConnectionInfo connectionInfo, ILogger logger, CancellationToken cancellationToken);
}
