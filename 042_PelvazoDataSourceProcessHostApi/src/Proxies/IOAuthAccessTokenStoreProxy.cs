/*
 * WAMP contract that fetches a single OAuthTokens value and needs no token name, unlike the
 * multiple-token store.
 */
using System.Threading;
using System.Threading.Tasks;
using WampSharp.V2.Rpc;
using Pelvazo.DataSource.Api.Common.Dto;

namespace Pelvazo.DataSourceProcess.Host.Api.Proxies
{
    public interface IOAuthAccessTokenStoreProxy
    {
        [WampProcedure("IOAuthAccessTokenStoreProxyGet")]
        Task<OAuthTokens> Get(CancellationToken cancellationToken);
    }
}
