/*
 * Adapts a bare IPipeline for the inner org-hierarchy foreign-key updater. Each method wraps the
 * pipeline in a new DataSourcePipelineUpdaterCandidate, passes the other arguments through
 * unchanged and returns the inner updater's result.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
	public class DynamicsAxOrgHierarchiesFkPipelineUpdater
	{
		public DynamicsAxOrgHierarchiesFkPipelineUpdater(DynamicsAxOrgHierarchiesFkNewSelectedColumnsUpdater innerUpdater)
		{
			_innerUpdater = innerUpdater;
		}

		/// <summary>
		/// The inner updater decides whether the pipeline needs updating for the selected
		/// dimensions and org hierarchies. This method adds no logic of its own.
		/// </summary>
		public async Task<bool> ShouldUpdatePipeline<TDimension>(
			IPipeline pipeline, IConfiguredDataSource dataSource, IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions,
			IDynamicsAxAppliedOrgHierarchiesProvider selectedOrgHierarchies, CancellationToken cancellationToken)
			where TDimension : IDynamicsAxDimension
		{
			return await _innerUpdater.ShouldUpdatePipeline(
				new DataSourcePipelineUpdaterCandidate(pipeline), dataSource, selectedDimensions, selectedOrgHierarchies, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Returns whatever candidate the inner updater produces from the wrapped pipeline. Callers
		/// should keep using that returned value.
		/// </summary>
		public async Task<IDataSourcePipelineUpdaterCandidate> LinkToOrgHierarchies<TDimension>(
			IPipeline pipeline, IConfiguredDataSource dataSource, IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions,
			IDynamicsAxAppliedOrgHierarchiesProvider selectedOrgHierarchies, CancellationToken cancellationToken)
			where TDimension : IDynamicsAxDimension
		{
			return await _innerUpdater.LinkToOrgHierarchies(
					new DataSourcePipelineUpdaterCandidate(pipeline), dataSource, selectedDimensions, selectedOrgHierarchies, cancellationToken)
				.ConfigureAwait(false);
		}

		/// <summary>
		/// Set once in the constructor, and every call delegates to it.
		/// </summary>
		private DynamicsAxOrgHierarchiesFkNewSelectedColumnsUpdater _innerUpdater;
	}
}
