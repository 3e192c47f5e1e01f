/*
 * WAMP contract that sends one LogEvent per call and returns no value.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSourceProcess.Host.Api.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Host.Api.Proxies
{
    public interface ILoggerProxy
    {
        [WampProcedure("ILoggerProxyWrite")]
        Task Write(LogEvent logEvent, CancellationToken cancellationToken);
    }
}
