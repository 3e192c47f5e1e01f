/*
 * Listens for notification messages on the service bus and relays each one to clients. It is
 * registered as a single instance.
 */
using Autofac.AttributeExtensions;
using Pelvazo.ServiceBus.Api;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers.Notifications
{
    [SingleInstance(As = new[] { typeof(IBusEventListener<INotificationMessage>)})]
    public class NotificationMessageHandler : IBusEventListener<INotificationMessage>
    {
        private IClientMessageSender _messageSender;

        public NotificationMessageHandler(IClientMessageSender messageSender)
        {
            _messageSender = messageSender;
        }

        public void Handle(INotificationMessage busEvent)
        {
            // Both fields are copied unchanged into a fresh NotificationEvent, which is handed to
            // Broadcast.
            _messageSender.Broadcast(new NotificationEvent(){ Message = busEvent.Message, LocalizedMessageName = busEvent.LocalizedMessageName});
        }
    }
}
