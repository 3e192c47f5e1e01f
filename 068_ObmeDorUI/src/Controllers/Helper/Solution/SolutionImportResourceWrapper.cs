/*
 * Wraps an import resource so that dependency walks and set operations compare wrappers by
 * resource Id. Dependencies are turned into wrappers through the factory each time the property is
 * enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class SolutionImportResourceWrapper : ISolutionImportResourceWrapper
    {
        private readonly ISolutionImportResource _solutionImportResource;
        private readonly ISolutionImportResourceFactory _solutionImportResourceFactory;

        public SolutionImportResourceWrapper(ISolutionImportResource solutionImportResource, ISolutionImportResourceFactory solutionImportResourceFactory)
        {
            _solutionImportResource = solutionImportResource;
            _solutionImportResourceFactory = solutionImportResourceFactory;
        }

        /// <summary>
        /// Deferred: the factory is called again on every enumeration of Dependencies.
        /// </summary>
        public IEnumerable<ISolutionImportResourceWrapper> Dependencies => _solutionImportResource.Dependencies.Select(_solutionImportResourceFactory.Create).NotNull();

        public override bool Equals(object obj)
        {
            // Any ISolutionImportResourceWrapper with the same resource Id counts as equal,
            // regardless of its concrete type or the import resource it wraps.
            return obj is ISolutionImportResourceWrapper other && other.Resource.Id == Resource.Id;
        }

        public override int GetHashCode()
        {
            return Resource.GetHashCode();
        }

        public Resource Resource => _solutionImportResource.Resource;
    }
}
