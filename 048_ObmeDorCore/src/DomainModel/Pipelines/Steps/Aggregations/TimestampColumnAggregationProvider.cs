/*
 * Gives the fixed aggregation for the warehouse's incremental-load time columns. Modified time
 * keeps the latest value with Max, and created time keeps the earliest with Min.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Aggregations
{
	[SingleInstance]
	public class TimestampColumnAggregationProvider
	{
		#region Public methods

		public AggregationColumnSettings AggregationForTimestampColumn(IColumn column)
		{
			if (WarehouseIncrementalLoadSchema.IsWarehouseModifiedTimeColumn(column))
				return new AggregationColumnSettings(column.Id, ColumnAggregationType.Max);
			if (WarehouseIncrementalLoadSchema.IsWarehouseCreatedTimeColumn(column))
				return new AggregationColumnSettings(column.Id, ColumnAggregationType.Min);
			// Null tells the caller the column is neither, so another rule must choose.
			return null;
		}

		#endregion
	}
}
