/*
 * Decides whether data source query timeouts are capped by a system default. The cap applies only
 * when the cloud restriction switch is on and the system is in the cloud. A start date setting
 * opens a 30-day grace period, during which the cap is postponed.
 */
using System;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Core.Resources.DataSources;

public static class QueryTimeoutProvider
{
    private static TimeSpan CustomTimeoutGracePeriod => TimeSpan.FromDays(30);

    public static DefaultQueryTimeoutSeconds DefaultQueryTimeout =>
        StaticSettingFactory.GetSystemSetting<DefaultQueryTimeoutSeconds>();

    private static DateTime? GracePeriodStart =>
        StaticSettingFactory.GetSystemSetting<CustomTimeoutStartDate>().Value.GracePeriodStart;

    /// <summary>
    /// With no grace start date set, there is no grace period and the cap applies at once.
    /// </summary>
    public static bool ShouldEnforceDefaultTimeout()
    {
        return ShouldRestrictQueryTimeout() && !IsWithinGracePeriod();
    }

    private static bool IsWithinGracePeriod()
    {
        if (GracePeriodStart.HasValue)
        {
            var gracePeriodEnd = GracePeriodStart.Value + CustomTimeoutGracePeriod;
            // With a start day D, the end is D+30, so this is true through day D+29 and the cap
            // applies from D+30.
            return gracePeriodEnd > DateTime.UtcNow.Date;
        }
        return false;
    }

    public static int? GracePeriodDaysLeft()
    {
        if (!ShouldRestrictQueryTimeout() || !GracePeriodStart.HasValue)
        {
            return null;
        }

        // TimeSpan.Days truncates, and values past the end clamp to 0; a start ten days ago gives
        // 20.
        return Math.Max(0, (GracePeriodStart.Value + CustomTimeoutGracePeriod - DateTime.UtcNow.Date).Days);
    }

    /// <summary>
    /// A data source's timeout once the default limit is enforced: no limit (0) or a longer one gives the default
    /// (030's OlapServerConnectionInfo, 068's connection wrappers call it as QueryTimeoutRestrictor).
    /// </summary>
    public static int GetDerivedTimeout(IAnalysisServicesConnectionDetailsStore dataSource)
    {
        var defaultTimeout = DefaultQueryTimeout.Value;
        // With a default of 600: a source value of 0 or 1200 gives 600, and 300 stays 300.
        return ShouldEnforceDefaultTimeout() && (dataSource.Timeout <= 0 || dataSource.Timeout > defaultTimeout)
            ? defaultTimeout
            : dataSource.Timeout;
    }

    public static bool ShouldRestrictQueryTimeout()
    {
        return CoreSwitch.RestrictQueryTimeoutInCloud.Enabled && IsInCloudStaticSetting.Instance.Value;
    }
}
