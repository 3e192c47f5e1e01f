/*
 * Declares one WAMP procedure that sends a Unix time as a long and returns a long.
 */
using System.Threading;
using System.Threading.Tasks;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IPingProxy
    {
        [WampProcedure("IPingProxyPing")]
        Task<long> Ping(long unixTime, CancellationToken cancellationToken);
    }
}
