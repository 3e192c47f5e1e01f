/*
 * Narrows the resource tree's search results to the wanted types and to the resources that can
 * contain them. It filters the base search through the virtual IsShown, and the subclass tightens
 * IsShown to also drop system resources. The list of types is copied once at construction, and a
 * null list means no filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core.Controls.TreeViews
{
    /// <summary>
    /// The resource explorer tree of a "select a resource" popup (028's SelectResourcePopup, PopupStatusIconEditor):
    /// only resources of the wanted types, and the resources that can hold one (so the user can browse down to it).
    /// No wanted types: every resource (the popup then takes any).
    /// </summary>
    public class FilteredResourcePopulationStrategy : ResourcePopulationStrategy
    {
        public FilteredResourcePopulationStrategy(IResourceViewIndex resourceViewIndex,
                                                  IResourceBlobUrlResolver resourceBlobUrlResolver,
                                                  IResourceVisibilityFilters resourceVisibilityFilters,
                                                  ResourceTreeHelper resourceTreeHelper,
                                                  TreeViewChildLimit treeViewChildLimit,
                                                  IEnumerable<Type> resourceTypes)
            : base(resourceViewIndex, resourceBlobUrlResolver, resourceVisibilityFilters, resourceTreeHelper, treeViewChildLimit)
        {
            // Copied so that later changes to the caller's sequence cannot alter the filter; null
            // is treated as empty, which shows everything.
            ResourceTypes = (resourceTypes ?? Enumerable.Empty<Type>()).ToList();
        }

        protected IReadOnlyList<Type> ResourceTypes { get; }

        protected override IEnumerable<ResourceProperties> SearchResourceProperties(SearchContext searchContext, Guid nodeId)
        {
            // Filtering happens after the base search, so each entry the base returns is passed
            // through IsShown in turn.
            return base.SearchResourceProperties(searchContext, nodeId).Where(IsShown);
        }

        protected virtual bool IsShown(ResourceProperties properties)
        {
            if (ResourceTypes.Count == 0)
            {
                return true;
            }
            var typeInfoManager = ResourceTypeInfoManager.Instance;
            // The type manager may not know the type and give null, and then only the descendant
            // check can show the resource.
            var type = typeInfoManager.GetType(properties.ResourceType);
            // A resource is shown if its type is a wanted type or derives from one, or if a wanted
            // type can lie beneath it. With Folder wanted, a folder passes the first test, and a
            // resource type that may contain folders passes the second.
            return ResourceTypes.Any(wanted => type != null && wanted.IsAssignableFrom(type)
                                               || typeInfoManager.CanBeDescendantOf(wanted.Name, properties.ResourceType));
        }
    }

    /// <summary>
    /// <see cref="FilteredResourcePopulationStrategy"/> without the system's own content.
    /// </summary>
    public class SystemContentExcludingFilteredResourcePopulationStrategy : FilteredResourcePopulationStrategy
    {
        public SystemContentExcludingFilteredResourcePopulationStrategy(IResourceViewIndex resourceViewIndex,
                                                                        IResourceBlobUrlResolver resourceBlobUrlResolver,
                                                                        IResourceVisibilityFilters resourceVisibilityFilters,
                                                                        ResourceTreeHelper resourceTreeHelper,
                                                                        TreeViewChildLimit treeViewChildLimit,
                                                                        IEnumerable<Type> resourceTypes)
            : base(resourceViewIndex, resourceBlobUrlResolver, resourceVisibilityFilters, resourceTreeHelper, treeViewChildLimit, resourceTypes)
        {
        }

        /// <summary>
        /// The system check comes first, so system resources are dropped without any type lookup.
        /// </summary>
        protected override bool IsShown(ResourceProperties properties) => !properties.SystemResource && base.IsShown(properties);
    }
}
