/*
 * Authenticates with an authorization code and extra parameters, then updates the tokens of a data
 * source resource under the given token id.
 */
using GarmeFen.Core.OAuthTokens;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.DataSource;

public interface IOAuthTokensResourceUpdater
{
    Task AuthenticateAndUpdateTokens(string authorizationCode, IDataSourceResource dataSourceResource, Dictionary<string, string> extraParameters, OAuthTokenId tokenId, CancellationToken cancellationToken);
}
