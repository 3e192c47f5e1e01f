/*
 * Aggregates a non-timestamp column so that duplicate rows collapse together. Columns the loader
 * reports as keys become Group, and every other column becomes First.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Aggregations
{
	internal class IgnoreDuplicatesAggregationProvider
	{
		#region Private variables

		private readonly ILoader _loader;

		#endregion

		#region Construction and Destruction

		public IgnoreDuplicatesAggregationProvider(ILoader loader)
		{
			_loader = loader;
		}

		#endregion

		#region Public methods

		public AggregationColumnSettings AggregationForNonTimestampColumn(IColumn column)
		{
			return new AggregationColumnSettings(column.Id, TypeForNonTimestampColumn(column.Id));
		}

		#endregion

		#region Private methods

		private ColumnAggregationType TypeForNonTimestampColumn(ColumnId columnId)
		{
			// For example, a key column like an id groups the rows, while a non-key column keeps
			// the value from the first row.
			return _loader.IsKey(columnId) ? ColumnAggregationType.Group : ColumnAggregationType.First;
		}

		#endregion
	}
}
