/*
 * Supplies the solution modules, each projected from a module of the solution model resource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Solution
{
    public class SolutionModuleProvider : ISolutionModuleProvider
    {
        private readonly ISolutionModelResources _solutionModelResources;
        private readonly Lazy<IEnumerable<SolutionModule>> _solutionModules;

        public SolutionModuleProvider(ISolutionModelResources solutionModelResources)
        {
            this._solutionModelResources = solutionModelResources;
            // Lazy defers the build until Modules is first read and then keeps that sequence.
            // Because Select is not materialized, each enumeration creates new SolutionModule
            // objects, which still compare equal by name.
            this._solutionModules = new Lazy<IEnumerable<SolutionModule>>(BuildSolutionModules);
        }

        public IEnumerable<SolutionModule> Modules => this._solutionModules.Value;

        private IEnumerable<SolutionModule> BuildSolutionModules()
        {
            return this._solutionModelResources.ModelResource.Modules.Select(m => new SolutionModule(m.Name, m.Description, m.ShowInSolutionDeployment));
        }
    }
}
