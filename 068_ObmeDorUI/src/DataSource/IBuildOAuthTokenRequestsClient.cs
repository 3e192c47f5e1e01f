/*
 * Declares asynchronous builders for OAuth refresh and revoke requests against a data source proxy
 * connection, each bounded by a TimeSpan timeout and a CancellationToken. The revoke builder needs
 * both the refresh token and the access token, while the refresh builder needs only the refresh
 * token.
 */
using System.Threading;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IBuildOAuthTokenRequestsClient
{
    Task<RefreshRequest> BuildRefreshRequest(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection settingsDto, string refreshToken, System.TimeSpan timeout, CancellationToken cancellationToken);

    Task<OAuthHttpRequest> BuildRevokeRequest(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection settingsDto, string refreshToken, string accessToken, System.TimeSpan timeout, CancellationToken cancellationToken);
}
