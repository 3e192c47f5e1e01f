/*
 * Resolves which solution modules may be deployed for a solution from the license's
 * PermittedSolutionModules, keyed by solution id; both GetLicensedModules overloads share this one
 * lookup.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Collections;
using ObmeDor.Core.Experimental;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    [SingleInstance(As = new[] { typeof(ISolutionModuleLicensing) })]
    public class SolutionModuleLicensing : ISolutionModuleLicensing
    {
        private readonly ILicenseStore _licenseStore;

        public SolutionModuleLicensing(ILicenseStore licenseStore)
        {
            _licenseStore = licenseStore;
        }

        public IModulesToDeploy GetLicensedModules(SolutionInfo solutionInfo)
        {
            return ResolveLicensedModules(solutionInfo.SolutionKey);
        }

        public IModulesToDeploy GetLicensedModules(string solutionId)
        {
            return ResolveLicensedModules(solutionId);
        }

        private IModulesToDeploy ResolveLicensedModules(string solutionId)
        {
            // With the LicensedSolutionModules switch off the license is not consulted and every
            // module is allowed.
            if (!ModellerSwitch.LicensedSolutionModules.Enabled)
            {
                return new AllModules();
            }
            
            var moduleKeys = _licenseStore.GetLicense()
                .PermittedSolutionModules
                .Get(solutionId)?.ToReadOnlyList();

            // A solution with no entry in the license falls back to all modules rather than none.
            if (moduleKeys is not null)
            {
                return new SpecifiedModules(moduleKeys);
            }

            return new AllModules();
        }
    }
}
