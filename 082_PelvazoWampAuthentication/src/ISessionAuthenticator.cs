/*
 * Server-side token check for one session; WampSessionAuthenticator reads its state after calling
 * Authenticate.
 */
namespace Pelvazo.Wamp.Authentication
{
  public interface ISessionAuthenticator
  {
    void Authenticate(string token);
    IAuthorizer Authorizer { get; }
    bool IsAuthenticated { get; }
    string AuthenticationId { get; }
    string AuthenticationRole { get; }
    AuthenticationMethod AuthenticationMethod { get; }
  }
}
