using Newtonsoft.Json.Linq;
using Pelvazo.JsonSerialization;
using Pelvazo.ServiceBus.Api;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.ClientMessaging;

public class SignalRClientMessenger : ClientMessenger,
									   IBusEventListener<ISignalRBroadcastEvent>
{
	private readonly IClientMessageSender clientMessageSender;
	private readonly IServiceBus serviceBus;

	public SignalRClientMessenger
	(
		IClientMessageSender clientMessageSender,
		IServiceBus serviceBus
	)
	{
		this.clientMessageSender = clientMessageSender;
		this.serviceBus = serviceBus;
	}

	public override void SendMessage
	(
		string dispatchId,
		object data
	)
	{
		// for this reference: https://stackoverflow.com/questions/32785629/json-net-nested-object-place-object-to-json-string

		var json = data.PelvazoToClientJson();

		// Goes through the bus rather than straight to clients so every server, this one included,
		// relays the message to its own connections.
		serviceBus.Broadcast
		(
			new SignalRBroadcastEvent
			{
				DispatchId = dispatchId,
				JsonMessage = json
			}
		);
	}

	public void Handle(ISignalRBroadcastEvent signalRBroadcastEvent)
	{
		// Parses back into a JToken so the payload nests as JSON, not as a quoted string, in
		// the outgoing message.
		var jsonObject = JToken.Parse(signalRBroadcastEvent.JsonMessage);

		var message = BuildMessage(jsonObject, signalRBroadcastEvent.DispatchId);

		clientMessageSender.BroadcastDispatchMessage(message);
	}
}
