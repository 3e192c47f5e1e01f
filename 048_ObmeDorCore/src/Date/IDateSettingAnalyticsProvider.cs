/*
 * Produces analytics overrides from date settings, either for one calendar by Guid or for the
 * source.
 */
using System;
using ObmeDor.Core.Analytics;

namespace ObmeDor.Core.Date
{
    public interface IDateSettingAnalyticsProvider
    {
        AnalyticsOverrides GetCalendarAnalytics(Guid calendarId, DateSettings dateSettings);
        AnalyticsOverrides SourceAnalytics(DateSettings dateSettings);
    }
}
