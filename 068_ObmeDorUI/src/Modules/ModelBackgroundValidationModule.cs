/*
 * Sets up a validation container for a model, so background checks work on a copy. The model
 * resource is cloned on first resolution and exposed under its own, base and interface types. A
 * model proxy and a duplicates judge are registered as single instances.
 */
using Pelvazo.DependencyInjection;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Validation;

namespace ObmeDor.UI.Modules
{
    public class ModelBackgroundValidationModule : IBackgroundValidationModule
    {
        private readonly ModelResource resource;

        public ModelBackgroundValidationModule(ModelResource resource)
        {
            this.resource = resource;
        }


        public void Register(ContainerBuilder builder)
        {
            // No repository is registered and the clone is not attached to one. Only the copied
            // resource itself is exposed.
            builder
                .Register(c => ((Resource)resource).Clone())
                .AsSelfAndBaseTypes()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ModelProxy>()
                .As<IResourceAwareModel>()
                .As<IModel>()
                .As<IReadOnlyModel>()
                .SingleInstance();

            builder.RegisterType<PipelineCanIntroduceDuplicatesJudge>()
                .As<IPipelineCanIntroduceDuplicatesJudge>()
                .SingleInstance();
        }
    }
}
