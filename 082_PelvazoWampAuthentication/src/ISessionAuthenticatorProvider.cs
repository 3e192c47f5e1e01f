/*
 * Matches realms and builds one session authenticator per connecting client.
 */
namespace Pelvazo.Wamp.Authentication
{
  public interface ISessionAuthenticatorProvider
  {
    bool SupportsRealm(string realm);
    ISessionAuthenticator Create(IClientDetails client);
  }
}
