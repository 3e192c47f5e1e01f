/*
 * Decides which solution modules get deployed. The modules from the solution module provider are
 * filtered once, on the first read of Modules, and the resulting array is cached for later reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Solution;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class RequiredModulesProvider : IRequiredModulesProvider
    {
        private readonly IModulesToDeploy _modulesToDeploy;
        private readonly ISolutionModuleProvider _solutionModuleProvider;
        private readonly Lazy<IReadOnlyList<SolutionModule>> _modulesToDeployLazy;

        public RequiredModulesProvider(IModulesToDeploy modulesToDeploy, ISolutionModuleProvider solutionModuleProvider)
        {
            _modulesToDeploy = modulesToDeploy;
            _solutionModuleProvider = solutionModuleProvider;
            // Lazy defers the filter until Modules is first read; the default Lazy mode runs
            // BuildModules once, even under concurrent access.
            _modulesToDeployLazy = new(BuildModules);
        }

        private IReadOnlyList<SolutionModule> BuildModules()
        {
            return _solutionModuleProvider.Modules
                                          .Where(ShouldDeploy)
                                          .ToArray();
        }

        public IReadOnlyList<SolutionModule> Modules => _modulesToDeployLazy.Value;

        private bool ShouldDeploy(SolutionModule module)
        {
            // With an explicit module list, membership is by name ignoring case, so "sales"
            // selects module "Sales"; otherwise the module's own ShowInSolutionDeployment flag
            // decides.
            return _modulesToDeploy.Match(specifiedModules => specifiedModules.Modules.Contains(module.Name, StringComparer.OrdinalIgnoreCase),
                                          allModules => module.ShowInSolutionDeployment);
        }
    }
}
