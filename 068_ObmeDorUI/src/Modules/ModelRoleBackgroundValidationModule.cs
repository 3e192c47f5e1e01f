/*
 * Gives a background validation container its own copy of the model role. The resource is cloned
 * once, on first resolution, and exposed under its own, base and interface types. No repository or
 * model is registered.
 */
using Pelvazo.DependencyInjection;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Validation;

namespace ObmeDor.UI.Modules
{
    public class ModelRoleBackgroundValidationModule : IBackgroundValidationModule
    {
        private readonly ModelRoleResource resource;

        public ModelRoleBackgroundValidationModule(ModelRoleResource resource)
        {
            this.resource = resource;
        }


        public void Register(ContainerBuilder builder)
        {
            builder
                .Register(c => ((Resource)resource).Clone())
                .AsSelfAndBaseTypes()
                .AsImplementedInterfaces()
                .SingleInstance();
        }
    }
}
