/*
 * WAMP contract for named OAuth token sets: GetTokenNames returns an array of names, and Get
 * fetches the OAuthTokens for one given name.
 */
using System.Threading;
using System.Threading.Tasks;
using WampSharp.V2.Rpc;
using Pelvazo.DataSource.Api.Common.Dto;

namespace Pelvazo.DataSourceProcess.Host.Api.Proxies
{
    public interface IOAuthMultipleAccessTokenStoreProxy
    {
        [WampProcedure("IOAuthMultipleAccessTokenStoreProxyGet")]
        Task<OAuthTokens> Get(string tokenName, CancellationToken cancellationToken);

        [WampProcedure("IOAuthMultipleAccessTokenStoreProxyGetTokenNames")]
        Task<string[]> GetTokenNames(CancellationToken token);
    }
}
