/*
 * Builds a resource set from root resources plus the descendants reachable through child resource
 * properties, keeping only types whose type info allows pasting. Roots come either from Ids,
 * fetched for the current user, or from resources passed in directly. Both the roots and the full
 * list are computed on the first read of Resources and cached. Supporting resources stay empty
 * here; subclasses may override the walk and the filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// PreparedResourceSet which contains a list of specified resources as well as all of their descendants.
    /// </summary>
    public class WithDescendantsPreparedResourceSet : PreparedResourceSet
    {
        protected readonly IEnumerable<Guid> RootResourceIds;

        public WithDescendantsPreparedResourceSet(IEnumerable<Guid> rootResourceIds)
        {
            RootResourceIds = rootResourceIds;
            // The Select is deferred, so the lookups run only when the roots are enumerated inside
            // GetResourcesAndDescendants, under the system user context.
            _rootResources = new Lazy<IEnumerable<Resource>>(() => RootResourceIds.Select(resourceId => SecureResourceService.Static.GetResourceForRead(resourceId, User.CurrentUser)));
            _resources = new Lazy<IEnumerable<Resource>>(GetResourcesAndDescendants);
        }

        public WithDescendantsPreparedResourceSet(IReadOnlyList<Resource> rootResources)
        {
            RootResourceIds = rootResources.Select(r=>r.Id).ToList();
            _rootResources = new Lazy<IEnumerable<Resource>>(() => rootResources);
            _resources = new Lazy<IEnumerable<Resource>>(GetResourcesAndDescendants);
        }

        private readonly Lazy<IEnumerable<Resource>> _resources;
        private readonly Lazy<IEnumerable<Resource>> _rootResources;

        public override IEnumerable<Resource> Resources => _resources.Value;
        public override IEnumerable<Resource> SupportingResources => Enumerable.Empty<Resource>();

        protected virtual IEnumerable<Resource> GetResourcesAndDescendants()
        {
            using (new SystemUserContext())
            {
                // A root that fails ShouldInclude is dropped along with its whole subtree;
                // children are fetched by Id and filtered the same way before being walked, and
                // ToList forces the walk while the system context is still active.
                return _rootResources.Value.Where(ShouldInclude)
                    .TreePreorder(r => r.GetChildResourceProperties()
                        .Select(crp => SecureResourceService.Static.GetResourceForRead(crp.Id, User.CurrentUser))
                        .Where(ShouldInclude))
                    .ToList();
            }
        }

        protected virtual bool ShouldInclude(Resource resource)
        {
            return ResourceTypeInfoManager.Instance.GetTypeInfo(resource.GetType()).CanBePasted;
        }
    }
}
