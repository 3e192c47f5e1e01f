/*
 * Gives an access token string its own type, built on TypedString.
 */
using Pelvazo.Primitives;

namespace GarmeFen.Core.OAuthTokens;

public class AccessToken : TypedString
{
  public AccessToken(string value) : base(value) { }
}
