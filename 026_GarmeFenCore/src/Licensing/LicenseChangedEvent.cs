/*
 * Payload-free event class that implements both the license-changed event interface and the
 * service bus event interface, so subscribers learn only that it was raised.
 */
using Autofac;
using Autofac.AttributeExtensions;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core.Licensing
{
    public class LicenseChangedEvent : ILicenseChangedEvent, IBusEvent
    {
    }
}
