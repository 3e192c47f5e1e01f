/*
 * Builds the warehouse storage notification for users allowed to deploy in the organization;
 * everyone else gets none. The DayDataLimits switch chooses which limit is reported: days spent in
 * breach when it is on, and process runs when it is off. Each path yields at most one
 * notification. That is a prevented message once the breach limit is passed, otherwise a countdown
 * of what remains while storage is over its limit, and nothing while storage is within limits.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Licensing;
using IAllModelsLimitInfoManager = ObmeDor.Core.Warehouse.IWarehouseStorageLimitEnforcer;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.UI.Localization;
using Pelvazo.Primitives;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.DataLimits;

public class WarehouseStorageNotificationsProvider : INotificationsProvider
{
    private readonly IOrganization organization;
    private readonly ISecurityService securityService;
    private readonly IAllModelsLimitInfoManager allModelsLimitInfoManager;

    public WarehouseStorageNotificationsProvider(IOrganization organization, ISecurityService securityService, IAllModelsLimitInfoManager allModelsLimitInfoManager)
    {
        this.organization = organization;
        this.securityService = securityService;
        this.allModelsLimitInfoManager = allModelsLimitInfoManager;
    }

    public IEnumerable<NotificationEvent> NotificationsForUser(User user)
    {
        // The Deploy permission is checked on the organization, so users who cannot deploy never
        // see storage warnings.
        if (!securityService.CanPerform(organization, ResourceDesignPermissionAction.Deploy, user))
        {
            return Array.Empty<NotificationEvent>();
        }
        
        return GetNotificationForBreachingDataLimits().ToEnumerableOrEmpty();
    }

    private NotificationEvent? GetNotificationForBreachingDataLimits()
    {
        if (ModellerCoreSwitch.DayDataLimits.Enabled)
        {
            return GetNotificationForBreachingDays();
        }
        return GetNotificationForBreachingCounts();
    }

    private NotificationEvent? GetNotificationForBreachingCounts()
    {
        // The exceeded check comes before the storage check, so a breach that is past its process
        // limit shows the prevented message instead of the countdown.
        if (allModelsLimitInfoManager.BreachingProcessesLimitExceeded())
        {
            return new NotificationEvent
            {
                Message = WarehouseStorageNotificationText.Message_WarehouseStorageLimitExceededAndModelProcessesPrevented
            };
        }
        else if (allModelsLimitInfoManager.StorageLimitExceeded())
        {
            // Example: a limit of 10 processes with 7 already counted shows 3 remaining.
            var remaining = allModelsLimitInfoManager.BreachingProcessesLimit - allModelsLimitInfoManager.BreachingProcessesCount;
            return new NotificationEvent
            {
                Message = string.Format(WarehouseStorageNotificationText.Message_WarehouseStorageProcessLimitExceeded, remaining)
            };
        }
        // Returning null here means storage is within limits and no notification is shown.
        return null;
    }

    private NotificationEvent? GetNotificationForBreachingDays()
    {
        // The exceeded check comes first, so a breach past its day limit shows the
        // migration-prevented message instead of the countdown.
        if (allModelsLimitInfoManager.BreachingDaysLimitExceeded())
        {
            return new NotificationEvent
            {
                Message = WarehouseStorageNotificationText.Message_WarehouseStorageLimitExceededAndSourceMigrationPrevented
            };
        }
        else if (allModelsLimitInfoManager.StorageLimitExceeded())
        {
            // Example: a 14-day limit with 10 days already in breach shows 4 days remaining.
            var remaining = allModelsLimitInfoManager.BreachingDaysLimit - allModelsLimitInfoManager.BreachingDaysCount;
            return new NotificationEvent
            {
                Message = string.Format(WarehouseStorageNotificationText.Message_WarehouseStorageDaysLimitExceeded, remaining)
            };
        }
        // Storage is within limits, so no notification is produced.
        return null;
    }
}
