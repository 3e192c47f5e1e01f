/*
 * Gets a WAMP connection for a data source process connection and UI culture, with the same
 * signature as IWampConnectionFactory.GetConnection.
 */
using System.Globalization;
using ObmeDor.UI.DataSource.DataSourceProcess;

namespace ObmeDor.UI.DataSource;

public interface IWampConnectionProvider
{
    Task<IWampConnection> GetConnection(IDataSourceProcessConnectionInfo processConnectionInfo, CultureInfo dataSourceProcessUICulture, CancellationToken cancellationToken);
}
