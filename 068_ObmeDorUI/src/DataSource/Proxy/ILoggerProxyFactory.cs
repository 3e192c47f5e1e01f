/*
 * Wraps a Serilog logger as a host API logger proxy.
 */
using Serilog;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;

namespace ObmeDor.UI.DataSource.Proxy;

public interface ILoggerProxyFactory
{
    ILoggerProxy CreateProxy(ILogger logger);
}
