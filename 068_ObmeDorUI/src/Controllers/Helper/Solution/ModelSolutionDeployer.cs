/*
 * Deploys a given solution version into a folder by delegating to the upgrade service's version
 * deployment. It builds a names provider from the content version's id and the given solution
 * name. It passes ForceUpgrade(false) and requests the ProcessOnPublishedModel post-upgrade
 * procedure. The user, folder, modules, organization and read-only flag are forwarded unchanged.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Solution;
using Pelvazo.Web.Core.OnlineContent;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class ModelSolutionDeployer : IModelSolutionDeployer
    {
        private readonly ISolutionUpgrade solutionUpgrade;

        public ModelSolutionDeployer(ISolutionUpgrade solutionUpgrade)
        {
            this.solutionUpgrade = solutionUpgrade;
        }

        /// <summary>
        /// This call passes no model id, and force is off. The task returned is the upgrade
        /// service's own task, not awaited here, so its failures surface to the caller.
        /// </summary>
        public Task<ISolutionUpgradeResponse> DeploySolution(User contextUser,
                                                             Folder solutionFolder,
                                                             string solutionName,
                                                             Organization organization,
                                                             bool isReadOnly,
                                                             IModulesToDeploy modulesToDeploy,
                                                             ContentVersionId contentVersionId)
            => solutionUpgrade.RunDeployFromSolutionVersion(contextUser,
                                                            solutionFolder,
                                                            modulesToDeploy,
                                                            contentVersionId,
                                                            new SolutionNamesProvider(new SolutionInfo(contentVersionId.Id, solutionName)),
                                                            new ForceUpgrade(false),
                                                            PostUpgradeProcedure.ProcessOnPublishedModel,
                                                            organization,
                                                            isReadOnly);
    }
}
