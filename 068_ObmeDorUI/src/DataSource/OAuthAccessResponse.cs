using GarmeFen.Core.OAuthTokens;
using Pelvazo.Collections;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// What a data source's authorization-code exchange gives back: the tokens and, where the provider names one, the
/// user who authorized them.
/// </summary>
public class OAuthAccessResponse
{
    public OAuthAccessResponse(OAuthTokens tokens, Maybe<OAuthUser> authorizingUser)
    {
        Tokens = tokens;
        User = authorizingUser;
    }

    public OAuthTokens Tokens { get; }

    public Maybe<OAuthUser> User { get; }
}
