/*
 * Declares an asynchronous exchange of an authorization code for a NamedAccessTokenResponse
 * through a data source proxy. Extra parameters are passed as string pairs, and the code verifier
 * may be null. The call is bounded by a proxy timeout and a CancellationToken.
 */
using System.Collections.Generic;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface ICreateNamedOAuthTokensClient
{
    Task<NamedAccessTokenResponse> GetAccessToken(IDataSourceProxyConnectionInfo dataSource,
        DataSourceSettingCollection dataSourceSettingsDto,
        string authorizationCode,
        IDictionary<string,string> extraParameters,
        string redirectUrl,
        string? codeVerifier,
        System.TimeSpan proxyTimeout,
        CancellationToken cancellationToken);
}
