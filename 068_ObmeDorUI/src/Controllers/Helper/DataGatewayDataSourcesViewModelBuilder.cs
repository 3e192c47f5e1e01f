/*
 * Builds gateway view models for data sources and prepares simple models before processing.
 * DataSources searches the organization's visible data source resources and asks the usability
 * helper whether each one should show a gateway. UsableDataSources then keeps the flagged ones
 * that have no child Blob, and the factory turns each into a view model. For simple models, the
 * pre-process configurator creates the warehouse when its ownership status is not CanOwn. The
 * collation synchronizer then rebuilds the warehouse if the primary data source's collation
 * differs from the model's. A refresh configuration targets pipelines loading from the primary
 * data source and never updates their columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.ModelUpdating.Jobs;
using ObmeDor.SqlGraph;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.Threading.Tasks;
using Pelvazo.Web.Core.Models;

namespace ObmeDor.UI.Controllers.Helper
{
    /// <inheritdoc />
    public class DataGatewayDataSourcesViewModelBuilder : IDataGatewayDataSourcesViewModelBuilder
    {
        #region Fields

        /// <summary>
        /// Organization whose visible data source resources DataSources searches.
        /// </summary>
        private readonly OrganizationId organizationId;
        /// <summary>
        /// Supplies the user whose access limits the child Blob search in UsableDataSources.
        /// </summary>
        private readonly IUserProvider user;
        private readonly IUserResourceService resourceService;
        private readonly IDataGatewayDataSourceViewModelFactory viewModelFactory;
        private readonly IDataGatewayUsabilityHelper dataGatewayUsabilityHelper;

        #endregion

        #region Constructors

        public DataGatewayDataSourcesViewModelBuilder(
            OrganizationId organizationId,
            IUserProvider user,
            IUserResourceService resourceService,
            IDataGatewayDataSourceViewModelFactory viewModelFactory,
            IDataGatewayUsabilityHelper dataGatewayUsabilityHelper)
        {
            this.organizationId = organizationId;
            this.user = user;
            this.resourceService = resourceService;
            this.viewModelFactory = viewModelFactory;
            this.dataGatewayUsabilityHelper = dataGatewayUsabilityHelper;
        }
        #endregion

         #region Public Methods
        /// <summary>
        /// The Task result is a lazy sequence: the filters in UsableDataSources run only when the
        /// caller enumerates it. Each item's usability check receives CancellationToken.None, so
        /// the lookup cannot be cancelled.
        /// </summary>
        public Task<IEnumerable<GatewayDataSourceViewModel>> DataSources()
        {
            // Each data source is paired with its ShouldDisplayGateway result. The pairs are
            // collected into the list that UsableDataSources receives.
            return resourceService
                .SearchAllVisibleResourceProperties(
                    organizationId,
                    new CachedResourceTypeFilter<DataSourceResource>())
                .Traverse(async ds => (ds, await dataGatewayUsabilityHelper.ShouldDisplayGateway(ds.ExtendedProperties.OfTypeOrDefault<DataSourceResourceProperties>(), CancellationToken.None).ConfigureAwait(false)))
                .Select(UsableDataSources);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Pairs a resource with its ShouldDisplayGateway result. This is the same computation as
        /// the lambda in DataSources.
        /// </summary>
        private async Task<(ResourceProperties, bool)> WithGatewayUsability(ResourceProperties ds)
        {
            var canUseGateway = await dataGatewayUsabilityHelper.ShouldDisplayGateway(
                ds.ExtendedProperties.OfTypeOrDefault<DataSourceResourceProperties>(),
                CancellationToken.None).ConfigureAwait(false);
            return (ds, canUseGateway);
        }

        private IEnumerable<GatewayDataSourceViewModel> UsableDataSources(IReadOnlyList<(ResourceProperties DataSource, bool CanUseGateway)> dataSources)
        {
            // Filter order matters: the cheap CanUseGateway flag is checked first, so the child
            // Blob search runs only for data sources already flagged usable.
            return dataSources
                .Where(ds => ds.CanUseGateway)
                .Select(ds => ds.DataSource)
                .Where(ds => SecureResourceService.Static
                    .SearchChildResourcePropertiesDerivingFromType<Blob>(ds.Id, user.User)
                    .None())
                .Select(viewModelFactory.Create);
        }

        #endregion
    }

    /// <summary>
    /// There is a public facet to our DataGatewayDataSourcesViewModel JS which is why UsedInTypeScriptAttribute exists
    /// </summary>
    [UsedInTypeScript]
    public class GatewayDataSourceViewModel : ResourceReferenceViewModel
    {
        /// <summary>
        /// Holds the DataSourceId from the extended properties, not the resource's own id.
        /// </summary>
        public Guid Id { get; set; }

        public Guid ParentId { get; set; }

        /// <summary>
        /// Id of the nearest ModelResource ancestor of the data source.
        /// </summary>
        public Guid ModelResourceId { get; set; }

        /// <summary>
        /// Null when the data source's extended properties carry no gateway.
        /// </summary>
        public Guid? GatewayId { get; set; }

        public string DataSourcePackageId { get; set; }
    }
}

namespace ObmeDor.UI.Controllers.Helper
{
    /// <inheritdoc />
    public class DataGatewayDataSourceViewModelFactory : IDataGatewayDataSourceViewModelFactory
    {
        private readonly IResourceReferenceViewModelFactory resourceReferenceViewModelFactory;

        public DataGatewayDataSourceViewModelFactory(IResourceReferenceViewModelFactory resourceReferenceViewModelFactory)
        {
            this.resourceReferenceViewModelFactory = resourceReferenceViewModelFactory;
        }

        /// <summary>
        /// Expects the resource's extended properties to be DataSourceResourceProperties, since
        /// their fields are read without a null check.
        /// </summary>
        public GatewayDataSourceViewModel Create(ResourceProperties resourceProperties)
        {
            var extendedProperties = resourceProperties.ExtendedProperties.OfTypeOrDefault<DataSourceResourceProperties>();
            var dataSourcePackageId = new DataSourcePackageId(extendedProperties.PackageId);
            var viewModel = new GatewayDataSourceViewModel();

            // The base reference fields are filled first, and the gateway-specific fields are set
            // afterwards.
            resourceReferenceViewModelFactory.Populate(viewModel, resourceProperties);

            viewModel.Id = extendedProperties.DataSourceId;
            viewModel.ParentId = resourceProperties.Parent.Id;
            // Walks up the ancestors for a ModelResource and takes its id. If none is found, Or
            // throws ModelResourceNotFoundException, so creating the view model fails.
            viewModel.ModelResourceId = resourceProperties.FindResourcePropertiesInAncestors<ModelResource>().Select(m => m.Id).Or(() => throw new ModelResourceNotFoundException());
            viewModel.GatewayId = extendedProperties.DataGatewayId;
            // Uses DataSourcePackageId's explicit string conversion, so the view model carries the
            // package id as text for the script side.
            viewModel.DataSourcePackageId = (string)dataSourcePackageId;

            return viewModel;
        }
    }
}

namespace ObmeDor.UI.Controllers.Helper
{
    /// <summary>
    /// There is a public facet to our JS Model which is why UsedInTypeScriptAttribute exists
    /// </summary>
    [UsedInTypeScript]
    public class WarehouseInitializedEvent : ModelEvent
    {
        /// <summary>
        /// Passes the model resource id through to ModelEvent unchanged.
        /// </summary>
        public WarehouseInitializedEvent(Guid modelResourceId)
            : base(modelResourceId)
        {
        }
    }
}

namespace ObmeDor.UI.Controllers.Helper
{
    /// <summary>
    /// For migrated models with a primary data source, it is possible that the migrated
    /// collation is incorrect and should be updated from the data source. This class
    /// performs this operation. If there is no migrated primary data source, it will
    /// do nothing.
    /// </summary>
    public class SimpleModelCollationSynchronizer
    {
        private readonly IWarehouseOperationContext warehouseOperationContext;
        private readonly IDataSourceCollationProvider collationProvider;
        private readonly IDataSourceHydrater dataSourceHydrater;
        /// <summary>
        /// Model whose primary data source is read and whose LastKnownCollation may be replaced.
        /// </summary>
        private readonly ModelResource modelResource;
        private readonly ILogger logger;
        private readonly IFindPublishedModelResource findPublishedModelResource;
        private readonly IResourceRepository resourceRepository;
        private readonly Resources.IAdditionalDataSourcesProvider additionalDataSourcesProvider;

        public SimpleModelCollationSynchronizer(
            IWarehouseOperationContext warehouseOperationContext,
            IDataSourceCollationProvider collationProvider,
            IDataSourceHydrater dataSourceHydrater,
            ModelResource modelResource,
            ILogger logger,
            IFindPublishedModelResource findPublishedModelResource,
            IResourceRepository resourceRepository,
            Resources.IAdditionalDataSourcesProvider additionalDataSourcesProvider)
        {
            this.warehouseOperationContext = warehouseOperationContext;
            this.collationProvider = collationProvider;
            this.dataSourceHydrater = dataSourceHydrater;
            this.modelResource = modelResource;
            this.logger = logger;
            this.findPublishedModelResource = findPublishedModelResource;
            this.resourceRepository = resourceRepository;
            this.additionalDataSourcesProvider = additionalDataSourcesProvider;
        }

        /// <summary>
        /// Returns early without touching the warehouse when there is no primary data source, no
        /// collation, or the same collation.
        /// </summary>
        public async Task SynchronizeCollationWithPrimaryDataSource()
        {
            logger.Information("Synchronizing model/warehouse with data source collation");
            // Refreshes from persistence before ResourceForRead is read, so the check uses the
            // stored data source rather than a cached copy.
            modelResource.PrimaryDataSource?.RefreshFromPersistence();
            var dataSource = modelResource.PrimaryDataSource?.ResourceForRead;
            if (dataSource is null)
            {
                logger.Information("Primary data source not found or specified, nothing to do");
                return;
            }
            // Hydrates the data source together with the additional data sources before asking for
            // its collation.
            var hydratedDataSource = dataSourceHydrater.Hydrate(dataSource, additionalDataSourcesProvider);
            var dataSourceCollation = await TryGetDataSourceCollation(hydratedDataSource, CancellationToken.None).ConfigureAwait(false);
            var modelState = modelResource.Data;
        // A null collation means the provider failed or returned nothing. It is treated like an
        // unchanged collation, so no warehouse work is done.
        if (dataSourceCollation is null || dataSourceCollation == modelState.LastKnownCollation)
            {
                logger.Information("Data source collation not found or is identical to model, nothing to do");
                return;
            }
            // The new collation is stored first because CreateWarehouse below reads it from
            // modelState.
            modelState.LastKnownCollation = dataSourceCollation;
            // The existing warehouse is dropped and then recreated empty with the data source's
            // collation.
            warehouseOperationContext.CommandExecutor.DropWarehouse();
            warehouseOperationContext.CommandExecutor.CreateWarehouse(modelState.LastKnownCollation);
            // Runs only when a published model resource is found. Its WarehouseInfo is cleared and
            // saved through SystemSave.
            findPublishedModelResource.GetPublishedModelResource(modelResource).Do(publishedModelResource =>
            {
                publishedModelResource.WarehouseInfo = null;
                resourceRepository.SystemSave(publishedModelResource);
            });

            logger.Information("Updated model collation to match data source collation");
        }

        private async Task<Collation> TryGetDataSourceCollation(IConfiguredDataSource configuredDataSource, CancellationToken cancellationToken)
        {
            try
            {
                // The provider's result is converted to a modeller collation only when it is
                // non-null.
                return (await collationProvider.GetCollation(configuredDataSource, cancellationToken).ConfigureAwait(false))?.ToModellerCollation();
            }
            catch (Exception e)
            {
                logger.Warning(e, "An error occurred when retrieving the primary data source collation");
            }

            return null;
        }
    }
}

namespace ObmeDor.UI.Controllers.Helper
{
    /// <summary>
    /// Processes steps before model processing starts for simple models
    /// </summary>
    public class SimpleModelPreProcessConfigurator : ISimpleModelPreProcessConfigurator
    {
        private readonly SimpleModelCollationSynchronizer simpleModelCollationSynchronizer;
        private readonly IWarehouseOperationContext warehouseOperationContext;
        private readonly IReadOnlyModel model;

        public SimpleModelPreProcessConfigurator(SimpleModelCollationSynchronizer simpleModelCollationSynchronizer, IWarehouseOperationContext warehouseOperationContext, IReadOnlyModel model)
        {
            this.simpleModelCollationSynchronizer = simpleModelCollationSynchronizer;
            this.warehouseOperationContext = warehouseOperationContext;
            this.model = model;
        }

        public async Task ConfigureModel()
        {
            // When the status is CanOwn, nothing is created or synchronized.
            if (warehouseOperationContext.CommandExecutor.GetWarehouseOwnershipStatus(CancellationToken.None) == WarehouseOwnershipStatus.CanOwn)
            {
                return;
            }

            // The warehouse is created with the model's stored collation before syncing. If the
            // source collation then differs, for example stored A against source B, the
            // synchronizer drops it and recreates it with B.
            warehouseOperationContext.CommandExecutor.CreateWarehouse(model.LastKnownCollation);
            await simpleModelCollationSynchronizer.SynchronizeCollationWithPrimaryDataSource().ConfigureAwait(false);
        }
    }
}

namespace ObmeDor.UI.Controllers.Helper
{
    /// <summary>
    /// Merge schema only refresh and data source column update job does not update source columns
    /// </summary>
    public class MergeSchemaOnlyRefreshAndUpdateDataSourceColumnsConfiguration : IRefreshAndUpdateDataSourceColumnsConfiguration
    {
        private readonly IReadOnlyModel model;
        private readonly IConfiguredDataSource dataSource;

        public MergeSchemaOnlyRefreshAndUpdateDataSourceColumnsConfiguration(IReadOnlyModel model, IConfiguredDataSource dataSource)
        {
            this.model = model;
            this.dataSource = dataSource;
        }

        /// <summary>
        /// Re-evaluated on each access; selects only pipelines whose loader reports this data
        /// source as its primary one.
        /// </summary>
        public IEnumerable<IPipeline> TargetPipelines => model.AllPipelines.Where(p => p.Loader.IsPrimaryDataSource(dataSource));
        /// <summary>
        /// Returns false for every pipeline, so this configuration never updates data source
        /// columns.
        /// </summary>
        public bool ShouldUpdateDataSourceColumns(IPipeline pipeline) => false;
    }
}
