/*
 * Service bus event carrying a JSON message and its dispatch id.
 */
using Pelvazo.ServiceBus.Api;

namespace ObmeDor.UI.ClientMessaging {
	public interface ISignalRBroadcastEvent : IBusEvent {
		string JsonMessage { get; }
		string DispatchId { get; }
	}
}
