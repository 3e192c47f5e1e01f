/*
 * Pairs a resource with the dependency providers chosen for it and exposes the union of their
 * dependency IDs.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Dependencies;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class SolutionImportResource : ISolutionImportResource
    {
        private readonly Resource _resource;
        private readonly IEnumerable<IResourceDependenciesProvider> _resourceDependencyProviders;

        public SolutionImportResource(Resource resource, IEnumerable<IResourceDependenciesProvider> resourceDependencyProviders)
        {
            _resource = resource;
            _resourceDependencyProviders = resourceDependencyProviders;
        }

        /// <summary>
        /// This is recomputed on each enumeration, which calls every provider again; an ID reported
        /// by several providers appears once.
        /// </summary>
        public IEnumerable<Guid> Dependencies => _resourceDependencyProviders.SelectMany(r => r.Dependencies).Distinct();

        public Resource Resource => _resource;
    }
}
