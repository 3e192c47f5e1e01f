/*
 * WAMP RPC contract that turns an authorization code, redirect URL and code verifier into tokens
 * returned with a token name. Unlike ICreateOAuthTokensProxy, it also passes extra parameters as a
 * string dictionary.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using WampSharp.V2.Rpc;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface ICreateNamedOAuthTokensProxy
    {
        [WampProcedure("ICreateNamedOAuthTokensProxyGetAccessToken")]
        Task<NamedAccessTokenResponse> GetAccessToken(DataSourceSettingCollection settings, string authorizationCode, IDictionary<string, string> extraParameters, string redirectUrl, string codeVerifier, CancellationToken cancellationToken);
    }
}
