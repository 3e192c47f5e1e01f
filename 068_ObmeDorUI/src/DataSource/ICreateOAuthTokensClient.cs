/*
 * Declares an asynchronous request for an OAuthAccessTokenResponse through a data source proxy,
 * given a redirect URL and a state string. Unlike the named-token client, it takes no
 * authorization code, and its code verifier may be null.
 */
using System.Threading;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface ICreateOAuthTokensClient
{
    Task<OAuthAccessTokenResponse> GetAccessToken(IDataSourceProxyConnectionInfo dataSource,
        DataSourceSettingCollection dataSourceSettingsDto,
        string redirectUrl,
        string state,
        string? codeVerifier,
        System.TimeSpan proxyTimeout,
        CancellationToken cancellationToken);
}
