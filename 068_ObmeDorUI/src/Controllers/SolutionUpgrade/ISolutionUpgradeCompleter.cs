/*
 * Asynchronously prepares an upgraded solution for use, given its folder, its model, whether the
 * existing model was processed, a post-upgrade procedure and access restriction levels.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Solution;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface ISolutionUpgradeCompleter
    {
        Task<ISolutionUpgradeResponse> PrepareSolutionForUse(Folder existingFolder, ModelResource model, bool hasExistingModelBeenProcessed, PostUpgradeProcedure postUpgradeProcedure, RestrictAccessLevels restrictAccessLevels);
    }
}
