/*
 * Sets up a validation container for a domain-state resource, so background checks run against a
 * copy instead of the live resource. The copy is made on first resolution and attached to the
 * container's single Repository. It is exposed under its own types, its base types and its
 * interfaces. A model proxy, the model resource provider passed in, and a duplicates judge are
 * registered beside it.
 */
using Pelvazo.DependencyInjection;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Validation;

namespace ObmeDor.UI.Modules
{
    public class DomainResourceBackgroundValidationModule<T> : IBackgroundValidationModule
        where T : IDomainState
    {
        private readonly IModellerResource<T> resource;
        private readonly IModelResourceProvider modelResourceProvider;

        public DomainResourceBackgroundValidationModule(IModellerResource<T> resource, IModelResourceProvider modelResourceProvider)
        {
            this.resource = resource;
            this.modelResourceProvider = modelResourceProvider;
        }


        public void Register(ContainerBuilder builder)
        {
            // The delegate resolves Repository at resolve time, so the clone is attached to the
            // single Repository registered further down, whatever the registration order.
            builder
                .Register(c => CloneAndAttachTo(c.Resolve<Repository>()))
                .AsSelfAndBaseTypes()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ModelProxy>()
                .As<IResourceAwareModel>()
                .As<IModel>()
                .As<IReadOnlyModel>()
                .SingleInstance();

            builder.RegisterType<Repository>()
                .AsSelf()
                .As<IRepository>()
                .As<IResourceResolver>()
                .SingleInstance();

            builder.RegisterInstance(modelResourceProvider)
                .As<IModelResourceProvider>();

            builder.RegisterType<PipelineCanIntroduceDuplicatesJudge>()
                .As<IPipelineCanIntroduceDuplicatesJudge>()
                .SingleInstance();
        }

        private Resource CloneAndAttachTo(Repository repository)
        {
            var clone = resource.Clone();
            // The clone must also be usable as the IDomainState form of the resource, which Attach
            // takes, and as a Resource. Otherwise these casts throw InvalidCastException.
            repository.Attach((IModellerResource<IDomainState>)clone);
            return (Resource)clone;
        }
    }
}
