/*
 * Finds the ancestors that a set of resource references share, along with all of their ancestors
 * combined. Create builds everything once from each reference's parent chain, wrapping each
 * ancestor as a new persisted reference. Common ancestors are narrowed reference by reference, and
 * FirstCommonParent then picks the nearest one.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources
{
    public class ResourceAncestry
    {
        private readonly IEnumerable<IResourceReference> _resourceReferences;

        public ICollection<IResourceReference> CommonAncestors { get; private set; }
        public ICollection<IResourceReference> AllAncestors { get; private set; }

        public IEnumerable<IResourceReference> NonCommonAncestors => AllAncestors.Except(CommonAncestors);

        /// <summary>
        /// The common ancestor whose Id is no other common ancestor's ParentId. If A's chain yields
        /// X, Root and B's yields Y, X, Root, common is {X, Root}; Root is X's parent, so X is
        /// returned. Single throws when none or several qualify.
        /// </summary>
        public IResourceReference FirstCommonParent => CommonAncestors.Single(rr => CommonAncestors.None(a => rr.Id == a.ResourceForRead.ParentId));


        private ResourceAncestry(IEnumerable<IResourceReference> resourceReferences)
        {
            _resourceReferences = resourceReferences;
            CommonAncestors = new HashSet<IResourceReference>();
            AllAncestors = new HashSet<IResourceReference>();
        }

        public static ResourceAncestry Create(IEnumerable<IResourceReference> resourceReferences)
        {
            var ancestry = new ResourceAncestry(resourceReferences);
            ancestry.BuildAncestry();

            return ancestry;
        }

        private void BuildAncestry()
        {
            // Empty input leaves both collections empty.
            if (_resourceReferences.None()) return;

            CommonAncestors.AddRange(_resourceReferences.First().ResourceForRead.Iterate(r => r.Parent).Select(r => new ResourceReference<Resource>(r, ResourceReferenceType.Persisted)));

            foreach (var rr in _resourceReferences)
            {
                // Each ancestor becomes a fresh wrapper, so the Intersect and AllAncestors set
                // rely on how ResourceReference<Resource> compares equal.
                IEnumerable<IResourceReference> ancestors = rr.ResourceForRead.Iterate(r => r.Parent).Select(r => new ResourceReference<Resource>(r, ResourceReferenceType.Persisted));
                AllAncestors.AddRange(ancestors);
                // Each pass keeps only ancestors this reference shares, and the result becomes a
                // List rather than a HashSet.
                CommonAncestors = CommonAncestors.Intersect(ancestors).ToList();
            }

            // Input references that appear in the common ancestry are removed, so none of them
            // counts as its own common ancestor.
            CommonAncestors.Extract(rr => _resourceReferences.Contains(rr));
        }
    }
}
