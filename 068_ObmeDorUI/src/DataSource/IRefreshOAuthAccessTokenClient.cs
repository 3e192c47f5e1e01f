/*
 * Refreshes OAuth tokens for a data source over its proxy connection by sending the refresh token
 * and settings DTO, and returns new OAuthTokens.
 */
using Pelvazo.DataSource.Api.Common.Dto;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IRefreshOAuthAccessTokenClient
{
    Task<OAuthTokens> Refresh(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection settingsDto, string refreshToken, TimeSpan proxyTimeout, CancellationToken cancellationToken);
}
