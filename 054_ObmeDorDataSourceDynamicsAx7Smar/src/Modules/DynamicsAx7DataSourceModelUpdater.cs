/*
 * Acts as the Dynamics AX 7 smart data source model updater by handing each update event to a
 * dedicated updater. Pipeline creation and new column selection each wrap the AX 7 dimensions
 * provider and the org hierarchies provider, paired with their pipeline resolvers, in new wrapper
 * objects before delegating. Solution deployment and configure-from-source build no wrappers and
 * pass only the pipeline and its data source on. Methods given a pipeline resolve the configured
 * data source from its loader first, while new column selection receives the data source from its
 * caller.
 */
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.Modules;
using ObmeDor.DataSource.DynamicsAx.Smart;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.ChartOfAccounts;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.Modules
{
    /// <summary>
    /// The registration is keyed, with one instance per lifetime scope, so resolving
    /// ISmartDataSourceModelUpdater with this key yields the AX 7 implementation.
    /// </summary>
    [InstancePerLifetimeScope(Key = "Pelvazo.DataSource.DynamicsAx7", As = [typeof(ISmartDataSourceModelUpdater)])]
    public class DynamicsAx7DataSourceModelUpdater : ISmartDataSourceModelUpdater
    {
        private readonly IDynamicsAx6And7FinancialDimensionPipelineResolver financialDimensionPipelineResolver;
        private readonly IDynamicsAxOrgHierarchyPipelineResolver orgHierarchyPipelineResolver;
        private readonly IDynamicsAxOrgHierarchies orgHierarchiesProvider;
        private readonly IDynamicsAx7Dimensions dimensionsProvider;
        private readonly DynamicsAx7DataSourcePipelineCreationUpdater pipelineCreationUpdater;
        private readonly DynamicsAxDataSourceOnSolutionDeploymentUpdater solutionDeploymentUpdater;
        private readonly DynamicsAxDataSourceConfigureFromSourceUpdater configureFromSourceUpdater;
        private readonly DynamicsAxDataSourceNewSelectedColumnsUpdater newSelectedColumnsUpdater;

        public DynamicsAx7DataSourceModelUpdater(IDynamicsAx6And7FinancialDimensionPipelineResolver financialDimensionPipelineResolver, IDynamicsAxOrgHierarchyPipelineResolver orgHierarchyPipelineResolver, IDynamicsAxOrgHierarchies orgHierarchiesProvider, IDynamicsAx7Dimensions dimensionsProvider, DynamicsAx7DataSourcePipelineCreationUpdater pipelineCreationUpdater, DynamicsAxDataSourceOnSolutionDeploymentUpdater solutionDeploymentUpdater, DynamicsAxDataSourceConfigureFromSourceUpdater configureFromSourceUpdater, DynamicsAxDataSourceNewSelectedColumnsUpdater newSelectedColumnsUpdater)
        {
            this.financialDimensionPipelineResolver = financialDimensionPipelineResolver;
            this.orgHierarchyPipelineResolver = orgHierarchyPipelineResolver;
            this.orgHierarchiesProvider = orgHierarchiesProvider;
            this.dimensionsProvider = dimensionsProvider;
            this.pipelineCreationUpdater = pipelineCreationUpdater;
            this.solutionDeploymentUpdater = solutionDeploymentUpdater;
            this.configureFromSourceUpdater = configureFromSourceUpdater;
            this.newSelectedColumnsUpdater = newSelectedColumnsUpdater;
        }

        public async Task UpdateForPipelineCreation(IPipeline<IFromDataSourceTableLoader> pipeline, CancellationToken cancellationToken)
        {
            // Resolve turns the loader's data source reference into the configured data source
            // that the updaters work on. It is called once per update and is not cached between
            // calls.
            IConfiguredDataSource configuredDataSource = pipeline.Loader.DataSource.Resolve();
            // The wrappers are created per call rather than held as fields, so every call gets new
            // instances over the same injected providers and resolvers.
            DynamicsAxExistingDimensionsProvider<DynamicsAx7Dimension> existingDimensionsProvider = new DynamicsAxExistingDimensionsProvider<DynamicsAx7Dimension>(dimensionsProvider, financialDimensionPipelineResolver);
            DynamicsAxExistingOrgHierarchiesProvider existingOrgHierarchiesProvider = new DynamicsAxExistingOrgHierarchiesProvider(orgHierarchiesProvider, orgHierarchyPipelineResolver);
            // Each await here and below uses ConfigureAwait(false), so the continuation does not
            // resume on the caller's captured context.
            await pipelineCreationUpdater.ConfigurePipeline(pipeline, configuredDataSource, existingDimensionsProvider, existingOrgHierarchiesProvider, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Unlike the other methods, the data source comes from the caller here and is not resolved
        /// from a pipeline loader.
        /// </summary>
        public async Task UpdateForNewSelectedColumns(IDataSourcePipelineUpdaterCandidate candidate, IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            DynamicsAxExistingDimensionsProvider<DynamicsAx7Dimension> existingDimensionsProvider = new DynamicsAxExistingDimensionsProvider<DynamicsAx7Dimension>(dimensionsProvider, financialDimensionPipelineResolver);
            // These are the same wrapper types used in pipeline creation. Here they are passed
            // where the new-columns updater expects applied dimension and applied org hierarchy
            // providers.
            DynamicsAxExistingOrgHierarchiesProvider selectedOrgHierarchies = new DynamicsAxExistingOrgHierarchiesProvider(orgHierarchiesProvider, orgHierarchyPipelineResolver);
            await newSelectedColumnsUpdater.UpdateForNewSelectedColumns(candidate, dataSource, existingDimensionsProvider, selectedOrgHierarchies, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Solution deployment uses a shared AX updater with only the pipeline and its resolved
        /// data source; no dimension or hierarchy wrappers are involved.
        /// </summary>
        public async Task UpdateForSolutionDeployment(IPipeline<IFromDataSourceTableLoader> pipeline, CancellationToken cancellationToken)
        {
            IConfiguredDataSource dataSource = pipeline.Loader.DataSource.Resolve();
            await solutionDeploymentUpdater.UpdateForSolutionDeployment(pipeline, dataSource, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Configure-from-source follows the same pattern: resolve the data source from the loader,
        /// then delegate the whole operation to the shared updater.
        /// </summary>
        public async Task ConfigureFromSource(IPipeline<IFromDataSourceTableLoader> pipeline, CancellationToken cancellationToken)
        {
            IConfiguredDataSource dataSource = pipeline.Loader.DataSource.Resolve();
            await configureFromSourceUpdater.ConfigureFromSource(pipeline, dataSource, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }
    }
}
