/*
 * Serves a GET endpoint that returns the current user's notification events as JSON for TypeScript
 * clients, gathered from every injected provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers;

[TypeScriptService]
[PelvazoRoute(null, OrganizationRoute = true)]
public class NotificationsController : Controller
{
    private readonly IUserProvider userProvider;

    /// <summary>
    /// Each registered provider adds its own events, and their results are joined in the order the
    /// providers are enumerated.
    /// </summary>
    private readonly IEnumerable<INotificationsProvider> notificationProviders;

    public NotificationsController(IUserProvider user, IEnumerable<INotificationsProvider> notificationsProviders)
    {
        userProvider = user;
        notificationProviders = notificationsProviders;
    }

    [HttpGet]
    public JsonNetResult<IEnumerable<NotificationEvent>> AllNotifications()
    {
        // When no user is available, no provider is queried and an empty sequence is returned
        // instead.
        var events = userProvider.UserAvailable ? 
            notificationProviders.SelectMany(p => p.NotificationsForUser(userProvider.User))
            : Array.Empty<NotificationEvent>();

        return JsonNetResult.CreateForTypeScript(events);
    }
}
