/*
 * Refreshes analytics for chosen columns of a pipeline, picking the route by the kind of loader.
 * For a pipeline loaded from a data source table, its analytics overrides are fetched
 * asynchronously and then passed with the column ids to the data-source populator. A pipeline
 * loaded from another pipeline goes straight to the pipeline populator, with no awaiting.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public class ColumnSelectionAnalyticsPopulator : IColumnSelectionAnalyticsPopulator
	{
		private readonly IFromDataSourceTableLoaderAnalyticsOverridesProvider _sourceAnalyticsProvider;
		private readonly IFromDataSourceColumnSelectionAnalyticsPopulator _fromDataSourceColumnSelectionAnalyticsPopulator;
		private readonly IFromPipelineColumnSelectionAnalyticsPopulator _fromPipelineColumnSelectionAnalyticsPopulator;

		public ColumnSelectionAnalyticsPopulator(
			IFromDataSourceTableLoaderAnalyticsOverridesProvider sourceAnalyticsProvider,
			IFromDataSourceColumnSelectionAnalyticsPopulator fromDataSourceColumnSelectionAnalyticsPopulator,
			IFromPipelineColumnSelectionAnalyticsPopulator fromPipelineColumnSelectionAnalyticsPopulator)
		{
			_sourceAnalyticsProvider = sourceAnalyticsProvider;
			_fromDataSourceColumnSelectionAnalyticsPopulator = fromDataSourceColumnSelectionAnalyticsPopulator;
			_fromPipelineColumnSelectionAnalyticsPopulator = fromPipelineColumnSelectionAnalyticsPopulator;
		}

		public async Task PopulateColumnAnalytics(IPipeline<ILoaderWithColumnSelection> pipeline,
			IEnumerable<ColumnId> columnIds, CancellationToken cancellationToken)
		{
			// Match awaits whichever branch fits the loader; the pipeline branch does its work
			// synchronously and returns a completed task so both branches share the Task
			// signature.
			await pipeline.Match(
				async dataSourceTableLoader =>
				{
					// The overrides may come back null; the data-source populator then applies no
					// overrides and keeps only the computed analytics.
					var analyticsOverrides =
						await _sourceAnalyticsProvider.GetAnalyticsOverrides(dataSourceTableLoader.Loader, cancellationToken)
							.ConfigureAwait(false);

					_fromDataSourceColumnSelectionAnalyticsPopulator.PopulateColumnAnalytics(dataSourceTableLoader, analyticsOverrides, columnIds);
				},
				pipelineLoader =>
				{
					_fromPipelineColumnSelectionAnalyticsPopulator.PopulateColumnAnalytics(pipelineLoader, columnIds);
					return Task.CompletedTask;
				})
				.ConfigureAwait(false);
		}
	}
}
