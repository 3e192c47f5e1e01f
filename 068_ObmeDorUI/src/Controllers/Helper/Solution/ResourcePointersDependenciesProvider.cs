/*
 * Reports a resource's dependencies as the distinct ids of the resource references it requires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Dependencies;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class ResourcePointersDependenciesProvider : IResourceDependenciesProvider
    {
        private readonly Resource _resource;

        public ResourcePointersDependenciesProvider(Resource resource)
        {
            _resource = resource;
        }

        /// <summary>
        /// Deferred query, re-evaluated on each enumeration; references with ids A, A, B yield A,
        /// B.
        /// </summary>
        public IEnumerable<Guid> Dependencies => _resource.GetRequiredResourceReferences()
                                                          .Select(r => r.Id)
                                                          .Distinct();
    }
}
