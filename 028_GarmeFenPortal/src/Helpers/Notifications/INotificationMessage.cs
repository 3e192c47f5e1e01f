/*
 * Bus event carrying a message and a localized message name.
 */
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Helpers.Notifications;

public interface INotificationMessage : IBusEvent
{
    string Message { get; }
    string LocalizedMessageName { get; }
}
