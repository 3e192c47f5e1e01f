using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Aggregations
{
	/// <summary>
	/// The aggregation of a column that is an enabled measure of the pipeline (its measure aggregation as a column
	/// aggregation), else null. Shared by the default and summarize-duplicates templates.
	/// </summary>
	internal static class AggregationAnalyticsExtensions
	{
		public static ColumnAggregationType? MeasureAggregation(this IPipelineAnalytics analytics, ColumnId columnId)
		{
			var measure = analytics?[columnId]?.MeasureAnalytics;
			return measure is { Enabled: true } ? measure.AggregationType.ToColumnAggregationType() : null;
		}
	}
}
