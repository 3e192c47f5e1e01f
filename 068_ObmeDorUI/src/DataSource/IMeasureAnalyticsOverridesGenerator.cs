/*
 * Builds measure analytics overrides from one source measure; the interface is internal to its
 * assembly.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.DataSource.Analytics;

namespace ObmeDor.UI.DataSource;

internal interface IMeasureAnalyticsOverridesGenerator
{
    MeasureAnalyticsOverrides Create(SourceMeasure sourceMeasure);
}
