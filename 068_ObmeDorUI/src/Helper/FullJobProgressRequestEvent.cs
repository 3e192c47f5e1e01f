/*
 * A service-bus event that carries only a dispatch id.
 */
using Pelvazo.ServiceBus.Api;

namespace ObmeDor.UI.Helper;

public class FullJobProgressRequestEvent : IFullJobProgressRequestEvent, IBusEvent
{
    public string DispatchId { get; set; }
}
