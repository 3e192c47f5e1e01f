using GarmeFen.Core.Security;

namespace GarmeFen.Portal
{
    /// <summary>
    /// Counts one organization's resources through the upgrade and reports the count as upgrade progress
    /// (ResourceUpgradeCountTracker); AllResourcesUpgrader moves both counts.
    /// </summary>
    public interface IResourceUpgradeCountTracker
    {
        void IncrementNumberOfResourcesUpgraded();
        void IncrementNumberOfResourcesToUpgrade();
    }

    /// <summary>
    /// Makes the count tracker of an organization's upgrade (ResourceUpgradeCountTrackerFactory).
    /// </summary>
    public interface IResourceUpgradeCountTrackerFactory
    {
        IResourceUpgradeCountTracker CreateResourceUpgradeCountTracker(Organization organization, int numberOfResourcesToUpgrade);
    }
}
