/*
 * WAMP contract marked Obsolete that writes one LogEvent per call; its procedure name differs from
 * ILoggerProxy's, so the two are separate procedures.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSourceProcess.Host.Api.Dto;
using WampSharp.V2.Rpc;
using System;

namespace Pelvazo.DataSourceProcess.Host.Api.Proxies
{
    [Obsolete("Not used in data sources any more, requires major version bump on all data sources if remove")]
    public interface ILegacyLoggerProxy
    {
        [WampProcedure("ILegacyLoggerProxyWrite")]
        Task Write(LogEvent logEvent, CancellationToken cancellationToken);
    }
}
