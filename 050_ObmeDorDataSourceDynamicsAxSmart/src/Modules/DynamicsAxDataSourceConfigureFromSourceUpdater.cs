/*
 * Runs the Dynamics AX step for configuring a table from source. The single method passes the
 * pipeline, configured data source and cancellation token straight to the virtual company lookups
 * importer and awaits it, adding no logic of its own.
 */
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies;

namespace ObmeDor.DataSource.DynamicsAx.Smart.Modules
{
	public class DynamicsAxDataSourceConfigureFromSourceUpdater
	{
		private readonly DynamicsAxVirtualCompanyLookupsImporter _virtualCompanyLookupsImporter;

		public DynamicsAxDataSourceConfigureFromSourceUpdater( DynamicsAxVirtualCompanyLookupsImporter virtualCompanyLookupsImporter )
		{
			_virtualCompanyLookupsImporter = virtualCompanyLookupsImporter;
		}
		 
		
		/// <summary>
		/// Imports the virtual company lookups into the pipeline.
		/// Usually called when the table is configured from source.
		/// </summary>
		public async Task ConfigureFromSource( IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource, CancellationToken cancellationToken )
		{
			// ConfigureAwait(false) avoids resuming on the caller's context. Exceptions and
			// cancellation from the importer reach the caller unchanged.
			await _virtualCompanyLookupsImporter.ImportVirtualCompanyLookups( pipeline, dataSource, cancellationToken ).ConfigureAwait( false );
		}
	}
}
