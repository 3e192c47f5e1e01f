/*
 * Authorizer that allows every register, call, publish and subscribe request for any URI, giving
 * the session full access on its realm.
 */
namespace Pelvazo.Wamp.Authentication
{
  public class PermissiveAuthorizer : IAuthorizer
  {
    public bool CanRegister(string procedure)
    {
      return true;
    }

    public bool CanCall(string procedure)
    {
      return true;
    }

    public bool CanPublish(string topicUri)
    {
      return true;
    }

    public bool CanSubscribe(string topicUri)
    {
      return true;
    }
  }
}
