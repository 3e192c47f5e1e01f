/*
 * Declares a service bus event requesting full job progress, carrying a dispatch id.
 */
using Pelvazo.ServiceBus.Api;

namespace ObmeDor.UI.Helper;

public interface IFullJobProgressRequestEvent : IBusEvent {
    string DispatchId { get; }
}
