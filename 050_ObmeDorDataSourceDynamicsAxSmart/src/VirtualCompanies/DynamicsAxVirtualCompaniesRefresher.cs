/*
 * Refreshes virtual-company settings only for pipelines whose loader reads from a data source
 * table. It runs three steps in a fixed order: import the virtual company lookups, update the
 * company column names, then update the relationship company mappings. Pipelines with any other
 * loader kind complete at once with no change. The private helpers only forward the pipeline, data
 * source and cancellation token to the injected collaborators.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies
{
    /// <summary>
    /// Holds only its three collaborators, which are concrete classes rather than interfaces.
    /// </summary>
    public class DynamicsAxVirtualCompaniesRefresher : IDynamicsAxVirtualCompaniesRefresher
    {
        private readonly DynamicsAxVirtualCompanyLookupsImporter virtualCompanyLookupsImporter;
        private readonly DynamicsAxPipelineRelationshipCompanyMappingUpdater relationshipCompanyMappingUpdater;
        private readonly DynamicsAxCompanyColumnNameUpdater companyColumnNameUpdater;

        public DynamicsAxVirtualCompaniesRefresher(
            DynamicsAxVirtualCompanyLookupsImporter virtualCompanyLookupsImporter,
            DynamicsAxPipelineRelationshipCompanyMappingUpdater relationshipCompanyMappingUpdater,
            DynamicsAxCompanyColumnNameUpdater companyColumnNameUpdater)
        {
            this.virtualCompanyLookupsImporter = virtualCompanyLookupsImporter;
            this.relationshipCompanyMappingUpdater = relationshipCompanyMappingUpdater;
            this.companyColumnNameUpdater = companyColumnNameUpdater;
        }

        public async Task RefreshVirtualCompanies(IPipeline pipeline, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            // Match dispatches on the pipeline's loader kind. The table-loader branch awaits each
            // step before starting the next, so each later step sees the pipeline as the earlier
            // steps left it. The five other branches return an already completed task.
            await pipeline.Match(
                async (IPipeline<IFromDataSourceTableLoader> dataSourceTableLoader) =>
                {
                    await ImportVirtualCompanyLookups(dataSourceTableLoader, dataSource, cancellationToken).ConfigureAwait(false);
                    await UpdateCompanyColumnNames(dataSourceTableLoader, dataSource, cancellationToken).ConfigureAwait(false);
                    await UpdateRelationshipCompanyMappings(dataSourceTableLoader, dataSource, cancellationToken).ConfigureAwait(false);
                },
                dataSourceQueryLoader => Task.CompletedTask,
                dateSettingsLoader => Task.CompletedTask,
                dataEntryLoader => Task.CompletedTask,
                pipelineLoader => Task.CompletedTask,
                warehouseQueryLoader => Task.CompletedTask
            ).ConfigureAwait(false);
        }

        /// <summary>
        /// Thin wrappers that keep the three steps named in RefreshVirtualCompanies. Each wrapper
        /// awaits its collaborator's task.
        /// </summary>
        private async Task ImportVirtualCompanyLookups(IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            await virtualCompanyLookupsImporter.ImportVirtualCompanyLookups(pipeline, dataSource, cancellationToken).ConfigureAwait(false);
        }

        private async Task UpdateCompanyColumnNames(IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            await companyColumnNameUpdater.UpdateCompanyColumnNames(pipeline, dataSource, cancellationToken).ConfigureAwait(false);
        }

        private async Task UpdateRelationshipCompanyMappings(IPipeline<IFromDataSourceTableLoader> pipeline, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            await relationshipCompanyMappingUpdater.UpdateCompanyMappings(pipeline, dataSource, cancellationToken).ConfigureAwait(false);
        }
    }
}
