/*
 * WAMP RPC contract that turns an authorization code, redirect URL and code verifier, under the
 * given settings, into OAuth tokens plus the authorizing user.
 */
using System.Threading;
using System.Threading.Tasks;
using WampSharp.V2.Rpc;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;

namespace Pelvazo.DataSourceProcess.Api.Proxies;

public interface ICreateOAuthTokensProxy
{
    [WampProcedure("ICreateOAuthTokensProxyGetAccessToken")]
    Task<OAuthAccessTokenResponse> GetAccessToken(DataSourceSettingCollection settings, string authorizationCode, string redirectUrl, string codeVerifier, CancellationToken cancellationToken);
}
