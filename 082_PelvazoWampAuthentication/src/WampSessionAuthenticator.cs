/*
 * Bridges an ISessionAuthenticator into WampSharp's session authenticator base class. The router
 * passes the client's signature to Authenticate, which forwards it as the token. On success with
 * the token method, it fills the welcome details with provider "token" and the session's role. The
 * other overrides read straight through to the wrapped authenticator.
 */
using System;
using WampSharp.V2.Authentication;
using WampSharp.V2.Core.Contracts;

namespace Pelvazo.Wamp.Authentication
{
  internal class WampSessionAuthenticator : WampSharp.V2.Authentication.WampSessionAuthenticator
  {
    private readonly ISessionAuthenticator m_Authenticator;

    public WampSessionAuthenticator(ISessionAuthenticator authenticator)
    {
      m_Authenticator = authenticator;
    }

    public override void Authenticate(string signature, AuthenticateExtraData extra)
    {
      // The signature is the token the client sent in reply to the challenge, as
      // ClientTokenAuthenticator supplies it.
      m_Authenticator.Authenticate(signature);

      var authenticator = m_Authenticator;
      // Without a match, WelcomeDetails is not assigned here and IsAuthenticated stays false.
      if (authenticator != null && authenticator.IsAuthenticated &&
          authenticator.AuthenticationMethod == Pelvazo.Wamp.Authentication.AuthenticationMethod.Token)
      {
        WelcomeDetails = new WelcomeDetails()
        {
          AuthenticationProvider = "token", AuthenticationRole = m_Authenticator.AuthenticationRole
        };
      }
    }

    // This one may throw AuthenticationException if not authenticated yet
    public override IWampAuthorizer Authorizer =>
      new WampAuthorizer(m_Authenticator.Authorizer ??
                         throw new AuthenticationException("Session Authenticator may not have been Authenticated"));

    public override bool IsAuthenticated => m_Authenticator.IsAuthenticated;
    public override string AuthenticationId => m_Authenticator.AuthenticationId;
    public override string AuthenticationMethod => Convert(m_Authenticator.AuthenticationMethod);

    private static string Convert(AuthenticationMethod authenticationMethod)
    {
      switch (authenticationMethod)
      {
        case Pelvazo.Wamp.Authentication.AuthenticationMethod.None:
          return "none";
        case Pelvazo.Wamp.Authentication.AuthenticationMethod.Token:
          return "token";
        default:
          // Only None and Token map to strings; any other enum value throws
          // ArgumentOutOfRangeException.
          throw new ArgumentOutOfRangeException(nameof(authenticationMethod), authenticationMethod, null);
      }
    }
  }
}
