using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.DependencyInjection;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Modules;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.ModelServers
{
    /// <summary>
    /// Registered as a single instance, so every organisation's upgrade goes through one shared
    /// upgrader; per-model state lives only in the lifetime scope built in UpgradeModelWarehouse.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IOrganizationWarehousesUpgrader) })]
    public class OrganizationWarehousesUpgrader : IOrganizationWarehousesUpgrader
    {
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly IApplicationUpgradeProgressTracker _progressTracker;
        private readonly IContainer _globalContainer;
        private readonly ICultureProvider _ambientCultureProvider;
        private readonly ILogger _logger;

        public OrganizationWarehousesUpgrader(IInsecureResourceService insecureResourceService, IApplicationUpgradeProgressTracker progressTracker, IContainer globalContainer, ICultureProvider ambientCultureProvider, ILogger logger)
        {
            _insecureResourceService = insecureResourceService;
            _progressTracker = progressTracker;
            _globalContainer = globalContainer;
            _ambientCultureProvider = ambientCultureProvider;
            _logger = logger;
        }

        // Upgrades the warehouse of each model in the organisation that has a readable model
        // server reference, one model after another; models without one are skipped by the filter.
        public async Task Upgrade(Organization organization)
        {
            _logger.Information("Upgrading warehouses for organization {Organization}", organization.Name.DefaultCultureValue);
            
            // System Context is implicit because the resource here is loaded without specifying
            // the context resource service which will default to IInsecureResourceService
            var models = _insecureResourceService
                .SearchAllResources(organization.TypedId, new ResourceTypeFilter(new[] { typeof(ModelResource) }))
                .OfType<ModelResource>()
                .Where(m => m.ModelServerResourceReference?.ResourceForRead != null);

            // Models are awaited in sequence, so only one warehouse upgrade runs at a time, and a
            // failure in one model is logged inside UpgradeModelWarehouse without stopping the
            // rest.
            foreach (var model in models)
            {
                await UpgradeModelWarehouse(organization, model);
            }
        }

        private async Task UpgradeModelWarehouse(Organization organization, ModelResource model)
        {
            var contextLogger = _logger.ForContext("Organization", organization.Name.DefaultCultureValue).ForContext("Model", model.Name.DefaultCultureValue);

            _progressTracker.Update(HelpersText.UpgradingWarehouseForModel.FormatLocal(model.Name));
            contextLogger.Information("Upgrading warehouse for {Model}", model.Name.DefaultCultureValue);

            try
            {
                // Runs under the system user, since no real user context exists during an
                // application upgrade.
                using (new SystemUserContext())
                {
                    // A fresh scope per model means model-specific registrations from
                    // ForWarehouseUpgrade never leak into the next model or into the global
                    // container.
                    using (var scope = _globalContainer.BeginLifetimeScope(builder => ForWarehouseUpgrade(builder, model, organization)))
                    {
                        var warehouseUpgrader = scope.Resolve<IWarehouseUpgrader>();

                        // Some models don't use their own warehouse, so we're going to check if the warehouse for the current model needs to be upgraded
                        var shouldUpgrade = WarehouseShouldUpgrade(scope.Resolve<IWarehouseConnectionProvider>(), contextLogger, CancellationToken.None);

                        if (shouldUpgrade)
                        {
                            // A failed result is only logged as a warning and is not thrown, so
                            // the loop carries on with the next model.
                            var result = await warehouseUpgrader.UpgradeWarehouse();
                            if (result.WasSuccessful)
                            {
                                contextLogger.Information("Warehouse Upgrade for {Model} succeeded", model.Name.DefaultCultureValue);
                            }
                            else
                            {
                                contextLogger.Warning("Warehouse Upgrade for {Model} failed: {ErrorMessage}", model.Name.DefaultCultureValue, result.ErrorMessage);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions flagged by AlwaysThrow escape and abort the whole organisation's
                // upgrade; all others are logged and the model is skipped.
                if (ex.AlwaysThrow())
                {
                    throw;
                }
                contextLogger.Warning(ex, "An error occurred during Warehouse Upgrade for {Model}: {ErrorMessage}", model.Name.DefaultCultureValue, ex.Message);
            }
        }

        private void ForWarehouseUpgrade(ContainerBuilder builder, ModelResource model, Organization organization)
        {
            // The ModelResourceModelResourceProvider updates the Wip every time the ModelResource changes,
            // so register this to get the latest ModelResource provided to it for the current scope.
            // In the normal scenario, any AddModel request is created and persisted before a new scope container is
            // created, so we do not need the same scenarios as used when creating a division model scenario.
            builder.RegisterInstance(model).AsSelfAndBaseTypes().AsImplementedInterfaces();

            // ModelModule supplies IModel, which the parameter provider registration below
            // resolves.
            builder.RegisterModule<ModelModule>();
            
            builder
                .Register(c => c.Resolve<IModel>()).As<IMutableParameterProvider>()
                .As<IParameterProvider>();
            
            // This constructs a model resource provider which contains the same resource as the container above.
            builder.Register(c => new ModelResourceModelResourceProvider(c.Resolve<ModelResource>())).As<IModelResourceProvider>();

            // No request user exists in this scenario; the current-user service reads the user through the static user
            // provider, which inside the SystemUserContext that UpgradeModelWarehouse opens is the system user. At a
            // minimum we never have external resources that need loading here.
            builder.RegisterInstance(CurrentUserResourceService.Static)
                .As<IUserResourceService>()
                .As<IContextualResourceService>();
            
            // We need a fake web context to pass a user provider that will be able to get the user WebContext context
            // need to pass the organization as we don't have the db context available
            builder
                .RegisterInstance(
                    new ThreadWebContext(new StaticUserProvider(), organization, _ambientCultureProvider))
                .As<IThreadWebContext>();

            // This registration allows Resources without an Organization to pass a valid organization to IFeatureSwitchSource
            builder.RegisterInstance(new SpecifiedOrganizationSource(organization)).As<IOrganizationSource>();
        }

        // Returns true only when this model owns its warehouse and the stored version is known and
        // lower than the latest. A missing version, any other ownership status or an error all
        // mean no upgrade.
        private static bool WarehouseShouldUpgrade(IWarehouseConnectionProvider warehouseConnectionProvider, ILogger logger, CancellationToken cancellationToken)
        {
            using (var executor = warehouseConnectionProvider.CreateCommandExecutor())
            {
                try
                {
                    var warehouseOwnershipStatus = executor.GetWarehouseOwnershipStatus(cancellationToken);

                    if (warehouseOwnershipStatus != WarehouseOwnershipStatus.CanOwn)
                    {
                        // This model doesn't own its warehouse, so don't attempt to upgrade it.
                        logger.Information("Warehouse Upgrade skipped because the warehouse does not belong to this model: {Status}", warehouseOwnershipStatus);
                        return false;
                    }

                    var warehouseVersion = executor.LoadWarehouseVersion(cancellationToken);

                    // A null version gives false, so a warehouse whose version cannot be read is
                    // left alone. For example, stored version 3 with latest 5 returns true, and 5
                    // with latest 5 returns false.
                    return warehouseVersion != null && (warehouseVersion < executor.LatestWarehouseVersion);
                }
                catch (Exception ex)
                {
                    if (ex.AlwaysThrow())
                    {
                        throw;
                    }
                    logger.Information(ex, "An error occurred when deciding whether the warehouse should be automatically upgraded: {ErrorMessage}", ex.Message);
                    // Non-fatal errors are treated as "do not upgrade", so a warehouse that cannot
                    // be checked is skipped rather than failing the model.
                    return false;
                }
            }
        }
    }
}
