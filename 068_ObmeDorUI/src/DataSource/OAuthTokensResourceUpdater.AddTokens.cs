using System.Linq;
using GarmeFen.Core.OAuthTokens;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.DataSource;

// The half of OAuthTokensResourceUpdater that no file held (written from its one call in RequestAccessAndUpdateState and
// from the token repository and data source state it works with).
public partial class OAuthTokensResourceUpdater
{
    /// <summary>
    /// Fills the pending tokens the sign-in created under <paramref name="tokenId"/> and makes the data source use
    /// them: a token of the same name that the data source held before is replaced.
    /// </summary>
    private void AddTokensToDataSource(IDataSourceResource dataSourceResource, UserAuthorizedTokens tokens, string name,
        OAuthTokenId tokenId)
    {
        _oAuthTokensRepository.SetInitialTokens(tokens, name, tokenId);

        var data = dataSourceResource.Data;
        data.OAuthTokens = data.OAuthTokens
            .Where(t => t != tokenId && _oAuthTokensRepository.GetTokenName(t) != name)
            .Append(tokenId)
            .ToList();
    }
}
