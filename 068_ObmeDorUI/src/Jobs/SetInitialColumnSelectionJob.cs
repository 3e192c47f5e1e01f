/*
 * For each pipeline in a fixed list, works out which columns should start selected and records
 * that selection through the column selection updater. The column choice comes from a selection
 * provider built from the model and the analytics overrides provider. Pipelines are handled one
 * after another, each awaited before the next.
 */
using Serilog;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Jobs;

internal sealed class SetInitialColumnSelectionJob : AsyncJob, ISetInitialColumnSelectionJob, IJob
{
	private readonly IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines;

	private readonly IReadOnlyModel model;

	private readonly IFromDataSourceTableLoaderAnalyticsOverridesProvider sourceAnalyticsProvider;

	private readonly IChangeColumnSelectionUpdater changeColumnSelectionUpdater;

	public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

	public SetInitialColumnSelectionJob(IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines, IReadOnlyModel model, IFromDataSourceTableLoaderAnalyticsOverridesProvider sourceAnalyticsProvider, IChangeColumnSelectionUpdater changeColumnSelectionUpdater)
	{
		this.pipelines = pipelines;
		this.model = model;
		this.sourceAnalyticsProvider = sourceAnalyticsProvider;
		this.changeColumnSelectionUpdater = changeColumnSelectionUpdater;
	}

	protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
	{
		// One selection provider is built per run and reused for every pipeline.
		FromDataSourceTableLoaderInitialColumnSelectionProvider initialColumnSelectionProvider = new FromDataSourceTableLoaderInitialColumnSelectionProvider(model, sourceAnalyticsProvider);
		foreach (IPipeline<IFromDataSourceTableLoader> pipeline in pipelines)
		{
			// The cancellation token is passed to each lookup, and ConfigureAwait(false) resumes
			// without the captured context.
			IReadOnlyList<ColumnId> columnsToSelect = await initialColumnSelectionProvider.ColumnsToSelect(pipeline, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
			// The selection is applied to this pipeline before the next one is looked at, so an
			// exception on a later pipeline leaves the earlier pipelines already set.
			changeColumnSelectionUpdater.SetInitialColumnSelection(columnsToSelect, pipeline);
		}
	}
}
