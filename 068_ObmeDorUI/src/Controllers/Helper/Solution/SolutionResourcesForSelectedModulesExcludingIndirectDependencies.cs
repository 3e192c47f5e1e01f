/*
 * Lists the solution resources to import for the modules that the required-modules provider
 * selects, keeping resources that belong to no module and adding the primary data source. It
 * follows module membership only and consults no dependency providers.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Solution;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class SolutionResourcesForSelectedModulesExcludingIndirectDependencies : ISolutionResourcesForSelectedModulesExcludingIndirectDependencies
    {
        private readonly IRequiredModulesProvider _requiredModulesProvider;
        private readonly IResourceSolutionModuleProvider _resourceSolutionModuleProvider;
        private readonly ISolutionModelResources _solutionModelResources;
        private readonly ISolutionAnalyticsResources _solutionAnalyticsResources;

        public SolutionResourcesForSelectedModulesExcludingIndirectDependencies(
            IRequiredModulesProvider requiredModulesProvider,
            IResourceSolutionModuleProvider resourceSolutionModuleProvider,
            ISolutionModelResources solutionModelResources,
            ISolutionAnalyticsResources solutionAnalyticsResources)
        {
            _requiredModulesProvider = requiredModulesProvider;
            _resourceSolutionModuleProvider = resourceSolutionModuleProvider;
            _solutionModelResources = solutionModelResources;
            _solutionAnalyticsResources = solutionAnalyticsResources;
        }

        public IEnumerable<Resource> ResourcesForSelectedModules
        {
            get
            {
                // The set is case-insensitive, matching how module names are compared with tags;
                // for example, a selected module "Sales" matches a resource module named "sales".
                var modulesForImport = _requiredModulesProvider.Modules.Select(m => m.Name).ToHashSet(StringComparer.OrdinalIgnoreCase);
                return _solutionModelResources.AllModelSubResources
                    .Concat(_solutionAnalyticsResources.AllResources).ToArray()
                    .Where(r => r is not Folder)
                    .Where(r => ShouldInclude(r, modulesForImport))
                    .Concat(_solutionModelResources.PrimaryDataSource
                        .ToEnumerableOrEmpty())
                    .Distinct();
            }
        }

        private bool ShouldInclude(Resource resource, HashSet<string> modulesForImport)
        {
            // ToArray keeps the ancestry walk from running twice. A resource with no module at all
            // is kept whatever the selection.
            var resourceModules = _resourceSolutionModuleProvider.ResourceModules(resource).ToArray();
            return !resourceModules.Any() || resourceModules.Any(m => modulesForImport.Contains(m.Name));
        }
    }
}
