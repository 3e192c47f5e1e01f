using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;
using ObmeDor.DataSource.Analytics;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// The overrides a table loader starts from when its data source reports analytics
/// (FromDataSourceTableLoaderAnalyticsOverridesProvider): the source's say on dimension and measure
/// group, one override per attribute and measure it suggests; no dimension type and no hierarchies,
/// which the source does not report.
/// </summary>
[SingleInstance(As = new[] { typeof(IAnalyticsOverridesGenerator) })]
internal class AnalyticsOverridesGenerator : IAnalyticsOverridesGenerator
{
    private readonly IAttributeAnalyticsOverridesGenerator _attributeGenerator;
    private readonly IMeasureAnalyticsOverridesGenerator _measureGenerator;

    public AnalyticsOverridesGenerator(IAttributeAnalyticsOverridesGenerator attributeGenerator, IMeasureAnalyticsOverridesGenerator measureGenerator)
    {
        _attributeGenerator = attributeGenerator;
        _measureGenerator = measureGenerator;
    }

    public AnalyticsOverrides Create(SourceAnalytics sourceAnalytics)
    {
        return new AnalyticsOverrides(null,
                                      sourceAnalytics.IsDimension,
                                      sourceAnalytics.IsMeasureGroup,
                                      sourceAnalytics.Attributes.Select(_attributeGenerator.Create).ToList(),
                                      sourceAnalytics.Measures.Select(_measureGenerator.Create).ToList(),
                                      new HierarchyAnalyticsOverrides[0]);
    }
}
