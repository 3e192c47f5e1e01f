/*
 * Builds the OAuth tokens to keep after a refresh. It reuses the previously stored refresh token
 * when the refreshed response carries none, and logs at debug level whether the stored or the new
 * token was used.
 */
namespace ObmeDor.UI.DataSource;

using Autofac.AttributeExtensions;
using GarmeFen.Core.OAuthTokens;
using Core.DataSources.OAuth;
using Serilog;
using OAuthTokens = GarmeFen.Core.OAuthTokens.OAuthTokens;
using RefreshToken = GarmeFen.Core.OAuthTokens.RefreshToken;

[SingleInstance(As = new[] { typeof(IDataSourceRefreshTokenValidator) })]
public class DataSourceRefreshTokenValidator : IDataSourceRefreshTokenValidator
{
    private readonly ILogger logger;

    public DataSourceRefreshTokenValidator(ILogger logger)
        => this.logger = logger;
    
    public OAuthTokens GetValidRefreshToken(NewOAuthTokens refreshedTokens, RefreshToken previousRefreshToken)
    {
        // A default RefreshToken means none came back. The with expression replaces only that
        // field, so the expiry seconds and received time still come from the refreshed response.
        var (updatedRefreshTokens, tokenType) = refreshedTokens.RefreshToken == default
            ? (refreshedTokens with { RefreshToken = previousRefreshToken }, "stored")
            : (refreshedTokens, "new");
        
        this.logger.Debug("Returning {TokenType} refresh token", tokenType);
        return new OAuthTokens(
            updatedRefreshTokens.AccessToken,
            updatedRefreshTokens.AccessTokenExpiresInSeconds,
            updatedRefreshTokens.RefreshToken,
            updatedRefreshTokens.RefreshTokenExpiresInSeconds,
            updatedRefreshTokens.ReceivedTime);
    }
}
