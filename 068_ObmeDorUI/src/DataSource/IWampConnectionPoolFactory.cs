/*
 * Creates an async resource pool of WAMP connections for one data source process connection and UI
 * culture.
 */
using System.Globalization;
using ObmeDor.UI.DataSource.DataSourceProcess;
using Pelvazo.Pooling;

namespace ObmeDor.UI.DataSource;

public interface IWampConnectionPoolFactory
{
    IAsyncResourcePool<IWampConnection> CreatePool(IDataSourceProcessConnectionInfo processConnectionInfo, CultureInfo dataSourceProcessUICulture);
}
