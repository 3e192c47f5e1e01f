/*
 * Declares, for this assembly only, the creation of AttributeAnalyticsOverrides from one
 * SourceAttribute.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.DataSource.Analytics;

namespace ObmeDor.UI.DataSource;

internal interface IAttributeAnalyticsOverridesGenerator
{
    AttributeAnalyticsOverrides Create(SourceAttribute sourceAttribute);
}
