/*
 * WAMP RPC contract that builds OAuth refresh and revoke requests from data source settings and
 * tokens. The revoke result is nullable, so callers must handle getting no request back.
 */
using System.Threading;
using System.Threading.Tasks;
using WampSharp.V2.Rpc;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;

namespace Pelvazo.DataSourceProcess.Api.Proxies;

public interface IBuildOAuthTokenRequestsProxy
{
    [WampProcedure("IBuildOAuthTokenRequestsProxyBuildRefreshRequest")]
    Task<RefreshRequest> BuildRefreshRequest(DataSourceSettingCollection settings, string refreshToken, CancellationToken cancellationToken);

    [WampProcedure("IBuildOAuthTokenRequestsProxyBuildRevokeRequest")]
    Task<OAuthHttpRequest?> BuildRevokeRequest(DataSourceSettingCollection settings, string refreshToken, string accessToken, CancellationToken cancellationToken);
}
