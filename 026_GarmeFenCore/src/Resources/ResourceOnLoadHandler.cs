/*
 * Runs a type-specific on-load handler for a resource. The static Instance starts as a
 * NullResourceOnLoaderHandler, and each HandleOnLoad call opens a child lifetime scope from which
 * the handler for the resource's runtime type is resolved.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DependencyInjection;


namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Provides a static way to trigger resource handlers from within persistence layers.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IResourceOnLoadHandler) })]
    public class ResourceOnLoadHandler : IResourceOnLoadHandler
    {
        public static IResourceOnLoadHandler Instance { get; set; } = new NullResourceOnLoaderHandler();
        private ILifetimeScope parentScope;

        public ResourceOnLoadHandler(ILifetimeScope parentScope)
        {
            this.parentScope = parentScope;
        }

        public void HandleOnLoad(Resource resource)
        {
            // The dynamic cast makes T bind to the resource's runtime type, so a handler
            // registered for that concrete subclass is found.
            HandleTyped((dynamic)resource);
        }

        private void HandleTyped<T>(T resource) where T : Resource
        {
            // The scope is disposed after the handler runs, so anything resolved for one call does
            // not outlive it.
            using (var scope = parentScope.BeginLifetimeScope())
            {
                var handler = scope.ResolveOptional<IResourceOnLoadHandler<T>>();
                if (handler == null)
                {
                    // No handler is registered for this type, so loading continues without any
                    // action.
                    return;
                }
                handler.HandleOnLoad(resource);
            }
        }
    }
}
