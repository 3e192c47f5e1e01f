/*
 * Declares one WAMP procedure that takes data source settings and a refresh token string and
 * returns OAuthTokens.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IRefreshOAuthAccessTokenProxy
    {
        [WampProcedure("IRefreshOAuthAccessTokenProxyRefresh")]
        Task<OAuthTokens> Refresh(
            DataSourceSettingCollection settings,
            string refreshToken,
            CancellationToken cancellationToken);
    }
}
