using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// Hands a resource about to be saved from its view to the IResourceControlBeforeSaveHandler&lt;T&gt; registered for
    /// its runtime type (the modeller's for model resources); types with no handler are saved as they are.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IResourceControlBeforeSaveHandler) })]
    public class ResourceControlBeforeSaveHandler : IResourceControlBeforeSaveHandler
    {
        private readonly ILifetimeScope parentScope;

        public ResourceControlBeforeSaveHandler(ILifetimeScope parentScope)
        {
            this.parentScope = parentScope;
        }

        public void OnBeforeSave(Resource resource) => OnBeforeSaveTyped((dynamic) resource);

        private void OnBeforeSaveTyped<T>(T resource) where T : Resource =>
            parentScope.ResolveOptional<IResourceControlBeforeSaveHandler<T>>()?.OnBeforeSave(resource);
    }
}
