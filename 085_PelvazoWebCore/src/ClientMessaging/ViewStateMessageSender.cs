/*
 * Sends client events to one view state within one session, using the session id fixed at
 * construction and the view state's key.
 */
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core.ClientMessaging
{
  public class ViewStateMessageSender : IViewStateMessageSender
  {
    private IClientMessageSender _clientMessageSender;
    private IViewState _viewState;
    private SessionId _sessionId;

    public ViewStateMessageSender(IClientMessageSender clientMessageSender, IViewState viewState, SessionId sessionId)
    {
      _clientMessageSender = clientMessageSender;
      _viewState = viewState;
      _sessionId = sessionId;
    }

    public void SendEvent(IClientEvent data)
    {
      // The key is read from the view state on every call, so a changed key applies to the next
      // event sent.
      _clientMessageSender.SendEventToViewState(_sessionId, _viewState.ViewStateKey, data);
    }
  }
}
