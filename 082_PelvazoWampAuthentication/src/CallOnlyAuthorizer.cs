/*
 * Authorizer that lets a session call any procedure but refuses every registration, publication
 * and subscription, whatever the URI.
 */
namespace Pelvazo.Wamp.Authentication
{
  public class CallOnlyAuthorizer : IAuthorizer
  {
    public bool CanRegister(string procedure)
    {
      return false;
    }

    public bool CanCall(string procedure)
    {
      return true;
    }

    public bool CanPublish(string topicUri)
    {
      return false;
    }

    public bool CanSubscribe(string topicUri)
    {
      return false;
    }
  }
}
