/*
 * Per-session permission checks on procedure and topic URIs, adapted to WampSharp by
 * WampAuthorizer.
 */
namespace Pelvazo.Wamp.Authentication
{
  public interface IAuthorizer
  {
    bool CanRegister(string procedure);
    bool CanCall(string procedure);
    bool CanPublish(string topicUri);
    bool CanSubscribe(string topicUri);
  }
}
