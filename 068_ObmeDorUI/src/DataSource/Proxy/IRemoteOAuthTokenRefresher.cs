/*
 * Refreshes OAuth tokens remotely from a refresh token and a settings collection, with the same
 * signature as ILocalOAuthTokenRefresher.
 */
using GarmeFen.Core.OAuthTokens;
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.DataSources.OAuth;
using RefreshToken = GarmeFen.Core.OAuthTokens.RefreshToken;

namespace ObmeDor.UI.DataSource.Proxy;

public interface IRemoteOAuthTokenRefresher
{
    Task<NewOAuthTokens> RemoteRefreshTokens(RefreshToken refreshToken, DataSourceSettingCollection settings,
        CancellationToken cancellationToken);
}
