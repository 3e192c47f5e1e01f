/*
 * Queries a log level over WAMP and returns Serilog's LogEventLevel, not this assembly's
 * LogEventLevelDto.
 */
using System.Threading;
using System.Threading.Tasks;
using WampSharp.V2.Rpc;
using Serilog.Events;

namespace Pelvazo.DataSourceProcess.Host.Api.Proxies
{
    public interface ILogLevelSwitchProxy
    {
        [WampProcedure("ILogLevelSwitchProxyGetLogLevel")]
        Task<LogEventLevel> GetLogLevel(CancellationToken cancellationToken);
    }
}
