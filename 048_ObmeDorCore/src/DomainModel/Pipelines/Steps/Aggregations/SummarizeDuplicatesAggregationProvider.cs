using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Aggregations
{
	/// <summary>
	/// Under summarize duplicates, key columns form the groups, a column that is an enabled measure is summarized by its
	/// measure's aggregation, and every other column keeps the first value of its group (as IgnoreDuplicatesAggregationProvider).
	/// Written from AggregationProvider's call (no file held it).
	/// </summary>
	internal class SummarizeDuplicatesAggregationProvider
	{
		private readonly IPipelineAnalytics _analytics;
		private readonly ILoader _loader;

		public SummarizeDuplicatesAggregationProvider(IPipelineAnalytics analytics, ILoader loader)
		{
			_analytics = analytics;
			_loader = loader;
		}

		public AggregationColumnSettings AggregationForNonTimestampColumn(IColumn column)
		{
			if (_loader.IsKey(column.Id))
				return new AggregationColumnSettings(column.Id, ColumnAggregationType.Group);
			return new AggregationColumnSettings(column.Id, _analytics.MeasureAggregation(column.Id) ?? ColumnAggregationType.First);
		}
	}
}
