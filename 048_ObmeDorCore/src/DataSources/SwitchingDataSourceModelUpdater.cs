/*
 * Routes model-update requests for data source pipelines to an updater registered under the data
 * source's package id. Each of the four public methods resolves the pipeline loader's data source,
 * looks up the package-specific ISmartDataSourceModelUpdater and forwards the call with the same
 * pipeline and cancellation token. For packages with no registered updater, every method completes
 * without doing anything. The lookup is repeated on each call, and no other state is kept between
 * calls.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using Pelvazo.DependencyInjection;
namespace ObmeDor.Core.DataSources
{
    /// <summary>
    /// Registered per dependency, so each consumer gets its own instance; the only thing it holds
    /// is the keyed updater index.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IDataSourceModelUpdater) })]
    public class SwitchingDataSourceModelUpdater : IDataSourceModelUpdater
    {
        // Keyed by data source package id; TryGetValue is the only operation used on it.
        private readonly IIndex<string, ISmartDataSourceModelUpdater> dataSourceModelUpdaterFactories;


        public SwitchingDataSourceModelUpdater(
            IIndex<string, ISmartDataSourceModelUpdater> dataSourceModelUpdaterFactories)
        {
            this.dataSourceModelUpdaterFactories = dataSourceModelUpdaterFactories;
        }


        public async Task UpdateForNewlySelectedColumns(
            IPipeline<IFromDataSourceTableLoader> pipeline,
            IReadOnlyList<ColumnId> columnsToBeAdded,
            CancellationToken cancellationToken)
        {
            // The resolved data source supplies the PackageId used for the lookup. In this method
            // only, it is also passed on to the updater.
            var dataSource = pipeline.Loader.DataSource.Resolve();
            var dataSourceSpecificModelUpdater = GetSmartDataSourceUpdater(dataSource);
            if (dataSourceSpecificModelUpdater is not null)
            {
                // The pipeline and the new column ids are bundled into one candidate, while the
                // other methods pass the pipeline directly.
                var candidate = new DataSourcePipelineUpdaterCandidate(
                    pipeline, columnsToBeAdded);

                await dataSourceSpecificModelUpdater.UpdateForNewSelectedColumns(
                        candidate,
                        dataSource,
                        cancellationToken)
                    .ConfigureAwait(false);
            }
        }

        // Forwards pipeline creation to the package updater without passing the resolved data
        // source.
        public async Task UpdateForPipelineCreation(
            IPipeline<IFromDataSourceTableLoader> pipeline,
            CancellationToken cancellationToken)
        {
            var dataSource = pipeline.Loader.DataSource.Resolve();
            var dataSourceSpecificModelUpdater = GetSmartDataSourceUpdater(dataSource);
            if (dataSourceSpecificModelUpdater is not null)
            {
                await dataSourceSpecificModelUpdater.UpdateForPipelineCreation(
                        pipeline,
                        cancellationToken)
                    .ConfigureAwait(false);
            }
        }

        // Same routing as pipeline creation, but calls the updater's deployment hook.
        public async Task UpdateForSolutionDeployment(
            IPipeline<IFromDataSourceTableLoader> pipeline,
            CancellationToken cancellationToken)
        {
            var dataSource = pipeline.Loader.DataSource.Resolve();
            var dataSourceSpecificModelUpdater = GetSmartDataSourceUpdater(dataSource);
            if (dataSourceSpecificModelUpdater is not null)
            {
                await dataSourceSpecificModelUpdater.UpdateForSolutionDeployment(
                        pipeline,
                        cancellationToken)
                    .ConfigureAwait(false);
            }
        }

        // The updater method called here is named ConfigureFromSource, not
        // ConfigurePipelineFromSource.
        public async Task ConfigurePipelineFromSource(
            IPipeline<IFromDataSourceTableLoader> pipeline,
            CancellationToken cancellationToken)
        {
            var dataSource = pipeline.Loader.DataSource.Resolve();
            var dataSourceSpecificModelUpdater = GetSmartDataSourceUpdater(dataSource);
            if (dataSourceSpecificModelUpdater is not null)
            {
                await dataSourceSpecificModelUpdater.ConfigureFromSource(
                        pipeline,
                        cancellationToken)
                    .ConfigureAwait(false);
            }
        }

        private ISmartDataSourceModelUpdater? GetSmartDataSourceUpdater(
            IConfiguredDataSource dataSource)
        {
            // A missing key yields null rather than an exception, and each caller treats null as
            // nothing to update.
            if (!dataSourceModelUpdaterFactories.TryGetValue(dataSource.PackageId, out var updater))
            {
                return null;
            }

            return updater;
        }
    }
}
