/*
 * Supplies in-app notifications about long-running queries for one user. A user gets nothing
 * unless query timeouts are restricted, the notify switch is on, and the user may design cubes in
 * the organization. Nothing is returned either when the grace period has no value or when the
 * shared email artifact setting records that the final warning was sent. Otherwise each resource
 * from the detail provider becomes one notification. Each message is two lines: the resource with
 * its query duration, then the days left along with the default timeout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.QueryTimeout
{
    public class LongRunningQueryNotificationsProvider : INotificationsProvider
    {
        private readonly IOrganization _organization;
        private readonly ISecurityService _securityService;
        private readonly ILongRunningQueryDetailProvider _detailProvider;
        private readonly LongRunningQueryEmailArtifactSetting _emailArtifactSetting;

        public LongRunningQueryNotificationsProvider(IOrganization organization, ISecurityService securityService, ILongRunningQueryDetailProvider longRunningCubeQueryDetailProvider, LongRunningQueryEmailArtifactSetting longRunningQueryEmailArtifactSetting)
        {
            _organization = organization;
            _securityService = securityService;
            _detailProvider = longRunningCubeQueryDetailProvider;
            _emailArtifactSetting = longRunningQueryEmailArtifactSetting;
        }

        public IEnumerable<NotificationEvent> NotificationsForUser(User user)
        {
            // The two global checks come first, so the permission check runs only when both pass.
            if (!QueryTimeoutProvider.ShouldRestrictQueryTimeout() || !CoreSwitch.NotifyLongRunningCubeQueries.Enabled ||
                !_securityService.CanPerform(_organization, ResourceDesignPermissionAction.DesignCubes, user))
            {
                return Array.Empty<NotificationEvent>();
            }

            return GetNotificationForLongRunningQueries();
        }

        private IEnumerable<NotificationEvent> GetNotificationForLongRunningQueries()
        {
            var gracePeriodDaysLeft = QueryTimeoutProvider.GracePeriodDaysLeft();

            // The artifact setting is the one the background notifier writes. Once it reports the
            // final warning as sent, users stop getting these notifications.
            if (!gracePeriodDaysLeft.HasValue || _emailArtifactSetting.Value.FinalWarningSent)
            {
                return Array.Empty<NotificationEvent>();
            }
                
            return LongRunningQueryNotifications(gracePeriodDaysLeft.Value);
        }

        private IEnumerable<NotificationEvent> LongRunningQueryNotifications(int gracePeriodDaysLeft)
        {
            // The window argument 7 matches the one the notifier uses for its emails. Select is
            // deferred, so the detail lookup runs when the caller enumerates the result.
            return _detailProvider.LongRunningQueryDetailsSince(7).Select(details => new NotificationEvent { Message = GetFormattedResourceDetails(details, gracePeriodDaysLeft) });
        }

        private static string GetFormattedResourceDetails(ResourceLongRunningQueryDetails details, int gracePeriodDaysLeft)
        {
            // Each part is formatted on its own and the parts are joined with the platform
            // newline. With 5 days left, the second line is formatted with 5 and the default
            // timeout.
            return string.Join(Environment.NewLine, string.Format(LongRunningQueryText.Notification_LongRunningQueriesResourceInfo, details.ResourceName, details.QueryDurationSeconds), string.Format(LongRunningQueryText.Notification_DaysLeftToResolveResource, gracePeriodDaysLeft, QueryTimeoutProvider.DefaultQueryTimeout));
        }
    }
}
