/*
 * Sends dispatch messages to one session's group, fixed at construction, straight through the
 * client message sender rather than over the service bus.
 */
using Pelvazo.Web.Core;

namespace ObmeDor.UI.ClientMessaging;

public class SignalRSessionClientMessenger : ClientMessenger
{
	private readonly IClientMessageSender clientMessageSender;
	private readonly SessionId sessionId;

	public SignalRSessionClientMessenger
	(
		IClientMessageSender clientMessageSender,
		SessionId sessionId
	)
	{
		this.clientMessageSender = clientMessageSender;
		this.sessionId = sessionId;
	}

	public override void SendMessage
	(
		string dispatchId,
		object data
	)
	{
		// The data is wrapped as given, with no JSON round trip.
		var message = BuildMessage(data, dispatchId);

		clientMessageSender.SendDispatchMessageToSessionGroup(sessionId, message);
	}
}
