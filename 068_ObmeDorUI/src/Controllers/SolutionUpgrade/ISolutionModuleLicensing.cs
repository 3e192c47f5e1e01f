/*
 * Returns the licensed modules to deploy, looked up either by SolutionInfo or by a solution id
 * string.
 */
using GarmeFen.Core.Contents;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface ISolutionModuleLicensing
    {
        IModulesToDeploy GetLicensedModules(SolutionInfo solutionInfo);
        IModulesToDeploy GetLicensedModules(string solutionId);
    }
}
