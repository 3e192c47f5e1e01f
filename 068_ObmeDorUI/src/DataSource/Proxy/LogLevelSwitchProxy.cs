namespace ObmeDor.UI.DataSource.Proxy;

using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog.Events;
using GarmeFen.Core.Logging;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using Pelvazo.Threading.Tasks;

[SingleInstance(As = new[] { typeof(ILogLevelSwitchProxy) })]
public class LogLevelSwitchProxy : ILogLevelSwitchProxy
{
    private readonly ILoggerControl loggerControl;

    public LogLevelSwitchProxy(ILoggerControl loggerControl)
    {
        this.loggerControl = loggerControl;
    }

    // Result is already complete, so no cancellation check is made.
    public Task<LogEventLevel> GetLogLevel(CancellationToken cancellationToken)
    {
        // Translate PELVAZO's internal logging enum model into the DataSourceProcess's model.
        // Maps all values other than Debug to Information on the assumption that Debug is the
        // only noisy log level used to troubleshoot problems.
        return (this.loggerControl.MinimumLogLevel == LogEventLevel.Debug ? LogEventLevel.Debug : LogEventLevel.Information).AsTask();
    }
}
