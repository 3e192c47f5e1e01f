/*
 * Upgrades the solution behind a model resource, either to the latest version or to a named
 * version string, and reads that model's upgrade progress.
 */
using System;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Solution;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface IModelSolutionUpgrader
    {
        Task<ISolutionUpgradeResponse> UpgradeToLatest(User contextUser, Guid modelResourceId, Organization organization, PostUpgradeProcedure postUpgradeProcedure);
        Task<ISolutionUpgradeResponse> UpgradeToVersion(User contextUser, Guid modelResourceId, Organization organization, PostUpgradeProcedure postUpgradeProcedure, string version);
        /// <summary>
        /// The progress lookup is synchronous and keyed only by the model resource id, unlike the
        /// two async upgrade calls.
        /// </summary>
        SolutionUpgradeProgress GetUpgradeProgress(Guid modelResourceId);
    }
}
