/*
 * Declares, for this assembly only, the creation of AnalyticsOverrides from SourceAnalytics.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.DataSource.Analytics;

namespace ObmeDor.UI.DataSource;

internal interface IAnalyticsOverridesGenerator
{
    AnalyticsOverrides Create(SourceAnalytics sourceAnalytics);
}
