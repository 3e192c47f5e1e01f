/*
 * Sets up a validation container for the model wizard. The wizard resource is cloned on first
 * resolution, and the clone's data source and date pipeline parts are attached to the container's
 * single Repository. A model proxy and the repository itself are also registered as single
 * instances.
 */
using Pelvazo.DependencyInjection;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Validation;

namespace ObmeDor.UI.Modules
{
    public class ModelWizardBackgroundValidationModule : IBackgroundValidationModule
    {
        private readonly ModelWizardResource resource;

        public ModelWizardBackgroundValidationModule(ModelWizardResource resource)
        {
            this.resource = resource;
        }


        public void Register(ContainerBuilder builder)
        {
            builder
                .Register(c => CloneAndAttachTo(c.Resolve<Repository>()))
                .AsSelfAndBaseTypes()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ModelProxy>()
                .As<IResourceAwareModel>()
                .As<Core.DomainModel.IModel>()
                .As<Core.DomainModel.IReadOnlyModel>()
                .SingleInstance();

            builder.RegisterType<Repository>()
                .AsSelf()
                .As<IRepository>()
                .As<IResourceResolver>()
                .SingleInstance();
        }

        private Resource CloneAndAttachTo(Repository repository)
        {
            // The clone is cast back to ModelWizardResource to reach its parts. Each part is
            // attached only when it is present, so a wizard with neither part returns a clone with
            // nothing attached. The wizard clone itself is never attached.
            var clone = (ModelWizardResource) resource.Clone();

            if (clone.DataSourceResource != null)
                repository.Attach((IModellerResource<IDomainState>)clone.DataSourceResource);
            if (clone.DatePipelineResource != null)
                repository.Attach((IModellerResource<IDomainState>)clone.DatePipelineResource);

            return clone;
        }
    }
}
