using System.Linq;

namespace ObmeDor.UI.DataSourceMetadata.Validation;

public partial class DataSourceOAuthTokenNotRevokedValidationRule
{
    /// <summary>
    /// Fails once any of the data source's stored tokens has been revoked (see ClearDataSourceOAuthStateCommand).
    /// </summary>
    public bool? Validate()
    {
        return !_dataSource.OAuthTokens.Any(tokenId => _oAuthTokensRepository.GetOAuthTokens(tokenId).Revoked);
    }
}
