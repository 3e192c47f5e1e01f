/*
 * Creates SetInitialColumnSelectionJob instances for a caller's list of pipelines. The model,
 * analytics overrides provider and column selection updater held here are shared by every job it
 * makes.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;

namespace ObmeDor.UI.Jobs;

internal sealed class SetInitialColumnSelectionJobFactory : ISetInitialColumnSelectionJobFactory
{
	private readonly IReadOnlyModel model;

	private readonly IFromDataSourceTableLoaderAnalyticsOverridesProvider sourceAnalyticsProvider;

	private readonly IChangeColumnSelectionUpdater changeColumnSelectionUpdater;

	public SetInitialColumnSelectionJobFactory(IReadOnlyModel model, IFromDataSourceTableLoaderAnalyticsOverridesProvider sourceAnalyticsProvider, IChangeColumnSelectionUpdater changeColumnSelectionUpdater)
	{
		this.model = model;
		this.sourceAnalyticsProvider = sourceAnalyticsProvider;
		this.changeColumnSelectionUpdater = changeColumnSelectionUpdater;
	}

	public ISetInitialColumnSelectionJob CreateJob(IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines)
	{
		// The job keeps this list as given and walks it only when it runs.
		return new SetInitialColumnSelectionJob(pipelines, model, sourceAnalyticsProvider, changeColumnSelectionUpdater);
	}
}
