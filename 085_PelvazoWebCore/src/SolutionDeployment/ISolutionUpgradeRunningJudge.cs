/*
 * Declares a check of whether the referenced resource is undergoing a solution upgrade.
 */
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.SolutionDeployment
{
    public interface ISolutionUpgradeRunningJudge
    {
        bool IsUndergoingUpgrade(IResourceReference resource);
    }
}
