/*
 * Before a resource is persisted, imported or pasted, this handler fills in its cube connection
 * from the nearest ancestor whose registered type can provide one. On persist, the ancestors come
 * from the resource's own properties, and the inner handler runs afterwards. On import or paste,
 * the destination root is tried first and then its ancestors; the inner handler is not called on
 * that path.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.Connections;

namespace GarmeFen.Core.Resources.Drillthrough
{
    /// <summary>
    /// For resources saved (or imported, pasted) under a resource that provides a cube connection, such as a model:
    /// a resource whose connection is unset or inherited takes the nearest such ancestor's connection. The inner
    /// handler then runs as the resource's own persist handler. Written here from its two subclasses' use.
    /// </summary>
    public abstract class InheritCubeConnectionOnPersistHandler<T> : IResourcePersistHandler<T>, IResourceImportOrPasteHandler<T>
        where T : Resource, IRequiresACubeConnection
    {
        private readonly IResourceAncestryService _ancestryService;
        private readonly IResourceTypeInfoManager _resourceTypeInfoManager;
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly IResourcePersistHandler<T> _innerPersistHandler;

        protected InheritCubeConnectionOnPersistHandler(IResourceAncestryService ancestryService, IResourceTypeInfoManager resourceTypeInfoManager,
            IInsecureResourceService insecureResourceService, IResourcePersistHandler<T> innerPersistHandler)
        {
            _ancestryService = ancestryService;
            _resourceTypeInfoManager = resourceTypeInfoManager;
            _insecureResourceService = insecureResourceService;
            _innerPersistHandler = innerPersistHandler;
        }

        public void HandlePersist(T resource)
        {
            // The connection is set before the inner handler runs, so the inner handler sees the
            // inherited connection.
            InheritConnection(resource, _ancestryService.AncestryProperties(resource.Properties));
            _innerPersistHandler.HandlePersist(resource);
        }

        public void OnPreImportOrPaste(T resource, PasteSource source, Resource destinationRoot)
        {
            // A missing destination root, or one without properties, leaves the connection as it
            // is.
            if (destinationRoot?.Properties == null)
                return;
            InheritConnection(resource, new[] { destinationRoot.Properties }.Concat(_ancestryService.AncestryProperties(destinationRoot.Properties)));
        }

        public bool OnPostImportOrPaste(T resource, PasteSource source, ConflictResolution conflictResolution) => false;

        private void InheritConnection(T resource, IEnumerable<ResourceProperties> ancestorsNearestFirst)
        {
            // Only a null connection or one marked as inherited is replaced; an explicitly set
            // connection is kept.
            if (resource.Connection != null && resource.Connection is not IInheritedCubeConnectionInfo)
                return;

            // Ancestors whose resource type the manager cannot resolve are skipped. Only the first
            // matching ancestor is used, and no further ancestor is tried.
            var provider = ancestorsNearestFirst.FirstOrDefault(p =>
                _resourceTypeInfoManager.GetType(p.ResourceType) is { } type && typeof(ICanProvideACubeConnection).IsAssignableFrom(type));
            // If the read returns nothing or a non-provider, the connection stays unchanged.
            if (provider != null && _insecureResourceService.GetResourceForRead(provider.Id) is ICanProvideACubeConnection connectionProvider)
                resource.Connection = connectionProvider.GetCubeConnection();
        }
    }
}
