/*
 * WAMP RPC contract taking a CancellationTokenId, the same id type that PrepareGetData calls
 * accept.
 */
using System.Threading;
using System.Threading.Tasks;
using WampSharp.V2.Rpc;
using Pelvazo.DataSourceProcess.Api.Dto;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface ICancellationProxy
    {
        [WampProcedure("ICancellationProxyCancel")]
        Task Cancel(CancellationTokenId cancellationTokenId, CancellationToken cancellationToken);
    }
}
