using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;
using ObmeDor.DataSource.Analytics;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// A column the source suggests as a measure becomes an enabled measure.
/// </summary>
[SingleInstance(As = new[] { typeof(IMeasureAnalyticsOverridesGenerator) })]
internal class MeasureAnalyticsOverridesGenerator : IMeasureAnalyticsOverridesGenerator
{
    public MeasureAnalyticsOverrides Create(SourceMeasure sourceMeasure) => new MeasureAnalyticsOverrides(sourceMeasure.ColumnName, true);
}
