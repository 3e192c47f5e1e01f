/*
 * Gets OAuth tokens with no input other than a cancellation token.
 */
using Pelvazo.DataSource.Api.Common.Dto;

namespace ObmeDor.UI.DataSource;

public interface ISageX3CloudOAuthTokenProvider
{
    Task<OAuthTokens> GetToken(CancellationToken cancellationToken);
}
