/*
 * Routes pipeline update events for this data source according to the model's source-dimensions
 * version. At version 2 and above, pipeline creation is left unchanged and solution deployment
 * goes to the synchronous deployment update. Below it, both events build a provider of existing
 * dimensions and hand the pipeline, its resolved data source and that provider to the matching
 * legacy updater. Column selection and configure-from-source events do nothing.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions;

/// <summary>
/// Registered under a key as well as the interface, so it is found only when resolved by that key.
/// </summary>
[InstancePerLifetimeScope(Key = "Pelvazo.DataSource.DynamicsNav",As = new []{typeof(ISmartDataSourceModelUpdater)})]
public class DynamicsNavDataSourceModelUpdater : ISmartDataSourceModelUpdater
{
	private readonly IReadOnlyModel                                                                _model;
	private readonly IDynamicsNavFinancialDimensionPipelineResolver                                _dimensionPipelineResolver;
	private readonly IDynamicsNavDimensions                                                        _dimensionsProvider;
	private readonly DynamicsNavDataSourceOnSolutionDeploymentUpdater                              _solutionDeploymentUpdater;
	private readonly DynamicsNavDataSourcePipelineCreationUpdater                                  _pipelineCreationUpdater;

	public DynamicsNavDataSourceModelUpdater(
		IReadOnlyModel                                                                 model,
		IDynamicsNavFinancialDimensionPipelineResolver                                 dimensionPipelineResolver,
		IDynamicsNavDimensions                                                         dimensionsProvider,
		DynamicsNavDataSourceOnSolutionDeploymentUpdater                               solutionDeploymentUpdater,
		DynamicsNavDataSourcePipelineCreationUpdater                                   pipelineCreationUpdater)
	{
		_model                      = model;
		_dimensionPipelineResolver  = dimensionPipelineResolver;
		_dimensionsProvider         = dimensionsProvider;
		_solutionDeploymentUpdater  = solutionDeploymentUpdater;
		_pipelineCreationUpdater    = pipelineCreationUpdater;
	}

	public async Task UpdateForPipelineCreation(IPipeline<IFromDataSourceTableLoader> pipeline,CancellationToken cancellationToken)
	{
		// Newer models need no change at pipeline creation, so the pipeline is returned untouched.
		if (_model.SourceDimensionsVersion >= SourceDimensionsVersions.Version2)
			return;

		// Resolves the pipeline's data-source reference before configuring, since the creation
		// updater needs the data source itself.
		var dataSource              = pipeline.Loader.DataSource.Resolve();
		// A new provider is built on every call, so dimension data it reads is not shared between
		// calls.
		var dimensionsProvider      = new DynamicsNavExistingDimensionsProvider (_model,_dimensionsProvider,_dimensionPipelineResolver);

		await _pipelineCreationUpdater.ConfigurePipeline(pipeline,dataSource,dimensionsProvider,cancellationToken).ConfigureAwait(false);
	}

	public Task UpdateForNewSelectedColumns(
		IDataSourcePipelineUpdaterCandidate						candidate,
		IConfiguredDataSource									dataSource,
		CancellationToken										cancellationToken)
	{
		// Newly selected columns trigger no update for this data source.
		return Task.CompletedTask;
	}

	public async Task UpdateForSolutionDeployment(IPipeline<IFromDataSourceTableLoader> pipeline,CancellationToken cancellationToken)
	{
		if (_model.SourceDimensionsVersion >= SourceDimensionsVersions.Version2)
		{
			// Newer models take the synchronous path that needs only the pipeline; no data source
			// is resolved and nothing is awaited.
			_solutionDeploymentUpdater.UpdateForSolutionDeployment (pipeline);
			return;
		}

		var dataSource              = pipeline.Loader.DataSource.Resolve();
		var dimensionsProvider      = new DynamicsNavExistingDimensionsProvider (_model,_dimensionsProvider,_dimensionPipelineResolver);

		// Legacy path: same resolution and provider setup as at pipeline creation, passing the
		// cancellation token through.
		await _solutionDeploymentUpdater.UpdateForLegacySolutionDeployment(pipeline,dataSource,dimensionsProvider,cancellationToken).ConfigureAwait(false);
	}

	public Task ConfigureFromSource(IPipeline<IFromDataSourceTableLoader> pipeline,CancellationToken cancellationToken)
	{
		// Configuring from source leaves the pipeline unchanged.
		return Task.CompletedTask;
	}
}
