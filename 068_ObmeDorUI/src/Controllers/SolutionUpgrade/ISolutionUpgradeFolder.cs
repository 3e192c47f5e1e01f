/*
 * Declares two asynchronous deploy operations that each take a User and an Organization and each
 * yield an ISolutionUpgradeResponse.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Solution;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface ISolutionUpgradeFolder
    {
        /// <summary>
        /// Picks the solution by a string id and passes the module, naming, forcing and
        /// post-upgrade choices along with it.
        /// </summary>
        Task<ISolutionUpgradeResponse> RunDeployFromSolution(User contextUser, IModulesToDeploy modules, string solutionId, ISolutionNamesProvider solutionNamesProvider, ForceUpgrade forceUpgrade, PostUpgradeProcedure postUpgradeProcedure, Organization organization);
        Task<ISolutionUpgradeResponse> RunDeployFromDebugSolution(User contextUser, byte[] content, Organization organization, bool readOnly, bool enableAllUserAccessOnRoles);
    }
}
