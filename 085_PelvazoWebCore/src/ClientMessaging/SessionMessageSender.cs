/*
 * Sends a client event to the session group of whichever session the session context reports at
 * the moment of sending, and is registered as a single instance behind ISessionMessageSender.
 */
using Pelvazo.Web.Core.Api;
using Autofac.AttributeExtensions;

namespace Pelvazo.Web.Core.ClientMessaging
{
  [SingleInstance(As = new[] { typeof(ISessionMessageSender) })]
  public class SessionMessageSender : ISessionMessageSender
  {
    private IClientMessageSender _clientMessageSender;
    private ISessionContext _sessionContext;

    public SessionMessageSender(IClientMessageSender clientMessageSender, ISessionContext sessionContext)
    {
      _clientMessageSender = clientMessageSender;
      _sessionContext = sessionContext;
    }

    public void SendEvent(IClientEvent data)
    {
      var sessionId = _sessionContext.SessionId;
      // If there is no current session id, the event is dropped without an error and nothing is
      // sent.
      if (sessionId != null)
      {
        _clientMessageSender.SendEventToSessionGroup(sessionId, data);
      }
    }
  }
}
