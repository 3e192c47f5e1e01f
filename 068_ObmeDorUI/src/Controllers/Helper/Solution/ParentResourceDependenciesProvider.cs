/*
 * Reports a resource's single dependency on its parent: the parent's id, or nothing when the
 * resource has no parent.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Dependencies;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class ParentResourceDependenciesProvider : IResourceDependenciesProvider
    {
        private readonly Resource _resource;

        public ParentResourceDependenciesProvider(Resource resource)
        {
            _resource = resource;
        }

        public IEnumerable<Guid> Dependencies
        {
            get
            {
                // The getter is an iterator, so Parent is read when Dependencies is enumerated,
                // not when the provider is constructed.
                var parent = _resource.Parent;
                if (parent is not null)
                    yield return parent.Id;
            }
        }
    }
}
