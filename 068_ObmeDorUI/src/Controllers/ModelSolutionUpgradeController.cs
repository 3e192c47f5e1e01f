/*
 * Exposes model solution upgrades to TypeScript clients. Upgrade starts an upgrade of a model
 * resource to a named version for the current user and the injected organization.
 * GetUpgradeProgress reports how far the upgrade of that resource has got. Session state is
 * disabled, so progress requests are not held behind a running upgrade by the ASP.NET session
 * lock.
 */
using System;
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Security;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Solution;

namespace ObmeDor.UI.Controllers
{
    [TypeScriptService]
    [SessionState(System.Web.SessionState.SessionStateBehavior.Disabled)]
    public class ModelSolutionUpgradeController : Controller
    {
        private readonly IModelSolutionUpgrader modelSolutionUpgrader;
        private readonly Organization organization;
        private readonly IUserProvider userProvider;

        public ModelSolutionUpgradeController(IModelSolutionUpgrader modelSolutionUpgrader, Organization organization, IUserProvider userProvider)
        {
            this.modelSolutionUpgrader = modelSolutionUpgrader;
            this.organization = organization;
            this.userProvider = userProvider;
        }
        
        public Task Upgrade(Guid modelResourceId, [NotNull] string version, bool isApproved)
        {
            // The returned task is the upgrader's own. The post-upgrade step is always
            // ProcessOnPublishedModel, and the caller does not choose the organization.
            return modelSolutionUpgrader.UpgradeToVersion(userProvider.User, modelResourceId, organization, PostUpgradeProcedure.ProcessOnPublishedModel, version);
        }

        public SolutionUpgradeProgress GetUpgradeProgress(Guid modelResourceId)
        {
            // Progress is looked up by the same modelResourceId that Upgrade was given.
            return modelSolutionUpgrader.GetUpgradeProgress(modelResourceId);
        }
    }
}
