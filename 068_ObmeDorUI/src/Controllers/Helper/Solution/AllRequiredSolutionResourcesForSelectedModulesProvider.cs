/*
 * Lists the resources a solution import needs for the selected modules. It takes the resources for
 * those modules, a set that leaves out indirect dependencies, and wraps each one through the
 * import resource factory by its id. A DependencyTree is then built over the wrappers, and the
 * underlying Resource of each of the tree's Nodes is returned.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Dependencies;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class AllRequiredSolutionResourcesForSelectedModulesProvider : IAllRequiredSolutionResourcesForSelectedModulesProvider
    {
        private readonly ISolutionImportResourceFactory solutionImportResourceFactory;
        private readonly ISolutionResourcesForSelectedModulesExcludingIndirectDependencies solutionResourcesExcludingIndirectDependencies;

        public AllRequiredSolutionResourcesForSelectedModulesProvider(ISolutionImportResourceFactory solutionImportResourceFactory,
                                                                      ISolutionResourcesForSelectedModulesExcludingIndirectDependencies solutionResourcesExcludingIndirectDependencies)
        {
            this.solutionImportResourceFactory = solutionImportResourceFactory;
            this.solutionResourcesExcludingIndirectDependencies = solutionResourcesExcludingIndirectDependencies;
        }

        /// <summary>
        /// Each call rebuilds the wrappers and the tree from scratch, and ToArray evaluates the
        /// chain once. The order of the result follows the tree's Nodes, not the order of the input
        /// resources. If no modules are selected, the input is empty and the tree has nothing to
        /// walk.
        /// </summary>
        public IReadOnlyList<Resource> BuildAllRequiredResources() =>
            new DependencyTree<ISolutionImportResourceWrapper>(solutionResourcesExcludingIndirectDependencies.ResourcesForSelectedModules
                                                                                                              .Select(resource => solutionImportResourceFactory.Create(resource.Id)))
                                                                                                              .Nodes
                                                                                                              .Select(r => r.Resource)
                                                                                                              .ToArray();
    }
}
