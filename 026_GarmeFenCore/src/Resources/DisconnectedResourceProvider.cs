/*
 * Answers resource lookups and searches from an in-memory DisconnectedResourceSet instead of a
 * store. Each query starts from one of two places: the set's flat AllResources/AllResourceItems
 * lists, or a single item found by id, from which it walks Children links for child and descendant
 * queries. Each candidate is tested with SearchFilter.AllFiltersMatchResource, and the Properties
 * variants project the matching resources. Results are deferred LINQ sequences, so the set is read
 * only when the caller enumerates them. Overloads taking a SecurityPrincipal forward to their
 * principal-less counterparts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Core.Persistence.SearchFilters;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources
{
    public class DisconnectedResourceProvider : IDisconnectedResourceProvider
    {
        /// <summary>
        /// Assigned once in the constructor and only read afterwards; every query reads from this
        /// set.
        /// </summary>
        private DisconnectedResourceSet resourceSet;

        public DisconnectedResourceProvider(DisconnectedResourceSet resourceSet)
        {
            this.resourceSet = resourceSet;
        }
        public IEnumerable<Resource> SearchChildResources(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            // GenerateSearchMetadata is passed as a delegate rather than called here, so the
            // filter code decides whether metadata gets built for each child.
            return GetChildResources(parentResourceId).Where(r => SearchFilter.AllFiltersMatchResource(searchFilters, r.Properties, r.GenerateSearchMetadata));
        }

        public IEnumerable<ResourceProperties> SearchDescendantResourceProperties(Guid resourceId, params ISearchFilter[] searchFilters)
        {
            return SearchDescendantResources(resourceId, searchFilters).Select(r => r.Properties);
        }

        public Resource GetResource(Guid resourceId)
        {
            // Null when no item has this id: GetDisconnectedResource yields null and the ?.
            // operator short-circuits.
            return GetDisconnectedResource(resourceId)?.Resource;
        }

        public ResourceProperties GetResourceProperties(Guid resourceId)
        {
            return GetDisconnectedResource(resourceId)?.Resource.Properties;
        }

        public IEnumerable<ResourceProperties> SearchChildResourceProperties(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            return SearchChildResources(parentResourceId, searchFilters).Select(r => r.Properties);
        }

        public IEnumerable<Resource> GetChildResources(Guid parentResourceId)
        {
            // Returns only direct children, mapping the parent item's Children to their Resource.
            // GetDisconnectedResource gives null for an unknown id, and Maybe() is applied to that
            // item before SelectMany.
            return GetDisconnectedResource(parentResourceId).Maybe().SelectMany(r => r.Children).Select(r => r.Resource);
        }

        public IEnumerable<ResourceProperties> SearchAllResourceProperties(Guid organizationId, params ISearchFilter[] searchFilters)
        {
            // Searches every resource held by the set, not a subtree under a root.
            return resourceSet.AllResources.Where(r => SearchFilter.AllFiltersMatchResource(searchFilters, r.Properties, r.GenerateSearchMetadata)).Select(r => r.Properties);
        }

        public IEnumerable<string> ResourceTags(Guid rootResourceId, params ISearchFilter[] searchFilters)
        {
            // Include tags for root role, availability data sources, etc. These are necessary for reading date ranges from admin UI.
            var resources = GetDisconnectedResource(rootResourceId).Maybe(dr => dr.Resource).Concat(SearchDescendantResources(rootResourceId));
            // The filters run once over the concatenated sequence, so the root is tested the same
            // way as its descendants. The descendant walk itself is called with no filters.
            var propertiesForTags = resources.Where(r => SearchFilter.AllFiltersMatchResource(searchFilters, r.Properties, r.GenerateSearchMetadata));
            // Distinct keeps the first occurrence of each tag, so the root's tags come first. For
            // example, root tags [a, b] and a child's tags [b, c] give a, b, c.
            return propertiesForTags.SelectMany(r => r.Properties.TagList).Distinct();
        }

        public IEnumerable<Resource> SearchAllResources(Guid organizationId, PersistenceLogLevel logLevel, params ISearchFilter[] searchFilters)
        {
            return resourceSet.AllResources.Where(r => SearchFilter.AllFiltersMatchResource(searchFilters, r.Properties, r.GenerateSearchMetadata)).Select(resource => resource);
        }

        public IEnumerable<Resource> SearchDescendantResources(Guid resourceId, params ISearchFilter[] searchFilters)
        {
            // Starts from the item's direct children and continues with TreePreorder over each
            // item's Children, so the starting resource itself is never included. Filters are
            // applied after flattening.
            return GetDisconnectedResource(resourceId).Maybe().SelectMany(r => r.Children).TreePreorder(r => r.Children).Select(r => r.Resource).Where(r => SearchFilter.AllFiltersMatchResource(searchFilters, r.Properties, r.GenerateSearchMetadata));
        }

        private DisconnectedResourceItem<Resource> GetDisconnectedResource(Guid resourceId)
        {
            // Linear scan by id over AllResourceItems, returning the first match or null. Every
            // id-based method in this class pays for one pass over the set.
            return resourceSet.AllResourceItems.FirstOrDefault(r => r.Id == resourceId);
        }

        public bool ResourceExists(Guid resourceId)
        {
            return GetDisconnectedResource(resourceId) != null;
        }

        #region Secure

        /// <summary>
        /// Each overload in this region forwards to the matching overload above and does not pass
        /// the principal on.
        /// </summary>
        public Resource GetResource(Guid resourceId, SecurityPrincipal principal)
        {
            return GetResource(resourceId);
        }

        public ResourceProperties GetResourceProperties(Guid resourceId, SecurityPrincipal principal)
        {
            return GetResourceProperties(resourceId);
        }

        public IEnumerable<ResourceProperties> SearchChildResourceProperties(Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
        {
            return SearchChildResourceProperties(parentResourceId, searchFilters);
        }

        public IEnumerable<Resource> GetChildResources(Guid parentResourceId, SecurityPrincipal principal)
        {
            return GetChildResources(parentResourceId);
        }

        public IEnumerable<Resource> SearchChildResources(Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
        {
            return SearchChildResources(parentResourceId, searchFilters);
        }

        public IEnumerable<Resource> SearchDescendantResources(Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
        {
            return SearchDescendantResources(parentResourceId, searchFilters);
        }

        public IEnumerable<ResourceProperties> SearchDescendantResourceProperties(Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
        {
            return SearchDescendantResourceProperties(parentResourceId, searchFilters);
        }

        public IEnumerable<Resource> SearchAllResources(Guid organizationId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
        {
            // Passes PersistenceLogLevel.Information because the principal-less overload requires
            // a log level.
            return SearchAllResources(organizationId, PersistenceLogLevel.Information, searchFilters);
        }

        public IEnumerable<ResourceProperties> SearchAllResourceProperties(Guid organizationId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
        {
            return SearchAllResourceProperties(organizationId, searchFilters);
        }

        public IEnumerable<ResourceProperties> SearchAllVisibleResourceProperties(Guid organizationId, SecurityPrincipal principal, params ISearchFilter[] searchFilters)
        {
            // Routes through the secure SearchAllResourceProperties overload, so its result
            // matches SearchAllResourceProperties.
            return SearchAllResourceProperties(organizationId, principal, searchFilters);
        }

        public IEnumerable<string> ResourceTags(Guid rootResourceId, SecurityPrincipal securityPrincipal)
        {
            // Calls the single-argument form, which passes an empty filter array to ResourceTags.
            return ResourceTags(rootResourceId);
        }
        #endregion
    }
}
