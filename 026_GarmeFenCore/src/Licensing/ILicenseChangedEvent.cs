using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core.Licensing
{
    /// <summary>
    /// Bus event: the installed licence changed; carries no data.
    /// </summary>
    public interface ILicenseChangedEvent : IBusEvent
    {
    }
}
