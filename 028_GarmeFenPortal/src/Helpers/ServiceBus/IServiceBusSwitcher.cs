/*
 * Offers a single Reconnect call for switching service buses.
 */
namespace GarmeFen.Portal.Helpers.ServiceBus;

public interface IServiceBusSwitcher
{
    void Reconnect();
}
