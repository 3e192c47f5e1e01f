/*
 * Session authenticator for one fixed token. The expected token doubles as the authentication id,
 * and the role is set at construction.
 */
namespace Pelvazo.Wamp.Authentication
{
  public class TokenAuthenticator : ISessionAuthenticator
  {
    private readonly IAuthorizer m_Authorizer;
    public IAuthorizer Authorizer { get; private set; }
    public bool IsAuthenticated { get; private set; }
    public string AuthenticationId { get; }

    public AuthenticationMethod AuthenticationMethod => AuthenticationMethod.Token;

    public string AuthenticationRole { get; }


    public TokenAuthenticator(string token, IAuthorizer authorizer, string role)
    {
      m_Authorizer = authorizer;
      AuthenticationId = token;
      AuthenticationRole = role;
    }

    public void Authenticate(string token)
    {
      // Only an exact match sets IsAuthenticated and exposes the authorizer. Until then Authorizer
      // is null, which makes the WampSharp adapter's Authorizer property throw.
      if (token != AuthenticationId)
        return;

      IsAuthenticated = true;
      Authorizer = m_Authorizer;
    }
  }
}
