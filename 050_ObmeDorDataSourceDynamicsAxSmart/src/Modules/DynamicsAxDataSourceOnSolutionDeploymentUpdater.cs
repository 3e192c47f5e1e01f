/*
 * Applies the Dynamics AX updates needed when a solution is deployed, in a fixed order on one
 * pipeline. The company source filter update and the missing company column update run
 * synchronously first. Source calendars are then configured, but only for pipelines built from the
 * source calendars table. Virtual companies are refreshed last. Each collaborator comes in through
 * the constructor and is kept in a readonly field, and the class holds no other state.
 */
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn;
using ObmeDor.DataSource.DynamicsAx.Smart.SourceCalendars;
using ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx.Smart.Modules
{
	/// <summary>
	/// Provides logic to execute when a solution is deployed.
	/// </summary>
	public class DynamicsAxDataSourceOnSolutionDeploymentUpdater
	{
		private readonly IDynamicsAxCompanySourceFilterUpdater _companySourceFilterUpdater;
		private readonly IDynamicsAxMissingCompanyColumnUpdater _missingCompanyColumnUpdater;
		private readonly IDynamicsAxSourceCalendarsPipelineUpdater _sourceCalendarsUpdater;
		private readonly IDynamicsAxVirtualCompaniesRefresher _virtualCompaniesRefresher;
		private readonly IPipelineCreatedFromTableJudge _pipelineCreatedFromTableJudge;

		public DynamicsAxDataSourceOnSolutionDeploymentUpdater( IDynamicsAxCompanySourceFilterUpdater companySourceFilterUpdater,
		                                                        IDynamicsAxMissingCompanyColumnUpdater missingCompanyColumnUpdater,
		                                                        IDynamicsAxSourceCalendarsPipelineUpdater sourceCalendarsUpdater,
		                                                        IDynamicsAxVirtualCompaniesRefresher virtualCompaniesRefresher,
		                                                        IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge )
		{
			_companySourceFilterUpdater = companySourceFilterUpdater;
			_missingCompanyColumnUpdater = missingCompanyColumnUpdater;
			_sourceCalendarsUpdater = sourceCalendarsUpdater;
			_virtualCompaniesRefresher = virtualCompaniesRefresher;
			_pipelineCreatedFromTableJudge = pipelineCreatedFromTableJudge;
		}

		public async Task UpdateForSolutionDeployment( IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource,
		                                               CancellationToken cancellationToken )
		{
			// Both synchronous updates change the pipeline before any awaited step sees it.
			_companySourceFilterUpdater.Update( pipeline );
			_missingCompanyColumnUpdater.Update( pipeline );

			// This check uses the data source on the pipeline's loader rather than the dataSource
			// argument. Pipelines built from any other table skip the calendar configuration.
			if ( _pipelineCreatedFromTableJudge.IsCreatedFrom( pipeline, DynamicsAxSourceCalendarsTable.TableId, pipeline.Loader.DataSource ) )
				await _sourceCalendarsUpdater.ConfigureSourceCalendars( pipeline, cancellationToken ).ConfigureAwait( false );

			// Runs whether or not calendars were configured. An exception thrown by an earlier
			// step stops it from running.
			await _virtualCompaniesRefresher.RefreshVirtualCompanies( pipeline, dataSource, cancellationToken ).ConfigureAwait( false );
		}
	}
}
