/*
 * Extends the descendant set with supporting resources: those persistently referenced by any
 * member of Resources, minus null reads, members already in the set and system content, with
 * duplicates removed. The list is built once, on the first read of SupportingResources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Security;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources
{
    public class WithSupportingAndDescendantsPreparedResourceSet : WithDescendantsPreparedResourceSet
    {
        private readonly Lazy<IEnumerable<Resource>> _supportingResources;

        public WithSupportingAndDescendantsPreparedResourceSet(IEnumerable<Guid> rootResourceIds)
            : base(rootResourceIds)
        {
            _supportingResources = new Lazy<IEnumerable<Resource>>(GetSupportingResources);
        }

        public WithSupportingAndDescendantsPreparedResourceSet(IReadOnlyList<Resource> rootResources)
            : base(rootResources)
        {
            _supportingResources = new Lazy<IEnumerable<Resource>>(GetSupportingResources);
        }

        public override IEnumerable<Resource> SupportingResources => _supportingResources.Value;

        protected virtual IEnumerable<Resource> GetSupportingResources()
        {
            using (new SystemUserContext())
            {
                // Reading Resources triggers the base walk first; the query runs under a system
                // user context, and ToList materialises it before that context is disposed.
                return Resources
                    .SelectMany(resource => resource.GetPersistedReferences(true).Select(r=>r.ResourceForRead))
                    .NotNull()
                    .Except(Resources)
                    .Where(r=>!r.IsSystemContent)
                    .Distinct()
                    .ToList();
            }
        }
    }
}
