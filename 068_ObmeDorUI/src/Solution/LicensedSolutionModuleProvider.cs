using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Controllers.SolutionUpgrade;

namespace ObmeDor.UI.Solution
{
    /// <summary>
    /// The solution's modules that its licence permits (written from its caller, SolutionModulesController, and its
    /// siblings SolutionModuleLicensing and RequiredModulesProvider): the licence's module list for the solution's key
    /// matches module names ignoring case; where the licence names no list (or licensed modules are switched off) every
    /// module is permitted.
    /// </summary>
    public class LicensedSolutionModuleProvider : ILicensedSolutionModuleProvider
    {
        private readonly ISolutionModuleProvider _solutionModuleProvider;
        private readonly ISolutionModuleLicensing _solutionModuleLicensing;
        private readonly ISolutionModelResources _solutionModelResources;

        public LicensedSolutionModuleProvider(ISolutionModuleProvider solutionModuleProvider, ISolutionModuleLicensing solutionModuleLicensing, ISolutionModelResources solutionModelResources)
        {
            _solutionModuleProvider = solutionModuleProvider;
            _solutionModuleLicensing = solutionModuleLicensing;
            _solutionModelResources = solutionModelResources;
        }

        public IEnumerable<SolutionModule> Modules
        {
            get
            {
                var licensedModules = _solutionModuleLicensing.GetLicensedModules(_solutionModelResources.SolutionKey);
                return _solutionModuleProvider.Modules.Where(module => licensedModules.Match(specified => specified.Modules.Contains(module.Name, StringComparer.OrdinalIgnoreCase),
                                                                                              all => true));
            }
        }
    }
}
