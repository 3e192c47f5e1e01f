using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Aggregations
{
	/// <summary>
	/// The default template: key columns and the foreign keys of the pipeline's cube relationships form the groups, a
	/// column that is an enabled measure is aggregated by its measure's aggregation, and every other column is grouped
	/// by too. Written from AggregationProvider's call (no file held it).
	/// </summary>
	internal class DefaultAggregationProvider
	{
		private readonly IPipelineAnalytics _analytics;
		private readonly IReadOnlyList<ICubeRelationship> _cubeRelationships;
		private readonly ILoader _loader;

		public DefaultAggregationProvider(IPipelineAnalytics analytics, IReadOnlyList<ICubeRelationship> cubeRelationships, ILoader loader)
		{
			_analytics = analytics;
			_cubeRelationships = cubeRelationships;
			_loader = loader;
		}

		public AggregationColumnSettings AggregationForNonTimestampColumn(IColumn column)
		{
			if (_loader.IsKey(column.Id) || _cubeRelationships.Any(r => r.Mappings.Any(m => m.ForeignKey?.ColumnId == column.Id)))
				return new AggregationColumnSettings(column.Id, ColumnAggregationType.Group);
			return new AggregationColumnSettings(column.Id, _analytics.MeasureAggregation(column.Id) ?? ColumnAggregationType.Group);
		}
	}
}
