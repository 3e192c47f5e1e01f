/*
 * Serves the resources of one checkpoint as seen by one user, loading them lazily from the history
 * repository. The first request for an id pulls that resource with all its descendants and caches
 * them twice: by their own id, and in id-comparing sets under their parent id. Child and
 * descendant searches read the parent's cached child set, optionally widen it breadth-first, and
 * keep resources that pass every filter. Search metadata is built per resource only when a filter
 * asks for it, then cached by id.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.History;
using GarmeFen.Core.Resources.History.Checkpoints;
using GarmeFen.Core.Security;
using GarmeFen.Core.Persistence.SearchFilters;
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.Models.Summaries
{
    public class CheckpointSummaryResourceProvider : ISummaryResourceProvider
    {
        private readonly ResourceHistoryRepository _historyRepository;
        private readonly CheckpointId _checkpointId;
        private readonly User _user;
        private readonly IDictionary<Guid, Resource> _resourceLookup;
        /// <summary>
        /// Sets compare resources by id alone, so a resource met again through an overlapping
        /// subtree load is not added twice.
        /// </summary>
        private readonly IDictionary<Guid, ISet<Resource>> _childLookup;
        private readonly IDictionary<Guid, XElement> _resourceSearchMetadata;
        private static readonly GenericEqualityComparer<Resource> ResourceIdComparer = new GenericEqualityComparer<Resource>((a, b) => a.Id.Equals(b.Id), r => r.Id.GetHashCode());

        public CheckpointSummaryResourceProvider(ResourceHistoryRepository historyRepository, CheckpointId checkpointId, User user)
        {
            _historyRepository = historyRepository;
            _checkpointId = checkpointId;
            _user = user;
            _resourceLookup = new Dictionary<Guid, Resource>();
            _childLookup = new Dictionary<Guid, ISet<Resource>>();
            _resourceSearchMetadata = new Dictionary<Guid, XElement>();
        }

        public IEnumerable<Resource> SearchChildResources(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            return SearchResources(parentResourceId, r => r, searchFilters);
        }

        public IEnumerable<Resource> SearchDescendantResources(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            return SearchResources(parentResourceId, TraverseDescendentResources, searchFilters);
        }

        /// <summary>
        /// Breadth-first and lazy: each resource is yielded before its children are queued, so a
        /// parent P with children A and B, where A has child C, yields A, B, C. A resource with no
        /// child entry ends its branch.
        /// </summary>
        private IEnumerable<Resource> TraverseDescendentResources(IEnumerable<Resource> resources)
        {
            Queue<Resource> resourcesToSearch = new Queue<Resource>(resources);

            while (resourcesToSearch.Any())
            {
                Resource current = resourcesToSearch.Dequeue();

                yield return current;

                var children = _childLookup.Get(current.Id);
                if (children is null)
                {
                    continue;
                }

                children.ForEach(resourcesToSearch.Enqueue);
            }
        }

        /// <summary>
        /// Loading the parent's subtree files its children under its id, and a parent with no
        /// cached children gives an empty result. With no filters, All is true for every resource,
        /// so everything is returned. Filtering waits until the result is enumerated, and metadata
        /// is passed as a delegate so it is only built if a filter calls it.
        /// </summary>
        private IEnumerable<Resource> SearchResources(Guid parentResourceId, Func<IEnumerable<Resource>, IEnumerable<Resource>> expand, ISearchFilter[] searchFilters)
        {
            if (!_resourceLookup.ContainsKey(parentResourceId))
            {
                PopulateResourceLookup(parentResourceId);
            }

            return expand(_childLookup.Get(parentResourceId) ?? Enumerable.Empty<Resource>())
                .Where(r => searchFilters.All(f => f.ResourceMatchesFilter(r.Properties, () => GetSearchMetadata(r))));
        }

        public Resource GetResource(Guid resourceId)
        {
            if (!_resourceLookup.ContainsKey(resourceId))
            {
                PopulateResourceLookup(resourceId);
            }

            return _resourceLookup.Get(resourceId);
        }

        private void PopulateResourceLookup(Guid resourceId)
        {
            foreach (Resource resource in _historyRepository.GetResourceAndDescendantsFromCheckpoint(_checkpointId, resourceId, _user))
            {
                _resourceLookup.GetOrCreateNew(resource.Id, () => resource);
                _childLookup.GetOrCreateNew(resource.ParentId, () => new HashSet<Resource>(ResourceIdComparer)).Add(resource);
            }
        }

        private XElement GetSearchMetadata(Resource resource)
        {
            return _resourceSearchMetadata.GetOrCreateNew(resource.Id, resource.GenerateSearchMetadata);
        }
    }
}
