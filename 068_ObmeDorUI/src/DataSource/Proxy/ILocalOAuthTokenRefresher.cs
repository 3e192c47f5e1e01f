/*
 * Refreshes OAuth tokens locally from a refresh token and a settings collection; the alias selects
 * the GarmeFen RefreshToken type, and IRemoteOAuthTokenRefresher has the same shape for the remote
 * case.
 */
using GarmeFen.Core.OAuthTokens;
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.DataSources.OAuth;
using RefreshToken = GarmeFen.Core.OAuthTokens.RefreshToken;

namespace ObmeDor.UI.DataSource.Proxy;

public interface ILocalOAuthTokenRefresher
{
    Task<NewOAuthTokens> LocalRefreshTokens(RefreshToken refreshToken, DataSourceSettingCollection settings,
        CancellationToken cancellationToken);
}
