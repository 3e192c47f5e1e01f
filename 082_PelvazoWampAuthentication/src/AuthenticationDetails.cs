/*
 * Immutable record pairing one accepted token with the authorizer and role that a session receives
 * once it presents that token.
 */
namespace Pelvazo.Wamp.Authentication
{
  public class AuthenticationDetails
  {
    public AuthenticationDetails(string token, IAuthorizer authorizer, string authenticationRole)
    {
      Token = token;
      Authorizer = authorizer;
      AuthenticationRole = authenticationRole;
    }

    public string Token { get; }
    public IAuthorizer Authorizer { get; }
    public string AuthenticationRole { get; }
  }
}
