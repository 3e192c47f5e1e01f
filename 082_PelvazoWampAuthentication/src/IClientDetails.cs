/*
 * Facts about a connecting client that providers read when creating a session authenticator.
 */
namespace Pelvazo.Wamp.Authentication
{
  public interface IClientDetails
  {
    string Realm { get; }
    bool SupportsTokenAuthentication { get; }
  }
}
