/*
 * Keeps WAMP connection pools, returning an existing pool or adding one for a router info
 * provider, a process connection and a UI culture; SetIdleCleanupDelay accepts a nullable delay.
 */
using System.Globalization;
using ObmeDor.UI.DataSource.DataSourceProcess;
using Pelvazo.Pooling;
using Pelvazo.Web.Core.WebFarm;

namespace ObmeDor.UI.DataSource;

public interface IWampConnectionPools
{
    IAsyncResourcePool<IWampConnection> GetOrAdd(IRouterConnectionInfoProvider routerConnectionInfoProvider, IDataSourceProcessConnectionInfo processConnectionInfo, CultureInfo dataSourceProcessUICulture);
    void SetIdleCleanupDelay(TimeSpan? value);
}
