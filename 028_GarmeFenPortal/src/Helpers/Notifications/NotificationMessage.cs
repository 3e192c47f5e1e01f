
/*
 * Immutable carrier of a notification's text and its localized message name, both fixed at
 * construction.
 */
namespace GarmeFen.Portal.Helpers.Notifications
{
    public class NotificationMessage : INotificationMessage
    {
        public string Message { get; }
        public string LocalizedMessageName { get; }

        public NotificationMessage(string message, string localizedMessageName)
        {
            Message = message;
            LocalizedMessageName = localizedMessageName;
        }
    }
}
