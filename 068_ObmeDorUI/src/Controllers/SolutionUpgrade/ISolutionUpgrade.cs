/*
 * Deploys a solution into a folder, either from the latest solution identified by a solution id
 * string or from a specific content version, and returns an upgrade response.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Solution;
using Pelvazo.Web.Core.OnlineContent;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface ISolutionUpgrade
    {
        /// <summary>
        /// The folder may be null; both paths take the same names provider, force and post-upgrade
        /// options, organization and read-only flag.
        /// </summary>
        Task<ISolutionUpgradeResponse> RunDeployFromLatestSolution(User contextUser, Folder? solutionFolder, IModulesToDeploy modules, string solutionId, ISolutionNamesProvider solutionNamesProvider, ForceUpgrade forceUpgrade, PostUpgradeProcedure postUpgradeProcedure, Organization organization, bool isReadOnly, System.Guid? modelResourceId);
        /// <summary>
        /// Unlike the latest-solution path, modelResourceId defaults to null here, so callers may
        /// omit it.
        /// </summary>
        Task<ISolutionUpgradeResponse> RunDeployFromSolutionVersion(User contextUser, Folder? solutionFolder, IModulesToDeploy modules, ContentVersionId solution, ISolutionNamesProvider solutionNamesProvider, ForceUpgrade forceUpgrade, PostUpgradeProcedure postUpgradeProcedure, Organization organization, bool isReadOnly, System.Guid? modelResourceId = null);
    }
}
