/*
 * Declares a contract mapping an analytics aggregation type to its cube equivalent.
 */
using ObmeDor.CubeModel;
using ObmeDor.Core.Analytics;

namespace ObmeDor.CubeModelBuilders
{
	public interface ICubeMeasureAggregationTypeConverter
	{
		CMeasureAggregationType Convert(MeasureAggregationType measureAnalyticsAggregationType);
	}
}
