/*
 * Stores and reads DeploymentData keyed by solution Folder, through Set and Get.
 */
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface ISolutionDeploymentDataStore
    {
        DeploymentData Get(Folder folder);

        void Set(Folder folder, DeploymentData data);
    }
}
