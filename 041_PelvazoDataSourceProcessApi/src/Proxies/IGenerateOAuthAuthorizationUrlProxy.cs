/*
 * Declares one WAMP procedure that builds an OAuth authorization URL string from the data source
 * settings and the caller's redirect URL, state and code verifier values.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IGenerateOAuthAuthorizationUrlProxy
    {
        [WampProcedure("IGenerateOAuthAuthorizationUrlProxyGetAuthorizationUrl")]
        Task<string> GetAuthorizationUrl(
            DataSourceSettingCollection settings,
            string redirectUrl,
            string state,
            string codeVerifier,
            CancellationToken cancellationToken);
    }
}
