/*
 * Reconfigures a single pipeline: it imports all source lookups for the pipeline, then refreshes
 * its virtual companies against the configured data source. The pipeline, data source and
 * collaborators are fixed when the job is constructed.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies
{
    public class ReconfigurePipelineJob : AsyncJob
    {
        private readonly IPipeline pipeline;
        private readonly IConfiguredDataSource dataSource;
        private readonly IDynamicsAxVirtualCompaniesRefresher virtualCompaniesRefresher;
        private readonly ISourceLookupsImporter sourceLookupsImporter;

        public ReconfigurePipelineJob(
            IPipeline pipeline,
            IConfiguredDataSource dataSource,
            IDynamicsAxVirtualCompaniesRefresher virtualCompaniesRefresher,
            ISourceLookupsImporter sourceLookupsImporter)
        {
            this.pipeline = pipeline;
            this.dataSource = dataSource;
            this.virtualCompaniesRefresher = virtualCompaniesRefresher;
            this.sourceLookupsImporter = sourceLookupsImporter;
        }

        /// <summary>
        /// Reports Continue as its error behavior, unlike the Fail that the aggregate
        /// ReconfigurePipelinesJob reports.
        /// </summary>
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;
        protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            // The lookup import is awaited in full before the virtual-company refresh starts.
            await sourceLookupsImporter.ImportAll(pipeline, cancellationToken).ConfigureAwait(false);

            await virtualCompaniesRefresher.RefreshVirtualCompanies(pipeline, dataSource, cancellationToken).ConfigureAwait(false);
        }
    }
}
