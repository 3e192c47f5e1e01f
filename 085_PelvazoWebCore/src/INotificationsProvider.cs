/*
 * Implementations return the notification events for one user as a sequence.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core
{
    [RegisterAllImplementations]
    public interface INotificationsProvider
    {
        IEnumerable<NotificationEvent> NotificationsForUser(GarmeFen.Core.Security.User user);
	}
}
