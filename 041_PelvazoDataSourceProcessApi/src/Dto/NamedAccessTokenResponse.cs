/*
 * OAuth token results: the tokens and the authorizing user's display name, optionally wrapped in a
 * record that adds a token name.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public record NamedAccessTokenResponse(OAuthAccessTokenResponse Token, string TokenName);

    public sealed class OAuthAccessTokenResponse
    {
        public Pelvazo.DataSource.Api.Common.Dto.OAuthTokens Tokens { get; set; }
        public OAuthUser AuthorizingUser { get; set; }
    }

    public sealed class OAuthUser
    {
        public string DisplayName { get; set; }
    }
}
