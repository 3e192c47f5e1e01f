/*
 * Session authenticator that accepts any of several configured tokens. On a match it takes the
 * authorizer and role from that token's entry and uses the token itself as the authentication id.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Wamp.Authentication
{
  public class MultipleTokenAuthenticator : ISessionAuthenticator
  {
    private readonly IReadOnlyList<AuthenticationDetails> m_TokenDetails;
    public IAuthorizer Authorizer { get; private set; }
    public bool IsAuthenticated { get; private set; }
    public string AuthenticationId { get; private set; }

    public AuthenticationMethod AuthenticationMethod => AuthenticationMethod.Token;

    public string AuthenticationRole { get; private set; }

    public MultipleTokenAuthenticator(IReadOnlyList<AuthenticationDetails> tokenDetails)
    {
      m_TokenDetails = tokenDetails;
      // Until a token matches, the id and role are empty and Authorizer stays null.
      AuthenticationId = string.Empty;
      AuthenticationRole = string.Empty;
    }

    public void Authenticate(string token)
    {
      var details = m_TokenDetails.FirstOrDefault(d => d.Token == token);
      // A null token is rejected even if an entry has a null Token. A miss leaves earlier state
      // alone: with entry {"a", Gateway}, calling Authenticate("b") after Authenticate("a") still
      // reports role Gateway.
      if (details == null || token == null)
        return;

      AuthenticationId = token;
      IsAuthenticated = true;
      Authorizer = details.Authorizer;
      AuthenticationRole = details.AuthenticationRole;
    }
  }
}
