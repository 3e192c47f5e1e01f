/*
 * Router-side entry point for WAMP authentication. For each connecting client it picks the
 * provider for the client's realm, asks that provider for an ISessionAuthenticator built from the
 * client's details, and wraps the result for WampSharp. A failure at any step becomes a
 * cannot-authenticate WampAuthenticationException, so the client is refused.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using WampSharp.V2.Authentication;
using WampSharp.V2.Core.Contracts;

namespace Pelvazo.Wamp.Authentication
{
  public class RouterAuthenticationFactory : IWampSessionAuthenticatorFactory
  {
    private readonly IEnumerable<ISessionAuthenticatorProvider> m_AuthenticationProviders;

    public RouterAuthenticationFactory(IEnumerable<ISessionAuthenticatorProvider> authenticationProviders)
    {
      m_AuthenticationProviders = authenticationProviders;
    }

    // This method is invoked per WAMP client connection. It may use information about 
    // the realm and incoming session for deciding about allowing/denying authentication.
    public IWampSessionAuthenticator GetSessionAuthenticator(WampPendingClientDetails details, 
      IWampSessionAuthenticator transportAuthenticator)
    {
      // If no provider is returned for the realm, the client is refused with Invalid realm.
      var authProvider = m_AuthenticationProviders.SingleOrDefaultIfMore(auth => auth.SupportsRealm(details.Realm))
                         ?? throw new WampAuthenticationException("Invalid realm",
                           WampErrors.CannotAuthenticate);

      try
      {
        // A provider may return null or throw AuthenticationException. Both refuse the session;
        // the exception case keeps its original message.
        var sessionAuthenticator = authProvider.Create(new ClientDetails(details)) ??
                                   throw new WampAuthenticationException("Invalid authenticator",
                                     WampErrors.CannotAuthenticate);
        return new WampSessionAuthenticator(sessionAuthenticator);
      }
      catch (AuthenticationException e)
      {
        throw new WampAuthenticationException(e.Message, WampErrors.CannotAuthenticate);
      }
    }
  }

  internal class ClientDetails : IClientDetails
  {
    private readonly WampPendingClientDetails m_Details;

    public ClientDetails(WampPendingClientDetails details)
    {
      m_Details = details;
    }

    public string Realm => m_Details.Realm;

    /// <summary>
    /// A hello with no authentication method list gives null, which compares false, so that client
    /// counts as not supporting tokens.
    /// </summary>
    public bool SupportsTokenAuthentication => m_Details.HelloDetails.AuthenticationMethods?.Contains("token") == true;
  }
}
