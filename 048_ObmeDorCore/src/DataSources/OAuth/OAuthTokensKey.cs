/*
 * A typed string used as a key for OAuth tokens.
 */
using Pelvazo.Primitives;

namespace ObmeDor.Core.DataSources.OAuth;

public class OAuthTokensKey : TypedString
{
    public OAuthTokensKey(string value) : base(value)
    {
    }
}
