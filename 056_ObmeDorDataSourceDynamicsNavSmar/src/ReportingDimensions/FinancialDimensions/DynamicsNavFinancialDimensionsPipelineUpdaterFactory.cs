/*
 * Binds one pipeline, data source and dimension selection to the shared financial-dimensions FK
 * updater, so callers can use the parameterless IDataSourcePipelineUpdater interface. Create
 * stores its arguments in a private wrapper, and each wrapper method forwards them to the inner
 * updater. ShouldUpdatePipeline passes only the pipeline and data source; Update also passes the
 * selected dimensions. Every wrapper made by one factory instance uses the same inner updater.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;

/// <summary>
/// Factory for making pipeline updaters.
/// </summary>
public class DynamicsNavFinancialDimensionsPipelineUpdaterFactory
{
	/// <summary>
	/// The single inner updater given to every wrapper this factory creates, so any state it keeps
	/// is shared across those wrappers.
	/// </summary>
	private DynamicsNavFinancialDimensionsFkPipelineUpdater _financialDimensionsFkPipelineUpdater;

	/// <summary>
	/// New instance of <see cref=DynamicsNavFinancialDimensionsPipelineUpdaterFactory/>.
	/// </summary>
	/// <param name="financialDimensionsFkPipelineUpdater"></param>
	public DynamicsNavFinancialDimensionsPipelineUpdaterFactory(DynamicsNavFinancialDimensionsFkPipelineUpdater financialDimensionsFkPipelineUpdater)
	{
		_financialDimensionsFkPipelineUpdater = financialDimensionsFkPipelineUpdater;
	}

	/// <summary>
	/// Create a new pipeline updater.
	/// </summary>
	/// <param name="pipeline">Pipeline to update.</param>
	/// <param name="dataSource">Data source being updated.</param>
	/// <param name="selectedDimensions">Current dimension selection list.</param>
	/// <returns>New wrapper updater.</returns>
	public IDataSourcePipelineUpdater Create(IPipeline pipeline, IConfiguredDataSource dataSource, IDynamicsNavAppliedDimensionsProvider selectedDimensions)
	{
		// Each call returns a new wrapper over the same shared inner updater; the arguments are
		// stored as given.
		return new UpdaterWrapper(pipeline, dataSource, selectedDimensions, _financialDimensionsFkPipelineUpdater);
	}

	/// <summary>
	/// Adapts the inner updater's per-call arguments to the argument-free interface by holding them
	/// for the wrapper's lifetime.
	/// </summary>
	private class UpdaterWrapper : IDataSourcePipelineUpdater
	{
		private IPipeline _pipeline;

		private IConfiguredDataSource _dataSource;

		/// <summary>
		/// Read only by Update; ShouldUpdatePipeline decides without the dimension selection.
		/// </summary>
		private IDynamicsNavAppliedDimensionsProvider _dimensions;

		private DynamicsNavFinancialDimensionsFkPipelineUpdater _innerUpdater;

		public UpdaterWrapper(IPipeline pipeline, IConfiguredDataSource dataSource, IDynamicsNavAppliedDimensionsProvider selectedDimensions, DynamicsNavFinancialDimensionsFkPipelineUpdater innerUpdater)
		{
			_pipeline      = pipeline;
			_dataSource    = dataSource;
			_dimensions    = selectedDimensions;
			_innerUpdater  = innerUpdater;
		}

		public async Task<bool> ShouldUpdatePipeline(CancellationToken cancellationToken)
		{			
			// ConfigureAwait(false) lets the continuation run without returning to the caller's
			// captured context.
			return await _innerUpdater.ShouldUpdatePipeline(_pipeline, _dataSource, cancellationToken)
				.ConfigureAwait(false);
		}

		public async Task Update(CancellationToken cancellationToken)
		{
			await _innerUpdater.Update(_pipeline, _dataSource, _dimensions, cancellationToken)
				.ConfigureAwait(false);
		}
	}
}
