/*
 * Pairs a pipeline's schema columns with their analytics, using the pipeline's own schema unless
 * another is given. Only the primary key column and columns with an entry in the analytics map are
 * kept. Each kept column is cloned, and the result is materialised into an array once.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	[SingleInstance]
	public class ColumnWithAnalyticsBuilder
	{
		public IReadOnlyList<IColumnWithAnalytics> Build(IPipeline pipeline)
		{
			return Build(pipeline, pipeline.Schema);
		}

		public IReadOnlyList<IColumnWithAnalytics> Build(IPipeline pipeline, IPipelineTableSchema schema)
		{
			return Build(pipeline.Analytics, schema).ToArray();
		}

		private static IEnumerable<IColumnWithAnalytics> Build(IPipelineAnalytics analytics, IPipelineTableSchema schema)
		{
			var columns = schema.Columns;

			return columns.Where(c => c.Id.Equals(analytics.PrimaryKeyColumnId) || analytics.ColumnAnalytics.ContainsKey(c.Id))
				.Select(column => new ColumnWithAnalytics(
					column.Clone(),
					analytics[column.Id]));
		}
	}
}
