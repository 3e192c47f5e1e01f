/*
 * Asynchronously deploys a named solution for an organization and returns an upgrade response.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using Pelvazo.Web.Core.OnlineContent;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface IModelSolutionDeployer
    {
        /// <summary>
        /// Only contextUser and solutionFolder are annotated nullable; the read-only flag, module
        /// selection and content version id are required.
        /// </summary>
        Task<ISolutionUpgradeResponse> DeploySolution(User? contextUser, Folder? solutionFolder, string solutionName, Organization organization, bool isReadOnly, IModulesToDeploy modulesToDeploy, ContentVersionId contentVersionId);
    }
}
