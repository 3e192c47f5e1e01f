/*
 * Passes a resource to the persist handler registered for its runtime type, if one exists.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Core.Resources
{
    [InstancePerDependency(As = new[] { typeof(IResourcePersistHandler) })]
    public class ResourcePersistHandler : IResourcePersistHandler
    {
        private readonly ILifetimeScope parentScope;

        public ResourcePersistHandler(ILifetimeScope parentScope)
        {
            this.parentScope = parentScope;
        }

        public void HandlePersist(Resource resource)
        {
            // The dynamic cast binds T to the resource's actual runtime type instead of Resource.
            HandleTyped((dynamic) resource);
        }

        private void HandleTyped<T>(T resource) where T : Resource
        {
            // If no handler is registered for T, ResolveOptional yields null and nothing happens.
            parentScope.ResolveOptional<IResourcePersistHandler<T>>()?.HandlePersist(resource);
        }
    }
}
