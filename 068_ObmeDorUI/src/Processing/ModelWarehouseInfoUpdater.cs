/*
 * Loads a model resource by id, resolves its organization, and then runs the published-model
 * warehouse info update inside a child lifetime scope of the global container. That scope is
 * seeded with the organization, the model resource and a provider wrapping it, plus the model
 * module registrations, so the updater resolved from it works against this model. The method
 * returns false when the resource or its organization cannot be found, and true once the update
 * has run.
 */
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Modules;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing
{
    [SingleInstance(As = new[] { typeof(IModelWarehouseInfoUpdater) })]
    public class ModelWarehouseInfoUpdater : IModelWarehouseInfoUpdater
    {
        private readonly IContainer globalContainer;
        private readonly IInsecureResourceService insecureResourceService;
        private readonly IResourceOrganizationResolver resourceOrganizationResolver;
        private readonly ILogger logger;

        public ModelWarehouseInfoUpdater(IContainer globalContainer, IInsecureResourceService insecureResourceService,
            IResourceOrganizationResolver resourceOrganizationResolver, ILogger logger)
        {
            this.globalContainer = globalContainer;
            this.insecureResourceService = insecureResourceService;
            this.resourceOrganizationResolver = resourceOrganizationResolver;
            this.logger = logger;
        }
        
        public bool UpdateWarehouseInfo(System.Guid modelResourceId, CancellationToken cancellationToken)
        {
            ModelResource modelResource = insecureResourceService.GetForRead<ModelResource>(modelResourceId);
            if (modelResource == null)
                return false;

            var organization = resourceOrganizationResolver.Organization(modelResource.Properties);
            if (organization == null)
                return false;

            // Disposing the scope after the update releases the components resolved for this
            // single model.
            using (var lifetimeScope = globalContainer.BeginLifetimeScope(builder =>
                   {
                       builder.RegisterInstance(organization).As<GarmeFen.Core.Security.Organization>();
                       builder.RegisterInstance(modelResource).As<ModelResource>().As<IModelResource>();
                       builder.RegisterInstance(new ModelResourceModelResourceProvider(modelResource))
                           .As<IModelResourceProvider>();
                       builder.RegisterModule<ModelModule>();
                   }))
            {
                var warehouseInfoUpdater = lifetimeScope.Resolve<IPublishedModelWarehouseInfoUpdater>();
                warehouseInfoUpdater.UpdateWarehouseInfo(logger, cancellationToken);
            }

            // True only reports that the update was invoked; an exception thrown by the update
            // propagates to the caller instead of producing false.
            return true;
        }
    }
}
