/*
 * Creates a new LoggerProxy for each call, binding the given logger to the one shared log event
 * converter. The factory itself is registered as a single instance.
 */
namespace ObmeDor.UI.DataSource.Proxy;

using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

[SingleInstance(As = new[] { typeof(ILoggerProxyFactory) })]
public class LoggerProxyFactory : ILoggerProxyFactory
{
    private readonly ILogEventConverter logEventConverter;

    public LoggerProxyFactory(ILogEventConverter logEventConverter)
    {
        this.logEventConverter = logEventConverter;
    }

    public ILoggerProxy CreateProxy(ILogger logger)
    {
        return new LoggerProxy(logger, this.logEventConverter);
    }
}
