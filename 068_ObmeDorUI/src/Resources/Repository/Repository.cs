/*
 * Maps domain objects to modeller resources and resolves resource info by resource id, by name and
 * type, or by domain id, caching hits and many misses. Lookups check the caches first, then query
 * the insecure resource service, keeping only resources that sit below the current model resource.
 * Saves and deletes go through the resource repository and then refresh or drop cached
 * resolutions, so later lookups see new names. A domain object's resource must have been attached,
 * by Attach or LoadResource, before it can be saved.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Helper;
using Pelvazo.Primitives;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Resources.Repository
{
    public class Repository : IRepository, IResourceResolver
    {
        private IResourceRepository resourceRepository;
        private IModelResourceProvider modelResourceProvider;
        private IInsecureResourceService insecureResourceService;

        /// <summary>
        /// Attached resource instances, keyed by resource id and by domain id; Attach writes both
        /// and Delete removes from both.
        /// </summary>
        private readonly IDictionary<Guid, IModellerResource<IDomainState>> _resourceIdToResource = new ConcurrentDictionary<Guid, IModellerResource<IDomainState>>();
        private readonly IDictionary<DomainObjectId, IModellerResource<IDomainState>> _domainIdToResource = new ConcurrentDictionary<DomainObjectId, IModellerResource<IDomainState>>();
        /// <summary>
        /// Resolution caches; a stored NonExistingResourceInfo is a remembered miss and is returned
        /// without another service call.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, IResourceInfo> _resourceResolutionById = new ConcurrentDictionary<Guid, IResourceInfo>();
        private readonly IDictionary<TypedString, IResourceInfo> _resourceResolutionsByName = new ConcurrentDictionary<TypedString, IResourceInfo>();

        public Repository(IResourceRepository resourceRepository, IModelResourceProvider modelResourceProvider, IInsecureResourceService insecureResourceService)
        {
            this.resourceRepository = resourceRepository;
            this.modelResourceProvider = modelResourceProvider;
            this.insecureResourceService = insecureResourceService;
        }

        /// <summary>
        /// The id lookup runs first. Only when it does not give an ExistingResourceInfo does the
        /// lookup fall back to name and type, so an id outside the current model can still resolve
        /// through a resource of type T with that name.
        /// </summary>
        public IResourceInfo Resolve<T>(Guid resourceId, string name)
            where T : Resource
        {
            var resolvedResource = GetResourceById(resourceId);

            if (resolvedResource is ExistingResourceInfo)
                return resolvedResource;

            return GetResourceByNameAndType<T>(name);
        }

        private IResourceInfo GetResourceById(Guid resourceId)
        {
            // Misses are cached here too, so an id that later appears in the model stays
            // unresolved by id until Attach, a save or a name or domain-id lookup overwrites the
            // entry. Under concurrency, GetOrAdd may run the factory more than once.
            return _resourceResolutionById.GetOrAdd(resourceId, GetResourceByIdFromPersistence);
        }

        private IResourceInfo GetResourceByIdFromPersistence(Guid resourceId)
        {
            return CreateResourceInfo(LoadResourcePropertiesById(resourceId));
        }

        private ResourceProperties LoadResourcePropertiesById(Guid resourceId)
        {
            var properties = insecureResourceService.GetResourceProperties(resourceId);

            // InCurrentModel is false for null properties, so a missing id also ends as null here.
            if (!InCurrentModel(properties))
                return null;

            return properties;
        }

        private static IResourceInfo CreateResourceInfo(ResourceProperties properties)
        {
            if (properties != null)
            {
                return new ExistingResourceInfo(properties);
            }

            return new NonExistingResourceInfo();
        }

        private IResourceInfo GetResourceByNameAndType<T>(string name)
            where T : Resource
        {
            var resourceInfo = _resourceResolutionsByName.Get(new NameAndTypeKey<T>(name));

            // A null from the name cache means the key has not been looked up yet; a cached miss
            // is non-null and is returned as is.
            return resourceInfo ?? GetResourceInfoByNameAndTypeFromPersistence<T>(name);
        }

        private IResourceInfo GetResourceInfoByNameAndTypeFromPersistence<T>(string name)
            where T : Resource
        {
            // An empty name returns a miss without a search and without caching it.
            if (name.IsNullOrEmpty())
                return new NonExistingResourceInfo();

            // The search is restricted to descendants of the model resource, filtered by exact
            // name and type T, and takes the first match.
            var searchFilters = new ISearchFilter[] {new ResourceNameFilter(name), new CachedResourceTypeFilter<T>()};
            var resourceProperties = insecureResourceService.SearchDescendantResourceProperties(modelResourceProvider.FindModelResource().Id, searchFilters)
                                                            .FirstOrDefault();

            if (resourceProperties == null)
            {
                // The miss is cached under the name and type key, so repeated lookups of an absent
                // name skip the service.
                _resourceResolutionsByName[new NameAndTypeKey<T>(name)] = new NonExistingResourceInfo();
                return new NonExistingResourceInfo();
            }

            var existingResourceInfo = new ExistingResourceInfo(resourceProperties);
            _resourceResolutionsByName[new NameAndTypeKey<T>(name)] = existingResourceInfo;
            // The id cache is seeded as well, so a later Resolve by this id returns the same info
            // without a service call.
            _resourceResolutionById[resourceProperties.Id] = existingResourceInfo;
            return existingResourceInfo;
        }

        private class NameAndTypeKey<T> : TypedString
        {
            public NameAndTypeKey(string value)
                : base(value) {}

            /// <summary>
            /// XORs the hash of T into the name's hash, so the same name under different resource
            /// types usually falls into different buckets.
            /// </summary>
            public override int GetHashCode()
            {
                return base.GetHashCode() ^ typeof(T).GetHashCode();
            }
        }

        private bool InCurrentModel(ResourceProperties properties)
        {
            // Walks up the parent chain. The result is true when some ancestor's parent is the
            // model resource; null properties or a ModelResource end the walk with false. Example:
            // for a resource whose parent's parent is the model, the parent id does not match, the
            // parent's properties are loaded, and that parent's own parent id matches.
            return properties != null && properties.ResourceType != "ModelResource" &&
                   (properties.Parent.Id == modelResourceProvider.FindModelResource().Id || InCurrentModel(insecureResourceService.GetResourceProperties(properties.Parent.Id)));
        }

        public IResourceInfo Resolve<T>(DomainObjectId domainId)
            where T : Resource
        {
            // Only already cached resolutions are searched, matched on domain id and on
            // ResourceType equal to the short type name of T. SingleOrDefault throws if two cached
            // entries match.
            var result = _resourceResolutionById.Values.SingleOrDefault(ri => (TypedGuid) ri.DomainId == (TypedGuid) domainId && ri.ResourceType == typeof(T).Name);
            return result ?? GetResourceInfoByDomainIdFromPersistence<T>(domainId);
        }

        private IResourceInfo GetResourceInfoByDomainIdFromPersistence<T>(DomainObjectId domainId)
        {
            // A domain-id miss is not cached, unlike a name miss, so each call that misses
            // searches the model's descendants again.
            var searchFilters = new ISearchFilter[] {new DerivedResourceTypesFilter<T>()};
            var resourceProperties = insecureResourceService.SearchDescendantResourceProperties(modelResourceProvider.FindModelResource().Id, searchFilters)
                                                            .FirstOrDefault(p => DomainIdEquals(p, domainId));
            if (resourceProperties == null)
                return new NonExistingResourceInfo();

            var existingResourceInfo = new ExistingResourceInfo(resourceProperties);
            // A hit is cached under its default-culture name with key type T and under its
            // resource id.
            _resourceResolutionsByName[new NameAndTypeKey<T>(resourceProperties.Name.DefaultCultureValue)] = existingResourceInfo;
            _resourceResolutionById[resourceProperties.Id] = existingResourceInfo;
            return existingResourceInfo;
        }

        private static bool DomainIdEquals(ResourceProperties resourceProperties, Guid domainId)
        {
            return (resourceProperties.ExtendedProperties.Value as IModellerResourceProperties).Safe(rp => rp.DomainId == domainId);
        }

        /// <summary>
        /// Each resource id is loaded from the service once; later calls return the attached
        /// instance. The cast throws if a different resource type was attached under this id.
        /// </summary>
        public TResource LoadResource<TResource>(Guid resourceId) where TResource : IModellerResource<IDomainState>
        {
            if (!_resourceIdToResource.ContainsKey(resourceId))
            {
                var resource = LoadResourceById(resourceId);
                if (resource == null)
                    throw new ObjectDoesNotExistsException();
                IModellerResource<IDomainState> r = (IModellerResource<IDomainState>) resource;

                // The clone is attached instead of the instance the service returned.
                Attach(r.Clone());
            }
            return (TResource) _resourceIdToResource[resourceId];
        }

        private Resource LoadResourceById(Guid resourceId)
        {
            var resource = insecureResourceService.GetResourceForRead(resourceId);

            // A null resource passes null, which InCurrentModel rejects, so it ends as
            // ObjectDoesNotExistsException in LoadResource.
            if (!InCurrentModel(resource?.Properties))
                return null;

            return resource;
        }

        /// <summary>
        /// Registers the resource under its resource id and the domain id of its data, and replaces
        /// the id resolution with fresh info; the name cache is not touched.
        /// </summary>
        public void Attach(IModellerResource<IDomainState> resource)
        {
            _resourceIdToResource[resource.Id] = resource;
            _domainIdToResource[resource.Data.Id] = resource;
            _resourceResolutionById[resource.Id] = new ExistingResourceInfo(resource.Properties);
        }

        public void SaveOrCreate(IDomainObject domainObject, ResourceRevision revision = ResourceRevision.NoRevision)
        {
            InnerSave(domainObject, (repo, resource) => repo.SaveOrCreate(resource, revision));
        }

        public void SystemSaveOrCreate(IDomainObject domainObject)
        {
            InnerSave(domainObject, (repo, resource) => repo.SystemSaveOrCreate(resource));
        }

        private void InnerSave(IDomainObject domainObject, Action<IResourceRepository, Resource> saveDelegate)
        {
            // Null means the domain object is known only through a resolution and was never
            // attached, so the save is silently skipped.
            var modellerResource = FindResourceToSave(domainObject);
            if (modellerResource == null)
                return;
            Resource resource = (Resource) modellerResource;
            saveDelegate.Invoke(resourceRepository, resource);

            // After saving, the id resolution is refreshed. Name entries pointing at this id (an
            // old name) and entries keyed by the current name (for example a cached miss) are
            // dropped. Example: after a rename from A to B, entry A goes by the first RemoveAll
            // and a cached miss for B by the second.
            _resourceResolutionById[modellerResource.Id] = new ExistingResourceInfo(resource.Properties);
            _resourceResolutionsByName.RemoveAll(kv => kv.Value.Id == modellerResource.Id);
            _resourceResolutionsByName.RemoveAll(kv => kv.Key.Value == modellerResource.Name.DefaultCultureValue);
        }

        private IModellerResource<IDomainState> FindResourceToSave(IDomainObject domainObject)
        {
            var resource = _domainIdToResource.Get(domainObject.Id);
            if (resource == null)
            {
                // Not attached but resolved with this domain id returns null and skips the save;
                // not known at all throws.
                if (!_resourceResolutionById.Values.None(ri => (TypedGuid) ri.DomainId == (TypedGuid) domainObject.Id))
                    return null;

                throw new ObjectDoesNotExistsException();
            }
            return resource;
        }

        private IModellerResource<IDomainState> LoadResourceByDomainIdForDeletion<T>(DomainObjectId domainId)
            where T : IDomainObject
        {
            // Resolves by domain id using the type ModelSubResourceBase<T>; a result without an id
            // gives null, which Delete turns into ObjectDoesNotExistsException.
            var resourceInfo = Resolve<ModelSubResourceBase<T>>(domainId);
            if (resourceInfo == null || resourceInfo.Id.HasValue == false)
                return null;

            // Loading attaches the resource, and Delete then removes it again from both instance
            // maps.
            return LoadResource<ModellerResource<IDomainState>>(resourceInfo.Id.Value);
        }

        public void Delete<T>(T domainObject)
            where T : IDomainObject
        {
            var resource = _domainIdToResource.Get(domainObject.Id) ?? LoadResourceByDomainIdForDeletion<T>(domainObject.Id);

            if (resource == null)
                throw new ObjectDoesNotExistsException();

            resourceRepository.Delete((Resource) resource);

            // The whole name cache is cleared because the deleted resource may be cached under any
            // name and type key, including a cached miss keyed by its name.
            _resourceIdToResource.Remove(resource.Id);
            _domainIdToResource.Remove(domainObject.Id);
            _resourceResolutionById.RemoveAll(kv => kv.Value.Id == resource.Id);
            _resourceResolutionsByName.Clear();
        }

        public void Attach(IPipeline pipeline, Guid resourceId)
        {
            // Builds an in-memory PipelineResource with the given id under the model resource; it
            // is registered but not saved.
            var resource = (PipelineResource) Resource.CreateDefault(typeof(PipelineResource), OrganizationProfile.Current);

            resource.Id = resourceId;
            resource.Data = pipeline.State;
            resource.Parent = (ModelResource) modelResourceProvider.FindModelResource();
            resource.Name = pipeline.Name.Display;

            resource.Properties.ExtendedProperties.Value = new PipelineResourceProperties
                                                           {
                                                               PipelineId = pipeline.Id
                                                           };

            Attach(resource);

            // The name cache is seeded under the PipelineResource type, so resolving by the
            // pipeline's name finds it without a search.
            _resourceResolutionsByName[new NameAndTypeKey<PipelineResource>(pipeline.Name.Display.DefaultCultureValue)] = new ExistingResourceInfo(resource.Properties);
        }
    }
}
