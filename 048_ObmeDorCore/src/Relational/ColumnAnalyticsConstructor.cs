using ObmeDor.Core.Analytics;

namespace ObmeDor.Core.Relational
{
    // The lost constructor part of ColumnAnalytics: the parameterless constructor and the serialization converters
    // (061, 068) pass the attribute and the measure analytics.
    public partial class ColumnAnalytics
    {
        public ColumnAnalytics(IAttributeAnalytics attributeAnalytics, IMeasureAnalytics measureAnalytics)
        {
            AttributeAnalytics = attributeAnalytics;
            MeasureAnalytics = measureAnalytics;
        }
    }
}
