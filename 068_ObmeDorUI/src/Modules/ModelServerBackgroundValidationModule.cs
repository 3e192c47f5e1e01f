using Pelvazo.DependencyInjection;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Validation;

namespace ObmeDor.UI.Modules
{
    /// <summary>
    /// Exposes a cloned model server resource under all its base types and interfaces for background validation, as
    /// the role view does for its role (the server view registers its rule set's background validator, and no class
    /// gave it the module that validator needs).
    /// </summary>
    public class ModelServerBackgroundValidationModule : IBackgroundValidationModule
    {
        private readonly MicrosoftModelServerResource resource;

        public ModelServerBackgroundValidationModule(MicrosoftModelServerResource resource)
        {
            this.resource = resource;
        }

        public void Register(ContainerBuilder builder)
        {
            // Cloned on first resolve and kept for the container's life, so later edits to the original are not seen.
            builder
                .Register(c => ((Resource)resource).Clone())
                .AsSelfAndBaseTypes()
                .AsImplementedInterfaces()
                .SingleInstance();
        }
    }
}
