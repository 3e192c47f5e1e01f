using Autofac.AttributeExtensions;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Hands an imported or pasted resource to the IResourceImportOrPasteHandler&lt;T&gt; registered for its runtime type,
    /// as ResourcePersistHandler does for persist handlers; types with no handler are left alone.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IResourceImportOrPasteHandler) })]
    public class ResourceImportOrPasteHandler : IResourceImportOrPasteHandler
    {
        private readonly ILifetimeScope parentScope;

        public ResourceImportOrPasteHandler(ILifetimeScope parentScope)
        {
            this.parentScope = parentScope;
        }

        public void OnPreImportOrPaste(Resource resource, PasteSource source, Resource destinationRoot) => PreTyped((dynamic) resource, source, destinationRoot);

        public bool OnPostImportOrPaste(Resource resource, PasteSource source, ConflictResolution conflictResolution) => PostTyped((dynamic) resource, source, conflictResolution);

        private void PreTyped<T>(T resource, PasteSource source, Resource destinationRoot) where T : Resource =>
            parentScope.ResolveOptional<IResourceImportOrPasteHandler<T>>()?.OnPreImportOrPaste(resource, source, destinationRoot);

        private bool PostTyped<T>(T resource, PasteSource source, ConflictResolution conflictResolution) where T : Resource =>
            parentScope.ResolveOptional<IResourceImportOrPasteHandler<T>>()?.OnPostImportOrPaste(resource, source, conflictResolution) ?? false;
    }
}
