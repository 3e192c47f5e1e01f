/*
 * Configures a newly created Dynamics AX pipeline in two awaited steps on the same pipeline and
 * data source. Virtual company lookups are imported first, and company column names are updated
 * after that.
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
	public class DynamicsAxDataSourcePipelineCreationUpdater
	{
		private readonly DynamicsAxVirtualCompanyLookupsImporter _virtualCompanyLookupsImporter;
		private readonly DynamicsAxCompanyColumnNameUpdater _companyColumnNameUpdater;

		public DynamicsAxDataSourcePipelineCreationUpdater( DynamicsAxVirtualCompanyLookupsImporter virtualCompanyLookupsImporter,
		                                                    DynamicsAxCompanyColumnNameUpdater companyColumnNameUpdater )
		{
			_virtualCompanyLookupsImporter = virtualCompanyLookupsImporter;
			_companyColumnNameUpdater = companyColumnNameUpdater;
		}


		public async Task ConfigurePipeline( IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource, CancellationToken cancellationToken )
		{
			await _virtualCompanyLookupsImporter.ImportVirtualCompanyLookups( pipeline, dataSource, cancellationToken ).ConfigureAwait( false );
			// Starts only after the lookup import has finished, so it sees the pipeline as the
			// import left it. If the import throws, this step does not run.
			await _companyColumnNameUpdater.UpdateCompanyColumnNames( pipeline, dataSource, cancellationToken ).ConfigureAwait( false );
		}
	}
}
