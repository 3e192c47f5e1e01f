/*
 * Converts an analytics measure aggregation type to the cube model's aggregation type using
 * ConvertByName. It is registered as a single shared instance for
 * ICubeMeasureAggregationTypeConverter.
 */
using Autofac.AttributeExtensions;
using ObmeDor.CubeModel;
using ObmeDor.Core.Analytics;
using Pelvazo.Text;

namespace ObmeDor.CubeModelBuilders
{
    [SingleInstance(As = new[] { typeof(ICubeMeasureAggregationTypeConverter) })]
    public class CubeMeasureAggregationTypeConverter : ICubeMeasureAggregationTypeConverter
    {
        public CMeasureAggregationType Convert(MeasureAggregationType measureAnalyticsAggregationType)
        {
            return measureAnalyticsAggregationType.ConvertByName<CMeasureAggregationType>();
        }
    }
}
